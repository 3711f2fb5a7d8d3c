/*
 * Starts a pooled line at x 1500, at a random height within the parent rect, and moves it left at
 * twice floatEnergy.MaxSpeed. Once it passes x -2000, its DataNode goes back to the PK_Line pool.
 */
using UnityEngine;
using CommonWorkFlow;
public class PK_MaxSpeedLineMove :  MonoBehaviour
{
    public bool isMove;
    public float lineSpeed;
    public float _lineSpeed { get { return lineSpeed; } set { lineSpeed = value; } }
    private float OverPos = -2000;
    [HideInInspector]
    public Vector2 originPos;
    [HideInInspector]
    public FloatEnergyMove floatEnergy;
    DataNode dataNode;

    public void Init(DataNode _dataNode, RectTransform rectParent)
    {

        originPos = new Vector2(1500,
            Random.Range(rectParent.rect.height / 2 * (-1), rectParent.rect.height / 2));
        transform.localPosition = originPos;
        dataNode = _dataNode;
        isMove = true;
    }

    void FixedUpdate()
    {
        if (isMove)
        {

            // isMove is cleared before the return to the pool, so the line is queued once; the
            // Translate below still runs this tick. For example, with MaxSpeed 500 the line covers
            // the 3500 units in 3.5 seconds.
            if (transform.localPosition.x < OverPos)//-2000
            {
                isMove = false;
                PoolManager._instance.EnQueueProductToPool("PK_Line", dataNode);
            }
            transform.Translate(-Vector2.right * Time.fixedDeltaTime * floatEnergy.MaxSpeed * 2);
        }

    }
}
