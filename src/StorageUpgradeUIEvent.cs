/*
 * Keeps the storage-upgrade buttons in step with the player's money. Affordability is checked at
 * Start and again one frame after each OnUpdateMoney event. The check enables or disables both
 * buttons, and the upgrade guide and jitter animation run only while the upgrade is affordable.
 * Clicking this object opens the StorageUpgrade panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DalmeRex;
[Subscribe(UniEventType.OnUpdateMoney)]
public class StorageUpgradeUIEvent : KLBehavior, IPointerClickHandler
{
    public StorageUpgrade st_upgrade;
    public Button btn_grade;
    public Button btn_levelup;
    public Text txt;
    public Text txt_fixed;
    public Text txt_panelContent;
    public ConditionGuide c_upgrade;

    private Animation btnAnimation;

    public float shakeTime = 0.1f;
    public float shakeStrength = 0.1f;

    void Start()
    {
        btnAnimation = transform.Find("BtnImg").GetComponent<Animation>();
        CheckLevelupCost();
        // Moves the label under the animated image so that it jitters along with it.
        txt.transform.SetParent(btnAnimation.transform);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        st_upgrade.Initialize();
        CommonWorkFlow.SoundManager.MSoundManager.PlaySound("se", 1f);
        SDKSupervisorDemo._ins.Vibrator();
    }

    public override void UniEventHandler(UniEventArgs arg)
    {
        base.UniEventHandler(arg);

        switch (arg.eventType)
        {
            case UniEventType.OnUpdateMoney:
                StartCoroutine(DelayCheckLevelupCost());
                break;
        }
    }

    private IEnumerator DelayCheckLevelupCost()
    {
        // Waits one frame before the check reads the money.
        yield return 0;
        CheckLevelupCost();
    }

    bool CheckLevelupCost()
    {
        // Affordability is tested on the cost that Levelup charges: the discount, then the multiplier.
        BigInteger upgradeCost = GameAlgorithm.GetStorageLevelCost(st_upgrade.storage.level);
        if (Config.moreAccount > 0)
            upgradeCost -= GameAlgorithm.MultiplyBigInteger(upgradeCost, (int)(Config.moreAccount / 100f * 1000));
        var powerlevelAndCostMulti = GameController.RenturnMutilPowerData(GameController.GetMaxProductLineLevel());
        if (powerlevelAndCostMulti != null)
            upgradeCost = upgradeCost * (int)(powerlevelAndCostMulti.costTypeMulti * 1000) / 1000;
        if (GameController.GetMoney() >= upgradeCost)
        {
            UIUtility.SetButtonInteraction(true, btn_grade, new Text[] { txt, txt_fixed });
            UIUtility.SetButtonInteraction(true, btn_levelup, new Text[] { txt_panelContent });
            // The guide follows affordability only while the storage-upgrade condition is unmet
            // and a guide is assigned.
            if (!GameController.GetConditionStorageUp() && c_upgrade)
            {
                c_upgrade.gameObject.SetActive(true);
            }
            CheckBtnAnimtion(btn_grade.interactable);
            return true;
        }
        UIUtility.SetButtonInteraction(false, btn_grade, new Text[] { txt, txt_fixed });
        UIUtility.SetButtonInteraction(false, btn_levelup, new Text[] { txt_panelContent });
        if (!GameController.GetConditionStorageUp() && c_upgrade)
        {
            c_upgrade.gameObject.SetActive(false);
        }
        CheckBtnAnimtion(btn_grade.interactable);
        return false;
    }

    void CheckBtnAnimtion(bool isPlay)
    {
        if (isPlay)
        {
            if (!btnAnimation.isPlaying)
            {
                btnAnimation.Play("ButtonJitter_ani");
            }
        }
        else {
            if (btnAnimation.isPlaying)
            {
                btnAnimation.Stop();
                // Stopping leaves the scale wherever the clip was, so it is reset to normal size.
                btnAnimation.transform.localScale = Vector3.one;
            }
        }

    }
}
