/*
 * Shows one monster-count mission row for a single mission type. InitCell must run first: it
 * caches the child UI and hooks the claim button. UpdateCell then reads the shared progress and
 * mission tables in GameAlgorithm and redraws the text, progress bar and button state. Claiming
 * only dispatches a "MissilonLevelUp" event carrying the type, so the row itself changes no data.
 */
using CommonWorkFlow;
using UnityEngine;
using UnityEngine.UI;

public class HallowMissionItem : MonoBehaviour
{
    //任务购买按钮
    Button Buy_Btn;
    Text ShopDex_Tex;
    Text btnText;
    Text num_Txt;
    Text Text_Claim;

    Image Schedule_img;

    /// <summary>
    /// Reused for every claim from this row; only MissionType is set on it here.
    /// </summary>
    CEventObj ceobj = new CEventObj();

    //任务类型
    int _infoType;

    //任务长度
    public int MissionLength = 5;

    Image Finish_btn;

    public void InitCell(int type)
    {
        _infoType = type;

        Text_Claim = transform.Find("Buy_Btn/Text_Claim").GetComponent<Text>();
        Buy_Btn = transform.Find("Buy_Btn").GetComponent<Button>();
        ShopDex_Tex  = transform.Find("ShopDex_Tex").GetComponent<Text>();
        btnText = transform.Find("Buy_Btn/Text").GetComponent<Text>();
        Schedule_img = transform.Find("Schedule/Image").GetComponent<Image>();
        num_Txt  = transform.Find("Schedule/num_Txt").GetComponent<Text>();

        Finish_btn = transform.Find("Finish_btn").GetComponent<Image>();

        // The completed badge is greyed once here and stays hidden until UpdateCell finds the type
        // at its last step.
        ImageGrey.OnImageGrey(Finish_btn);
        Finish_btn.gameObject.SetActive(false);
        

        Buy_Btn.onClick.AddListener(GetReward);
    }

    public void UpdateCell()
    {
        HallowMission missionProgress = GameAlgorithm.HallowMissionItemDataList[_infoType];


         if (missionProgress.isMax == false)
        {
            // Flat index into the mission table, e.g. type 2 at step 3 with MissionLength 5 gives
            // 2*5+3 = 13.
            HallowMissionInfo infoData = GameAlgorithm.HallowMissionInfoList[_infoType * MissionLength + missionProgress.Index];
            // Held as float so Currentnum / targetnum below gives a fractional fill rather than
            // integer division; Unity clamps fillAmount to 0..1, so overshooting the target shows
            // a full bar.
            float Currentnum =   GameAlgorithm.hallowData.TotalMonsterNum[_infoType];
            int targetnum = infoData.MissionTargetNum;


            num_Txt.text = Currentnum + " / " + targetnum;
            Schedule_img.fillAmount = Currentnum / targetnum;

            if (Currentnum >= targetnum)
            {
                // A null material makes the button use the default UI material, undoing the grey
                // look once the target is reached.
                Buy_Btn.image.material = null;
                Buy_Btn.interactable = true;

                Text_Claim.color = new Color(0.98f, 0.77f, 0.35f);
            }
            else
            {
                Text_Claim.color = Color.black;
                Buy_Btn.interactable = false;
                ImageGrey.OnImageGrey(Buy_Btn.image);
            }

            ShopDex_Tex.text = infoData.Des;
            btnText.text = infoData.RewardNum.ToString();
        }
        else
        {
            // Once maxed, the row keeps showing the type's last entry, e.g. type 2 gives 2*5+4 =
            // 14, with a full bar, the finished badge and a disabled button.
            HallowMissionInfo infoData = GameAlgorithm.HallowMissionInfoList[ _infoType * MissionLength + MissionLength-1];
            Schedule_img.fillAmount = 1;
            float Currentnum = GameAlgorithm.hallowData.TotalMonsterNum[_infoType];
            int targetnum = infoData.MissionTargetNum;

            num_Txt.text = Currentnum + " / " + targetnum;

            ShopDex_Tex.text = GameAlgorithm.HallowMissionInfoList[_infoType * MissionLength + MissionLength - 1].Des;
            Finish_btn.gameObject.SetActive(true);
            Buy_Btn.interactable = false;
            ImageGrey.OnImageGrey(Buy_Btn.image);
        }
    }


    public void UpdateMissionCellInfo(string key, CEventObj cEvent)
    {

    }

    //领取任务奖励
    public void GetReward()
    {
        SoundManager.MSoundManager.PlaySound("se", 1f);
        ceobj.MissionType = _infoType;
        CommonFlowEventMonitor._ins.DispatchDBEvent("MissilonLevelUp", ceobj);

    }
}
