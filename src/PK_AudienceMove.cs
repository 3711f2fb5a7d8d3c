/*
 * Holds move flags and a speed for an audience element. In Awake it works out a start point
 * (originPos) and an end point (OverPos) from the screen width and the element's width, keeping
 * its current local y; nothing here moves it.
 */
using UnityEngine;

public class PK_AudienceMove : MonoBehaviour
{
    public bool isMove;
    public bool isEnd;
    public float audienceSpeed;
    public float _audienceSpeed { get { return audienceSpeed; } set { audienceSpeed = value; } }

    [HideInInspector]
    public RectTransform rect;
    [HideInInspector]
    public Vector2 originPos;
    [HideInInspector]
    public Vector2 OverPos;
    void Awake()
    {
        rect = GetComponent<RectTransform>();
        float newNum = 0;
        // Every branch puts OverPos.x near half the element width plus half of
        // GameAlgorithm.standardWidth. On wider screens, width/2 minus (width - standard)/2 leaves
        // standard/2. Screen.width / 2 is integer division, so an odd width drops half a unit.
        if (Screen.width > GameAlgorithm.standardWidth)
        {
            newNum = (Screen.width - GameAlgorithm.standardWidth) / 2f;
            OverPos = new Vector2(rect.rect.width / 2 + Screen.width / 2 - newNum, transform.localPosition.y);
        }
        else if (Screen.width < GameAlgorithm.standardWidth)
        {
            // Narrower screens add half the missing width to half the screen. Example: width 900
            // gives 450 + 90 = 540.
            newNum = Screen.width / 2f + (GameAlgorithm.standardWidth - Screen.width) / 2f;
            OverPos = new Vector2(rect.rect.width / 2 + newNum, transform.localPosition.y);
        }
        else
        {
            OverPos = new Vector2(rect.rect.width / 2 + Screen.width / 2, transform.localPosition.y);
        }
        // originPos.x is 1.5 times the element width minus half the screen. For example, an
        // element 400 wide on a 1000-wide screen gives 600 - 500 = 100.
        originPos = new Vector2(rect.rect.width - Screen.width / 2f + rect.rect.width / 2, transform.localPosition.y);
    }


}
