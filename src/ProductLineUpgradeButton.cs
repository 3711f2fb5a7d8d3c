/*
 * Turns pointer presses into upgrade calls. A short tap fires once on release, and holding fires
 * after 0.5 s, then again every 0.1 s. The press handlers set the state that Update polls each
 * frame. _buttonlickClickPosition picks which upgrade is called.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class ProductLineUpgradeButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public ProductLineUpgrade upgrade;
    public StorageUpgrade _storageUpgrade;
    public bool isLvUpMuiltipFive;
    public ButtonLongClickPisition _buttonlickClickPosition;
    /// <summary>
    /// Holds the start of the press at first, then the time of the last repeat, because Update
    /// resets it after each fire.
    /// </summary>
    float pressTime;
    private bool pressing;
    private int successionCount;//长按期间已连续触发的次数
    private float successionTriggerTime = 0.5f;//达到快速拖动触发时间
    private float successionTime = 0.1f;//长按时每次连续触发的间隔
    #region EventSystems
    public void OnPointerDown(PointerEventData eventData)
    {
        pressTime = Time.time;
        pressing = true;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        float pressingTime = Time.time - pressTime;
        // This counts as a tap only if no repeat has fired. pressTime is reset on every repeat, so
        // a release shortly after a repeat is also under 0.5 s. For example, with a press at 0,
        // repeats at 0.5 and 0.6, and a release at 0.65, the gap is 0.05 but successionCount is 2,
        // so no extra upgrade fires.
        if(pressingTime < successionTriggerTime)//单击
        {
            if(successionCount == 0)//刚触发
            {
                if(_buttonlickClickPosition == ButtonLongClickPisition.productlineUpgradeX5)
                {
                    upgrade.MangLevelup();
                }
                else if(_buttonlickClickPosition == ButtonLongClickPisition.productlineUpgrade)
                {
                    upgrade.Levelup();
                }
                else if(_buttonlickClickPosition == ButtonLongClickPisition.storageUpgrade)
                {
                    _storageUpgrade.Levelup();
                }
            }
        }
        pressing = false;
        // Clears the counter so that the next press starts with the 0.5 s wait again.
        successionCount = 0;
    }
    void OnDisable()
    {
        // If the object is disabled mid-hold, clearing this state stops Update from resuming
        // repeats when the object is enabled again.
        pressing = false;
        successionCount = 0;
    }
    #endregion
    void Update() {
        if (pressing) {
            float pressingTime = Time.time - pressTime;
            // The first repeat needs 0.5 s of holding and each later one needs 0.1 s, with at most
            // one fire per frame.
            if (pressingTime >= (successionCount == 0 ? successionTriggerTime : successionTime))//达到了一次连续触发间隔
            {
                if (_buttonlickClickPosition == ButtonLongClickPisition.productlineUpgradeX5) {
                    upgrade.MangLevelup();
                }
                else if (_buttonlickClickPosition == ButtonLongClickPisition.productlineUpgrade) {
                    upgrade.Levelup();
                }
                else if(_buttonlickClickPosition == ButtonLongClickPisition.storageUpgrade)
                {
                    _storageUpgrade.Levelup();
                }
                successionCount++;
                pressTime = Time.time;
            }

        }
    }
}
