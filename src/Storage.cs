/*
 * Turns the storage stock into pooled goods objects on a timer and collects the cash that comes
 * back. In each Update, once the spawn interval has passed and the guide and the distance to the
 * previous object allow it, a goods object is spawned carrying up to one level's profit. That
 * profit is taken from stock unless the low-capacity buff is active. Cash from CashCollect events
 * builds up in a field and is sent on as one money update each real-time second. A delivery
 * speedup event raises spawnScale, and LateUpdate sets it back to 1 after the slide duration.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lean.Pool;
using DalmeRex;
using UnityEngine.UI;

/// <summary>
/// The events listed here are handled in UniEventHandler.
/// </summary>
[Subscribe(UniEventType.OnUpdateStock, UniEventType.CashCollect, UniEventType.DeliverySpeedup, UniEventType.ProductLineReset, UniEventType.OnStorageUpgrade)]
public class Storage : KLBehavior
{
    public UnityEngine.UI.Text txt_stock;
    /// <summary>
    /// Shown instead of txt_stock while the low-capacity buff is active, with its animation played
    /// when it appears.
    /// </summary>
    private UnityEngine.UI.Text txt_stock_buff;
    public UnityEngine.UI.Text txt_reset;
    public GameObject hamalPrefab;
    public Transform canvas_text;
    public float minDis = 250f;
    public float slideMindDis = 100f;
    /// <summary>
    /// Minimum distance the last spawned object must be from the storage before the next spawn. It
    /// equals minDis normally and slideMindDis while a speedup lasts.
    /// </summary>
    private float currMinDis;
    private RectTransform spawnPoint;
    /// <summary>
    /// Divides the spawn interval. It is above 1 only between a DeliverySpeedup event and the end
    /// of the slide duration.
    /// </summary>
    private float spawnScale = 1f;
    private float speedUPTime;


    private int totalResetCount;
    private float totalResetRate = 2f;
    private float lastSpawnTime;
    private GameObject lastHamster;
    private bool guiding;
    private Animation stockTextAnim;

    /// <summary>
    /// Cash gathered since the last one-second flush in CollectMoney.
    /// </summary>
    private BigInteger collect = 0;

    /// <summary>
    /// Example: with rate 2 and 3 resets, the addition is 6.
    /// </summary>
    public float ResetCountAddition
    {
        get
        {
            return totalResetRate * totalResetCount;
        }
    }

    public int level { get { return GameController.GetStorageLevel(); } }

    private void Start()
    {
        spawnPoint = transform.Find("SpawnPoint").GetComponent<RectTransform>();
        txt_stock_buff = transform.Find("RoundBG/Text_StockWithBuff").GetComponent<UnityEngine.UI.Text>();
        stockTextAnim = txt_stock_buff.transform.GetComponent<Animation>();
        txt_stock_buff.gameObject.SetActive(false);
        // The same listeners are removed by name in OnDestroy.
        CommonWorkFlow.CommonFlowEventMonitor._ins.AddDBEventListener("CapacityRemoveBaseBuff", CapacityRemoveBaseBuff);
        CommonWorkFlow.CommonFlowEventMonitor._ins.AddDBEventListener("CapacityAddBaseBuff", CapacityAddBaseBuff);

        UpdateUI();
        StartCoroutine(CollectMoney());
        UpdateTotalResetCount();

        currMinDis = minDis;
        CachePercentNum(GameAlgorithm.GetStorageLevelProfit(level));
        // If a low-capacity buff is already running, the buff text is shown from the start.
        InitBasebuffText(GameAlgorithm.BaseBuffDic["LowCapacity"].Duration > 0);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        CommonWorkFlow.CommonFlowEventMonitor._ins.RemoveDBEventListener("CapacityRemoveBaseBuff", CapacityRemoveBaseBuff);
        CommonWorkFlow.CommonFlowEventMonitor._ins.RemoveDBEventListener("CapacityAddBaseBuff", CapacityAddBaseBuff);
    }

    private void CapacityRemoveBaseBuff(string keyName, CommonWorkFlow.CEventObj CEventObj)
    {
        InitBasebuffText(false);
    }
    /// <summary>
    /// Only the low-capacity buff changes the display here; other buff types pass through.
    /// </summary>
    private void CapacityAddBaseBuff(string keyName, CommonWorkFlow.CEventObj CEventObj)
    {
        switch (CEventObj.baseBuff.BuffTypeStr)
        {
            case "OverCapacity":
                break;
            case "LowCapacity":
                 InitBasebuffText(true);
                    break;
            default:
                break;
        }
    }
    private void InitBasebuffText(bool isOpen)
    {
        txt_stock_buff.gameObject.SetActive(isOpen);
        txt_stock.gameObject.SetActive(!isOpen);
        if (isOpen)
        {
            stockTextAnim.Play();
        }
    }

    /// <summary>
    /// Waits in real time, so flushing continues whatever Time.timeScale is. A message is sent
    /// every second, even when nothing was collected.
    /// </summary>
    private IEnumerator CollectMoney()
    {
        while (true)
        {
            yield return new WaitForSecondsRealtime(1f);
            Observer.Send(gameObject, UniEventType.OnUpdateMoney, collect);
            collect = 0;
        }
    }
    private void UpdateTotalResetCount()
    {
        totalResetCount = GameController.GetTotalResetCount();
        float rateAddition = ResetCountAddition;
        // With no resets the label keeps whatever text it already has.
        if (rateAddition != 0)
        {
            txt_reset.text = "收益+" + rateAddition + "%";
        }
    }

    private void Update()
    {
        // Example: a base interval of 4 seconds with spawnScale 2 gives 2 seconds, which is then
        // clamped between the fast interval and 10 seconds.
        var spawnTime = Mathf.Clamp(GameAlgorithm.GetHamalSpawnInterval(level) / spawnScale, GameAlgorithm.GetHamalSpawnIntervalFastInterval(), 10f);
        // lastSpawnTime changes only when goods spawn, so after the interval every frame retries
        // until a spawn succeeds.
        if (Time.time - lastSpawnTime > spawnTime)
        {
            BigInteger storageLevelNum = GameAlgorithm.GetStorageLevelProfit(level);
            BigInteger profit = 0;

            if (GameController.GetStorageStock() != 0)
            {
                // While the guide is at step 3 or below, nothing spawns. The guide is started
                // once, and the guiding flag stops it from being started again.
                if (Guide.Step <= 3)
                {
                    if (!guiding)
                    {
                        Singleton.GetInstance<Guide>().StartGuide();
                        guiding = true;
                    }
                    return;
                }

                // Spacing rule: no spawn happens until the previous object is at least currMinDis
                // away from the storage.
                if (lastHamster)
                {
                    var dis = Vector3.Distance(this.transform.position, lastHamster.transform.position);
                    if (dis < currMinDis)
                    {
                        return;
                    }
                }
           
                // Profit is the level profit capped by stock. For example, a level profit of 100
                // with 40 in stock gives 40.
                if (GameController.GetStorageStock() >= storageLevelNum)
                {
                    profit = storageLevelNum;
                }
                else
                {
                    profit = GameController.GetStorageStock();
                }


                // With the low-capacity buff active, a full level's profit is sent whatever the
                // stock, and the stock is not used up.
                buffLow = GameAlgorithm.BaseBuffDic[BaseBuffType.LowCapacity.ToString()];
                if (buffLow.Duration > 0)
                {
                    profit = storageLevelNum;
                }
                else
                {
                    StockIn(-profit);
                }

                SpawnFinalGoods(profit, CountBatteryCapacity(profit));


            }
        }
    }

    /// <summary>
    /// Places the pooled object at the spawn point under the storage and tilts it 33 degrees. It is
    /// made the first sibling so it is drawn behind the other UI children. It is also recorded as
    /// lastHamster for the spacing check and timestamped for the interval check.
    /// </summary>
    private void SpawnFinalGoods(BigInteger profit, float CountBatteryCapacityNum)
    {
        GameObject goods = LeanPool.Spawn(hamalPrefab);
        goods.transform.SetParent(this.transform);
        goods.transform.SetAsFirstSibling();
        goods.GetComponent<RectTransform>().anchoredPosition = spawnPoint.anchoredPosition;
        goods.GetComponent<RectTransform>().Rotate(new Vector3(0, 0, 33));
        goods.GetComponent<FinalGoods>().Initialize(profit, this, 1f, CountBatteryCapacityNum);
        lastSpawnTime = Time.time;
        lastHamster = goods;
    }

    /// <summary>
    /// Each speedup resets speedUPTime, so the shorter spacing lasts until the slide duration has
    /// passed since the latest speedup.
    /// </summary>
    private void LateUpdate()
    {
        if (spawnScale > 1f)
        {
            currMinDis = slideMindDis;
            float elapsed = Time.time - speedUPTime;
            if (elapsed > GameAlgorithm.GetConveyorSpeedSlideDuration())
            {
                currMinDis = minDis;
                spawnScale = 1;
            }
        }
    }
    /// <summary>
    /// Negative increments remove stock; Update passes -profit here.
    /// </summary>
    public void StockIn(BigInteger increment)
    {
        GameController.StorageStockIncrement(increment);
        UpdateUI();
    }
    
    /// <summary>
    /// While the buff runs, stock is not consumed by spawns, so it is shown as infinite.
    /// </summary>
    void UpdateUI()
    {
        buffLow = GameAlgorithm.BaseBuffDic[BaseBuffType.LowCapacity.ToString()];
        if (buffLow.Duration <= 0)
        {
            txt_stock.text = GameController.GetStorageStock().ToUnitDecimal(2);
        }
        else
        {
            txt_stock.text = "∞";
        }
    }

    public override void UniEventHandler(UniEventArgs arg)
    {
        base.UniEventHandler(arg);
        switch (arg.eventType)
        {
            case UniEventType.OnUpdateStock:
                StockIn(arg.content as BigInteger);
                break;
            case UniEventType.CashCollect:
                // Summed here, then sent on as money by CollectMoney within a second.
                collect += (BigInteger)arg.content;
                break;
            case UniEventType.DeliverySpeedup:
                // LateUpdate undoes this after the slide duration.
                spawnScale = GameAlgorithm.GetHamalSpawnSlideScale();
                speedUPTime = Time.time;
                if (Guide.Step == 2)
                {
                    Singleton.GetInstance<Guide>().Hide();
                }
                break;
            case UniEventType.ProductLineReset:
                UpdateTotalResetCount();
                break;
            case UniEventType.OnStorageUpgrade:
                // The thresholds depend on the level profit, so they are recalculated after an
                // upgrade.
                CachePercentNum(GameAlgorithm.GetStorageLevelProfit(level));
                break;
            case UniEventType.OnRandombuffClick:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns a fill fraction by comparing profit with the level profit and the thresholds cached
    /// by CachePercentNum. Example: if level profit is 100 and the thresholds come to 70, 50 and
    /// 20, a profit of 100 gives 1, 80 gives 0.75, 60 gives 0.5, and 30 or less gives 0.2.
    /// </summary>
    public float CountBatteryCapacity(BigInteger profit)
    {
        batteryCapacity = GameAlgorithm.GetStorageLevelProfit(level);
        percentNum = 0f;
        if (profit >= batteryCapacity)
        {
            percentNum = 1;
        }
        else if (profit > targetComparisonNum1)
        {
            percentNum = 0.75f;
        }
        else if (profit > targetComparisonNum2)
        {
            percentNum = 0.5f;
        }
        else if (profit > targetComparisonNum3)
        {
            percentNum = 0.2f;
        }
        else
        {
            percentNum = 0.2f;
        }
    
        return percentNum;
    }

    /// <summary>
    /// Must run before CountBatteryCapacity gives meaningful results. Start and OnStorageUpgrade
    /// call it.
    /// </summary>
    public void CachePercentNum(BigInteger batteryCapacity)
    {
        targetComparisonNum1 = batteryCapacity.MutiplyFloat(0.7f);
        targetComparisonNum2 = batteryCapacity.MutiplyFloat(0.5f);
        targetComparisonNum3 = batteryCapacity.MutiplyFloat(0.2f);
    }

    BigInteger batteryCapacity;
    BigInteger targetComparisonNum1;
    BigInteger targetComparisonNum2;
    BigInteger targetComparisonNum3;

    BaseBuff buffOver;

    BaseBuff buffLow;

    private float percentNum;
}
