/*
 * Panel for upgrading the storage. Initialize opens it and shows the current-level values beside
 * the gains at the next level. Levelup works out the discounted and multiplied cost and, only when
 * money covers it, sends the deduction as an OnUpdateMoney event, raises the level, redraws and
 * broadcasts OnStorageUpgrade. The close button refreshes the capacity warning button once if an
 * upgrade happened while the panel was open.
 */
using UnityEngine;
using UnityEngine.UI;
using DalmeRex;

public class StorageUpgrade : NormalPanel
{
    public Storage storage;

    public Text txt_cost;
    public Text txt_level;
    //容量
    public Text profit_left;
    public Text profit_right;
    //传送带速度
    public Text conveyorSpeed_left;
    public Text conveyorSpeed_right;
    //出怪速度
    public Text spawnSpeed_left;
    public Text spawnSpeed_right;
    //采集速度
    public Text batteryCapacity_left;
    public Text batteryCapacity_right;

    public Button closeButton;

    void Awake()
    {
        closeButton.onClick.AddListener(() =>
        {
            if (isLevelUp)
            {
                isLevelUp = false;
                ADS.Instance._canvas_Main_Ctrl.ShowOrHideCapaticyWarningButton();
            }
        });
    }

    public void Initialize()
    {
        GameController.WindowsCount(1);
        Show();
        UpdateUI();
    }

    void UpdateUI()
    {
        // The storage level is zero-based and is shown as level + 1.
        txt_cost.text = "$" + GameAlgorithm.GetStorageLevelCost(storage.level).ToUnitDecimal(1);
        txt_level.text = string.Format("{0}:{1}", LocalizedText.GetCurrentLanguageText("Level"), storage.level + 1);
        profit_left.text = "$ " + GameAlgorithm.GetStorageLevelProfit(storage.level).ToUnitDecimal(1);
        // Right-hand values are the gain at the next level, profit at level + 1 minus profit at
        // the current level.
        profit_right.text = "+$ " + (GameAlgorithm.GetStorageLevelProfit(storage.level + 1) - GameAlgorithm.GetStorageLevelProfit(storage.level)).ToUnitDecimal(1);
        batteryCapacity_left.text = (GameAlgorithm.GetStorageLevelProfit(storage.level)).ToUnitDecimal(1);
        batteryCapacity_right.text = "+ " + (GameAlgorithm.GetStorageLevelProfit(storage.level + 1) - GameAlgorithm.GetStorageLevelProfit(storage.level)).ToUnitDecimal(1);

        conveyorSpeed_left.text = FormatRate(storage.level, 0);
        conveyorSpeed_right.text = "+ 1%";

        spawnSpeed_left.text = FormatRate(storage.level, 0);
        spawnSpeed_right.text = FormatRate(storage.level, 1);
    }

    /// <summary>
    /// The percentage is 100 plus level plus offset, e.g. level 3 gives 103%, and 104% with offset
    /// 1.
    /// </summary>
    string FormatRate(int level, int offset)
    {
        return string.Format("{0}%", 100 + level + offset);
    }

    public void Levelup()
    {
        // The discounted and multiplied cost; StorageUpgradeUIEvent enables the button on the same.
        BigInteger upgradeCost = GameAlgorithm.GetStorageLevelCost(storage.level);
        // moreAccount is passed in thousandths, e.g. 20 becomes 200, and the returned amount is
        // subtracted from the cost.
        if (Config.moreAccount > 0)
            upgradeCost -= GameAlgorithm.MultiplyBigInteger(upgradeCost, (int)(Config.moreAccount / 100f * 1000));

        var powerlevelAndCostMulti = GameController.RenturnMutilPowerData(GameController.GetMaxProductLineLevel());     
        // costTypeMulti is scaled by 1000 and truncated, and the cost is divided by 1000 only
        // after multiplying, e.g. 1.25 gives cost * 1250 / 1000, which keeps precision in integer
        // math.
        if (powerlevelAndCostMulti != null)
            upgradeCost = upgradeCost * (int)(powerlevelAndCostMulti.costTypeMulti * 1000) / 1000;

        if (GameController.GetMoney() >= upgradeCost)
        {
            isLevelUp = true;
            SDKSupervisorDemo._ins.Vibrator();
            // The negative amount goes to every OnUpdateMoney subscriber, which also makes
            // StorageUpgradeUIEvent recheck affordability.
            Observer.Send(this, UniEventType.OnUpdateMoney, -upgradeCost);
            SDKSupervisorDemo._ins.log2TT("gt_cost_coins", new[] { "lev", "coin_type", "method", "coin_num", "coin_num_unit", "coin_left", "coin_left_unit" }, new[] { GameController.GetUiLevel().ToString(), "金币", "powerStorage_levup", GameController.SplitStr(upgradeCost.ToString()), GameController.ReturnStrLength(upgradeCost.ToString()), GameController.SplitStr(GameController.GetMoney().ToString()), GameController.ReturnStrLength(GameController.GetMoney().ToString()) });

            var level = GameController.StorageLevelup();
            // Compared with 19 while the event names level 20, matching the +1 the panel shows.
            if (level == 19)
                SDKSupervisorDemo.NewDesignEvent("newPlayer_store_lv20");
            UpdateUI();
            Observer.Send(this, UniEventType.OnStorageUpgrade);

            CommonWorkFlow.SoundManager.MSoundManager.PlaySound("se", 1f);
        }

    }
}
