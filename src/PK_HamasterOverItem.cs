/*
 * Fills one row of a PK results list. Awake caches the child UI. InitOverItemData styles the row
 * either as the user's own (highlight background, white text, the user's result and an icon keyed
 * by GetProductLineMax) or as an opponent's, then sets the name and rank badge that both kinds
 * share.
 */
using CommonWorkFlow;
using CommonWorkFlow.HexColor;
using UnityEngine;
using UnityEngine.UI;

public class PK_HamasterOverItem : MonoBehaviour
{
    GameObject PlayerBg;
    Image Icon;
    Image rankImage;
    Text NameText;
    Text PersonalRecordText;
    Text Num;

    private void Awake()
    {
        PlayerBg = transform.Find("PlayerBg").gameObject;
        Icon = transform.Find("Mask/Icon").GetComponent<Image>();
        NameText = transform.Find("NameText").GetComponent<Text>();
        PersonalRecordText = transform.Find("PersonalRecordText").GetComponent<Text>();
        Num = transform.Find("Num").GetComponent<Text>();
        rankImage = Num.transform.Find("Image").GetComponent<Image>();
    }

    public void InitOverItemData(bool isUser, int rankNum, PKHamsterData data, Sprite rankSprite, float userResult, int userRank)
    {
        PlayerBg.gameObject.SetActive(isUser);
        if (isUser)
        {
            rankImage.color = Color.white;
            NameText.color = Color.white;
            PersonalRecordText.color = Color.white;
            PersonalRecordText.text = "成绩：" + GameController._instance.ReturnPKPersonalRecordStr(userResult);
            Icon.sprite = GameAlgorithm.hamsterPKGameIconSpriteDic[GameController.GetProductLineMax()];

            
        }
        else
        {
            rankImage.color = HexColor.HexToColor("262723FF");
            NameText.color = HexColor.HexToColor("262723FF");
            PersonalRecordText.color = HexColor.HexToColor("262723FF");
            // Opponents ranked below the user (a larger rankNum) show a dashed placeholder instead
            // of a time; those at or above the user show personalRecordTime.
            if (rankNum > userRank)
            {
                PersonalRecordText.text = "成绩：--：--：--";
            }
            else
            {
                PersonalRecordText.text = "成绩：" + GameController._instance.ReturnPKPersonalRecordStr(data.personalRecordTime);
            }
            
            Icon.sprite = GameAlgorithm.hamsterPKGameIconSpriteDic[data.icon_SpriteArrayIndex];
        }

        


        // The name comes from data even on the user's row, so data must be non-null in both cases.
        NameText.text = data.hamsterName;

        rankImage.sprite = rankSprite;

        // Resizes the badge to the new sprite's own size.
        rankImage.SetNativeSize();


       
    }
}
