/*
 * Shows a falling parachute whose click opens the random-event panel. Initialize must be called
 * after creation. It subscribes to the speed event, caches both animators and shows the panel's
 * profit, then sets the animation speed, starts the fall and sway animations and logs an item
 * event. A click plays a sound, calls panel.Initialize and destroys the object. OnDestroy removes
 * the speed subscription.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 降落伞随机活动
/// 作用：1.降落后添加设置的等级数的小时
///       2.直接添加对应和平的显示
/// </summary>
public class Parachute : MonoBehaviour, IPointerClickHandler
{
    private RandomEventPanel panel;
    //The animator of falling down
    private Animator animatorDown;
    //The animator of left and right side
    private Animator animatorLeftRight;
    public float AnimSpeed;
    private UnityEngine.UI.Text rewardText;
    private string RewardNum;
    private BigInteger profit;
    public void Initialize(RandomEventPanel _panel)
    {
         CommonWorkFlow.CommonFlowEventMonitor._ins.AddDBEventListener("SetParachuteAnimSpeed", SetParachuteAnimSpeed);
        animatorDown = GetComponent<Animator>();
        animatorLeftRight = transform.Find("aircraft_01").GetComponent<Animator>();
        panel = _panel;
        rewardText = transform.Find("aircraft_01/umbrella/thing/res/Text").GetComponent<UnityEngine.UI.Text>();
        rewardText.text = "$"+panel.GetProfitNum().ToUnitDecimal(0);

        SetAnimSpeed();

        animatorDown.Play("random_umbrella");
        animatorLeftRight.Play("aircraft_01_ani");

        SDKSupervisorDemo._ins.log2TT("gt_get_items",
           new string[] { "lev", "item_type", "item_name", "method", "item_num" },
           new string[] { GameController.GetUiLevel().ToString(), "随机事件道具", "降落伞事件", "随机出现", "1" });
    }


    private void SetParachuteAnimSpeed(string keyName, CommonWorkFlow.CEventObj CEventObj)
    {
        SetAnimSpeed();
    }

    public void SetAnimSpeed()
    {
        // The null check covers calls made before Initialize has cached the animators.
        if (animatorDown != null)
        {
            // Dividing by the time scale cancels game speed-up: at timeScale 2 the speed becomes
            // 0.5, so the animations keep their normal real-time pace.
            animatorDown.speed = 1f / Time.timeScale;
            animatorLeftRight.speed = 1f / Time.timeScale;
        }
    }

    //To add hours by level
    public void OnPointerClick(PointerEventData eventData)
    {
        { CommonWorkFlow.SoundManager.MSoundManager.PlaySound("se", 1.0f); }
        // The panel is initialized before destruction so the reward flow continues after this
        // object is gone.
        panel.Initialize();
        Destroy(gameObject);
    }

    public void Out()
    {
        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        CommonWorkFlow.CommonFlowEventMonitor._ins.RemoveDBEventListener("SetParachuteAnimSpeed", SetParachuteAnimSpeed);
    }
}
