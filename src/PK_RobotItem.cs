/*
 * Shows one opponent's name, formatted record time and icon. Awake caches the child UI, so
 * UpdateItemInfo can only run after it; the icon is looked up by data.icon_SpriteArrayIndex.
 */
using CommonWorkFlow;
using UnityEngine;
using UnityEngine.UI;

public class PK_RobotItem : MonoBehaviour
{
    Image icon;
    Text nameText;
    Text personalRecordText;
    private void Awake()
    {
        icon = transform.Find("Mask/Icon").GetComponent<Image>();
        nameText = transform.Find("NameText").GetComponent<Text>();
        personalRecordText = transform.Find("PersonalRecordText").GetComponent<Text>();
    }

    public void UpdateItemInfo(PKHamsterData data)
    {
        nameText.text = data.hamsterName;
        personalRecordText.text = "个人记录：" + GameController._instance.ReturnPKPersonalRecordStr(data.personalRecordTime);
        icon.sprite = GameAlgorithm.hamsterPKGameIconSpriteDic[data.icon_SpriteArrayIndex];
    }
}
