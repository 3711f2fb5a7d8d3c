/*
 * Holds move flags, a speed, and computed start and end points for a floor segment. Callers can
 * toggle its Build and Destination children and set its milepost text. Awake finds those three
 * children by name, so a prefab lacking Text, Build or Destination fails there with a null
 * reference. Awake also computes OverPos and originPos from the screen and segment widths.
 */
using UnityEngine;
using UnityEngine.UI;

public class PK_FloorMove : MonoBehaviour
{
    public bool isMove;
    public bool isEnd;
    public float floorSpeed;
    public float _floorSpeed { get { return floorSpeed; } set { floorSpeed = value; } }
    [HideInInspector]
    public RectTransform rect;
    [HideInInspector]
    public Vector2 originPos;
    [HideInInspector]
    public Vector2 OverPos;
    [HideInInspector]
    public FloatEnergyMove floatEnergy;
    private GameObject build;

    [HideInInspector]
    public GameObject destination;
    private Text milepostText;
    void Awake()
    {
        rect = GetComponent<RectTransform>();
        milepostText = transform.Find("Text").GetComponent<Text>();
        build = transform.Find("Build").gameObject;
        destination = transform.Find("Destination").gameObject;
        float newNum = 0;
        // All three branches place OverPos.x at about half this object's width plus half of
        // GameAlgorithm.standardWidth. Screen.width / 2 uses integer division.
        if (Screen.width > GameAlgorithm.standardWidth)
        {
            newNum = (Screen.width - GameAlgorithm.standardWidth) / 2f;
            OverPos = new Vector2(rect.rect.width / 2 + Screen.width / 2 - newNum, transform.localPosition.y);
        }
        else if (Screen.width < GameAlgorithm.standardWidth)
        {
            newNum = Screen.width / 2f + (GameAlgorithm.standardWidth - Screen.width) / 2f;
            OverPos = new Vector2(rect.rect.width / 2 + newNum, transform.localPosition.y);
        }
        else
        {
            OverPos = new Vector2(rect.rect.width / 2 + Screen.width / 2, transform.localPosition.y);
        }
        // originPos.x is 1.5 times the width minus half the screen width, with y kept from the
        // current local position.
        originPos = new Vector2(rect.rect.width - Screen.width / 2f + rect.rect.width / 2,transform.localPosition.y);
        
    }
    public void ExplaceFloorImage(bool state)
    {
        build.SetActive(state);
    }
    public void ShowDestination(bool state)
    {
        destination.SetActive(state);
    }
    public void ChangeMilePostText(string mile)
    {
        milepostText.text = mile;
    }
    /// <summary>
    /// Moves speed one fixed step toward floatEnergy.PlayerMoveSpeed without overshooting. For
    /// example, speed 100, target 120, acceleration 50 and a 0.02 step give 101, and a speed within
    /// one step of the target snaps to 120. floatEnergy must be assigned before this runs.
    /// </summary>
    private float CalculateAcceleration(float speed)
    {
        if (speed > floatEnergy.PlayerMoveSpeed)
        {
            speed -= floatEnergy.acceleration * Time.fixedDeltaTime;
            if (speed - floatEnergy.PlayerMoveSpeed <= 0)
            {
                speed = floatEnergy.PlayerMoveSpeed;
            }
        }
        else if (speed < floatEnergy.PlayerMoveSpeed)
        {
            speed += floatEnergy.acceleration * Time.fixedDeltaTime;
            if (floatEnergy.PlayerMoveSpeed - speed <= 0)
            {
                speed = floatEnergy.PlayerMoveSpeed;
            }
        }
        return speed;
    }
}
