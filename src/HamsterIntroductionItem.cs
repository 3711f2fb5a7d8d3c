/*
 * Drives one entry of the hamster collection screen. Its level selects a row in one of three
 * upgrade tables (gold, experience or discount) on GameAlgorithm._hamsterIntroductionListData.
 * UpdateData redraws the entry and stores the diamond price of the next upgrade in cost, which
 * isEnoughToUpgrade and the click handler reuse, so UpdateData must run before either. A click
 * checks diamonds and the table end, raises the persisted level, charges cost, redraws the entry
 * and asks the panel on ADS.Instance to refresh every entry's button, because the diamond balance
 * changed.
 */
using UnityEngine;
using UnityEngine.UI;

//倉鼠图鉴界面条目
public class HamsterIntroductionItem : MonoBehaviour
{
    /// <summary>
    /// Set on the component rather than in code; picks which of the three tables every method
    /// reads.
    /// </summary>
    public HamsterBookType _hamsterType;
    /// <summary>
    /// Index into the user's hamsterIntroductionLevelList that a successful click raises by one.
    /// </summary>
    public int id_Hamster;
    Text nameText;
    Text profitText;
    Text costText;
    Text maxLevelText;
    Text buttonText;
    /// <summary>
    /// Assigned on the component; UpdateUpgradeButtonState switches between these colours.
    /// </summary>
    public Color originButtonTextColor, greyButtonTextColor, costTextColor;
    Image icon;
    Button upgradeButton;
    GameObject buttonUpgradeState;
    GameObject lockInfoObj;
    ParticleSystem _levelUpEffect;

    /// <summary>
    /// Diamond price of the next upgrade, written by UpdateData and read later by isEnoughToUpgrade
    /// and the click handler; it keeps its last value while the entry is locked or at max level.
    /// </summary>
    int cost;

    public HamsterIntroductionItemInfo _info = new HamsterIntroductionItemInfo();

    private void Awake()
    {
        nameText = transform.Find("Line/NameText").GetComponent<Text>();
        profitText = transform.Find("Line/ProfitText").GetComponent<Text>();
        icon = transform.Find("Icon").GetComponent<Image>();
        upgradeButton = transform.Find("Button").GetComponent<Button>();
        buttonUpgradeState = upgradeButton.transform.Find("Upgrade").gameObject;
        costText = buttonUpgradeState.transform.Find("CostText").GetComponent<Text>();
        maxLevelText = upgradeButton.transform.Find("MaxLevelText").GetComponent<Text>();
        lockInfoObj = transform.Find("LockInfo").gameObject;
        _levelUpEffect = transform.Find("shengji_effects").GetComponent<ParticleSystem>();
        buttonText = upgradeButton.transform.Find("Upgrade/Text").GetComponent<Text>();
        upgradeButton.onClick.AddListener(OnUpgradeButtonClick);
    }

    public void UpdateData(HamsterIntroductionItemInfo info)
    {

        _info = info;
        icon.sprite = info.icon;
        nameText.text = info.nameText;

        

        // Level 0 or below means locked: the button is hidden, the lock info is shown, and nothing
        // else, cost included, is refreshed.
        if (info.level <= 0)
        {
            // The activeSelf and text checks throughout only skip redundant SetActive calls and
            // text writes; the end state is the same either way.
            if (lockInfoObj.activeSelf == false)
            {
                upgradeButton.gameObject.SetActive(false);
                lockInfoObj.SetActive(true);
            }
            return;
        }
        else
        {
            if (lockInfoObj.activeSelf == true)
            {
                upgradeButton.gameObject.SetActive(true);
                lockInfoObj.SetActive(false);
            }
        }

        switch (_hamsterType)
        {
            case HamsterBookType.moreGold:
                // Level n reads table row n-1, so level 1 shows row 0's power; level must
                // therefore not exceed the table's count.
                profitText.text = $"LV.{info.level} 金币+{GameAlgorithm._hamsterIntroductionListData.moreGoldList[info.level - 1].power}%";
                // An upgrade exists while level <= Count-1: with 5 rows, level 4 can still upgrade
                // at row 3's diamond price, and level 5 shows the max-level label.
                if (info.level <= GameAlgorithm._hamsterIntroductionListData.moreGoldList.Count - 1)
                {
                    if (buttonUpgradeState.activeSelf == false)
                    {
                        buttonUpgradeState.SetActive(true);
                    }
                    if (maxLevelText.text != string.Empty)
                    {
                        maxLevelText.text = string.Empty;
                    }


                    cost = GameAlgorithm._hamsterIntroductionListData.moreGoldList[info.level - 1].diamond;
                    costText.text = cost.ToString();
                }
                else
                {
                    if (buttonUpgradeState.activeSelf == true)
                    {
                        buttonUpgradeState.SetActive(false);
                    }

                    if (maxLevelText.text == string.Empty)
                    {
                        // The max-level label is written only while the text is empty, so repeated
                        // calls leave it untouched.
                        maxLevelText.text = "最高级";
                    }
                    upgradeButton.interactable = false;
                }
                break;
            case HamsterBookType.moreExp:
                // Same layout as the gold case, reading the experience table.
                profitText.text = $"LV.{info.level} 经验+{GameAlgorithm._hamsterIntroductionListData.moreExpList[info.level - 1].power}%";
                if (info.level <= GameAlgorithm._hamsterIntroductionListData.moreExpList.Count - 1)
                {
                    if (buttonUpgradeState.activeSelf == false)
                    {
                        buttonUpgradeState.SetActive(true);
                    }
                    if (maxLevelText.text != string.Empty)
                    {
                        maxLevelText.text = string.Empty;
                    }
                    cost = GameAlgorithm._hamsterIntroductionListData.moreExpList[info.level - 1].diamond;
                    costText.text = cost.ToString();
                }
                else
                {
                    if (buttonUpgradeState.activeSelf == true)
                    {
                        buttonUpgradeState.SetActive(false);
                    }

                    if (maxLevelText.text == string.Empty)
                    {
                        maxLevelText.text = "最高级";
                    }
                    upgradeButton.interactable = false;
                }
                break;
            case HamsterBookType.levelupCount:
                // levelupCount reads accountList and shows its power as a discount percentage.
                profitText.text = $"LV.{info.level} 折扣+{GameAlgorithm._hamsterIntroductionListData.accountList[info.level - 1].power}%";
                if (info.level <= GameAlgorithm._hamsterIntroductionListData.accountList.Count - 1)
                {
                    if (buttonUpgradeState.activeSelf == false)
                    {
                        buttonUpgradeState.SetActive(true);
                    }
                    if (maxLevelText.text != string.Empty)
                    {
                        maxLevelText.text = string.Empty;
                    }
                    cost = GameAlgorithm._hamsterIntroductionListData.accountList[info.level - 1].diamond;
                    costText.text = cost.ToString();
                }
                else
                {
                    if (buttonUpgradeState.activeSelf == true)
                    {
                        buttonUpgradeState.SetActive(false);
                    }

                    if (maxLevelText.text == string.Empty)
                    {
                        maxLevelText.text = "最高级";
                    }
                    upgradeButton.interactable = false;
                }
                break;
            // Unlisted types leave the profit text and cost unchanged.
            default:
                break;
        }
    }

    /// <summary>
    /// Shows affordability only through the sprite and colours; interactable is not changed here,
    /// so the click handler repeats its own checks.
    /// </summary>
    public void UpdateUpgradeButtonState()
    {
        if (isEnoughToUpgrade())
        {
            upgradeButton.image.sprite = ADS.Instance._uIHamster_IntroductionPanel.itemButtonOriginSprite;
            buttonText.color = originButtonTextColor;
            costText.color = costTextColor;
        }
        else
        {
            upgradeButton.image.sprite = ADS.Instance._uIHamster_IntroductionPanel.itemButtonGreySprite;
            buttonText.color = greyButtonTextColor;
            costText.color = greyButtonTextColor;
        }
    }

    public bool isEnoughToUpgrade()
    {
        // Locked entries never count as upgradable.
        if (_info.level <= 0)
        {
            return false;
        }
        else
        {
            switch (_hamsterType)
            {
                case HamsterBookType.moreGold:
                    // level >= Count is the same max-level test that UpdateData writes as level >
                    // Count-1.
                    if (_info.level >= GameAlgorithm._hamsterIntroductionListData.moreGoldList.Count)
                    {
                        return false;
                    }
                  
                    break;
                case HamsterBookType.moreExp:
                    if (_info.level >= GameAlgorithm._hamsterIntroductionListData.moreExpList.Count)
                    {
                        return false;
                    }
                    break;
                case HamsterBookType.levelupCount:
                    if (_info.level >= GameAlgorithm._hamsterIntroductionListData.accountList.Count)
                    {
                        return false;
                    }
                    break;
                default:
                    break;
            }

            // cost is whatever UpdateData last stored, so this answer is current only after
            // UpdateData has run for this level.
            if (GameController.EnoughtDiamond(cost))
            {
                return true;
            }
        }

        return false;
    }

    private void OnUpgradeButtonClick()
    {
        SoundManager.MSoundManager.PlaySound("se", 1f);

        // Compares the raw diamond balance with the cached cost; a shortage logs two analytics
        // events and opens the panel's tip instead of upgrading.
        if (ADS.Instance._userData.diamondCount < cost)
        {

            SDKSupervisorDemo.NewDesignEvent("Diamondlack_Upgrade_click");
            SDKSupervisorDemo.NewDesignEvent("Diamondlack_window_appear");
            ADS.Instance._uIHamster_IntroductionPanel.ShowNoEnoughTip("您的钻石不足以进行该操作，您可以通过以下途径获取更多的钻石");
            return;
        }
        // Reaching the end of the table returns silently, with no tip and no analytics.
        switch (_hamsterType)
        {
            case HamsterBookType.moreGold:
                if (_info.level >= GameAlgorithm._hamsterIntroductionListData.moreGoldList.Count)
                {
                    return;
                }
                break;
            case HamsterBookType.moreExp:
                if (_info.level >= GameAlgorithm._hamsterIntroductionListData.moreExpList.Count)
                {
                    return;
                }
                break;
            case HamsterBookType.levelupCount:
                if (_info.level >= GameAlgorithm._hamsterIntroductionListData.accountList.Count)
                {
                    return;
                }
                break;
            default:
                break;
        }

        SDKSupervisorDemo.NewDesignEvent("HamsterIllustration_Upgrade_click");

        // The first-purchase flag is cleared before logging, so this guide step is reported once
        // for the stored user data.
        if (GameController.GainUserData().isFirstPurchaseHamsterIllustrate)
        {
            GameController.GainUserData().isFirstPurchaseHamsterIllustrate = false;
            SDKSupervisorDemo._ins.log2TT("gt_guide", new[] { "lev", "guide_id", "guide_name" }, new[] { GameController.GetUiLevel().ToString(), "112", "illustration_buy" });
        }

        //播放动效
        _levelUpEffect.Play();

        // The persisted level is raised before the event name below is built, so it carries the
        // new level, e.g. id_Hamster 0 reaching level 2 logs HamsterIllustration_Hamster2_2.
        ADS.Instance._userData.hamsterIntroductionLevelList[id_Hamster] += 1;

        SDKSupervisorDemo.NewDesignEvent($"HamsterIllustration_Hamster{id_Hamster + 2}_{ADS.Instance._userData.hamsterIntroductionLevelList[id_Hamster]}");
        GameController.UpdateHamsterIntroductionProfit();

        // The cached info is raised as well, so UpdateData below draws the new level.
        _info.level += 1;
        // Charged before UpdateData, which overwrites cost with the next level's price; reversing
        // the two would charge the wrong amount.
        GameController.RemoveDiamond(cost);
        SDKSupervisorDemo._ins.log2TT("gt_cost_coins", new[] { "lev", "coin_type", "method", "coin_num", "coin_num_unit", "coin_left", "coin_left_unit" }, new[] { GameController.GetUiLevel().ToString(), "钻石", "HamsterIllustration_levup", cost.ToString(), "0", GameController.GainUserData().diamondCount.ToString(), "0" });

        UpdateData(_info);
        // Only the discount type makes the power station recompute its wheel costs.
        if (_hamsterType == HamsterBookType.levelupCount)
        {
            ADS.Instance._powerStationManager.UpdateAllWheelCost();
        }

        // Every entry's button is refreshed because the diamond balance shared by all entries has
        // just dropped.
        ADS.Instance._uIHamster_IntroductionPanel.UpdateAllHamsterItemButton();

        ADS.Instance._canvas_Main_Ctrl.ShowOrHideRedPoint_HamsterIntroduction();

    }



}
