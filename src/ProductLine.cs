/*
 * Runs one production line. It turns the wheel count and level stored in GameController into
 * cached profit and battery capacity, adds profit to a stock as wheels finish, and ships a battery
 * each time stock reaches capacity. Wheels are ProductItem children held in a dictionary by id;
 * the line unlocks them in order, prices the next one and marks it ready or locked as money
 * changes. A coroutine assigns hamsters to queued empty work spots. Conveyor, rod and wheel
 * sprites exist only while the line is in view, and Observer events drive upgrades, unlock prompts
 * and unlock checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using DalmeRex;
using Lean.Pool;
using Spine.Unity;
using Spine;

public class ProductLine : KLBehavior,IOptimize
{
	public int index;

    /// <summary>
    /// Set by InView and OutView. It gates every visual spawn but not the stock arithmetic.
    /// </summary>
    bool inView;
	public bool _inView{
		get{ return inView;}
		protected set{ inView = value;}
	}
	
	[HideInInspector]
    public GameObject currentBattery;
	public GameObject batteryPrefab;
	public Text txt_intro;
    public Text txt_dps;
    public Text txt_no;
    public GameObject workFrame;
    public ExportTrigger trigger;
    public GameObject hamsterGeneratorPrefab;
    public Image img_reset;
    public Transform gravityBatterySpawnPos;
    public GameObject conveyor;
    public GameObject rod;
    [HideInInspector]
    public Transform canvas_text;
    
    /// <summary>
    /// True once the line is opened through Initialize or a battery is back on. While false, Update
    /// ships nothing and most events are ignored.
    /// </summary>
    [HideInInspector]
    public bool line_on;
    /// <summary>
    /// Minimum seconds between two batteries; at most one battery leaves per interval, however
    /// large the stock.
    /// </summary>
    public float interval = 0.2f;
    Transform batteryPool;
    GameObject rodGroup;
    GameObject currentConveyor;
    GameObject currentRod;
    /// <summary>
    /// Cached delay reused by the once-a-second loop in CheckProductLine.
    /// </summary>
    WaitForSeconds wait = new WaitForSeconds(1f);

    float lastSpawnTime;
    public Sprite[] sp_reset;
    Vector3 conveyorPos = new Vector3(366f, -297f, 100f);
    float perProdcutLineHeight;
    /// <summary>
    /// Read from GameController on every access, not cached. It is both the number of bought wheels
    /// and the id of the next wheel to buy.
    /// </summary>
    public int unlockCount
    {
        get
        { return GameController.GetProductLineWheelCount(index); }
    }
    Transform canvas_hamster;
    PowerStationManager psm;
    ClawGroup clawGroup;
    ProductLineIntro info;

    /// <summary>
    /// Wheel components keyed by ProductItem.id, filled in Initialize. Loops over it assume the ids
    /// run from 0 to Count-1.
    /// </summary>
    Dictionary<int, ProductItem> dic_products = new Dictionary<int, ProductItem>();
    /// <summary>
    /// Profit credited per wheel finish, refreshed with its formatted text by
    /// UpdatePofitAndCapacity only while the line is on.
    /// </summary>
    BigInteger profitCache = 0;
    string showMoneyText = string.Empty;
    public int level
    {
        get { return GameController.GetProductLineLevel(index); }
    }
    public BigInteger profit
    {
        get
        {
            return GameAlgorithm.LevelProfit(this.level, this.index);
        }
    }
    public int reset
    {
        get { return GameController.GetProdcutlineResetCount(index); }
    }
    public string ShowMoneyText
    {
        get
        {
            return showMoneyText;
        }
    }
    /// <summary>
    /// Stock is profit waiting to be shipped; capacity is what one battery carries and stays -1
    /// until first computed.
    /// </summary>
    BigInteger stockCache = 0;
    BigInteger capacityCache = -1;
	[HideInInspector]
	public List<int> workSpotEmpty = new List<int>();
    public float EntryScale
    {
        get
        {
            return GameAlgorithm.EntrySpeed(level);
        }
    }
    GameObject ADUnlock;
    /// <summary>
    /// Set once the unlock prompt is created, so this code creates it at most once per line.
    /// </summary>
    bool ADUnlocking;
    Image BtnImg;
    Text LockText;
    Text LevelText;
    Transform ClickWheelShadeTran;
    Transform Top_LineTran;
    Transform WorkingFrameTran;
    Animation beatingTrip;
    public Sprite currentWheel
    {
        get { return GameAlgorithm.wheelSpritesList[index]; }
    }
    public override void Awake()
    {
        ClickWheelShadeTran = transform.Find("ClickWheelShade");
        Top_LineTran = transform.Find("Top_Line");
        WorkingFrameTran = transform.Find("WorkingFrame/ProductLineFrame");
    }
    /// <summary>
    /// The shade object is toggled only when its state differs. The working frame is shown only
    /// when the line is both on and in view.
    /// </summary>
    private void SetAbleTran(bool Active)
    {
        if (ClickWheelShadeTran.AcitiveSelf() != Active)
        {
            ClickWheelShadeTran.SetActive(Active);
            
        }
        if (line_on && Active == true)
        {
            WorkingFrameTran.SetActive(true);
        }
        else
        {
            WorkingFrameTran.SetActive(false);
        }

    }
    /// <summary>
    /// Sends the accumulated wheel click count as one design event, then zeroes the counter.
    /// </summary>
    public static void GAPointEventSignin()
    {
        SDKSupervisorDemo.NewDesignEvent("WhenStart_WheelClick_Num:" + GameController.SDKInteractionCount(GameController.GetWheelClickCount()));
        GameController.ResetWheelClickCount();
    }

    void Start()
    {
        psm = Singleton.GetInstance<PowerStationManager>();
        // Pads the number to two digits: index 0 gives NO.01 and index 9 gives NO.10.
        if (index < 9)
        {
            txt_no.text = String.Format("NO.0{0}", index + 1);
        }
        else
        {
            txt_no.text = String.Format("NO.{0}", index + 1);
        }
        ADUnlock = psm.ADUnlockPrefab;
        clawGroup = psm.clawGroup;
        batteryPool = psm.gravityBatteryPool;
        rodGroup = psm.rodGroup;
        perProdcutLineHeight = psm.PerProductLineHight;
        canvas_text = psm.canvas_text;
        canvas_hamster = psm.canvas_hamster;
        
        psm.OnLanguageChanged += () =>
        {
            UpdateText();
        };
        // The line hears its events in view or not, so an upgrade is saved wherever the line is.
        Observer.AddListener(this,
            UniEventType.OnProductLineUpgrade
            , UniEventType.OnProductLineUpgradeWithFive
            , UniEventType.OnUpdateMoney
            , UniEventType.OnLevelup
            , UniEventType.OnProductLineUnlock);
        // Opening the line uses psm, the pools and canvases cached above, so it must come after
        // them.
        InitProductLine();
        Singleton.GetInstance<GameOptimization>().AddOptimizeList(index, this);

        // info is created only after InitProductLine. Code reached from InitProductLine therefore
        // sets the strip speed from EntryScale rather than from info.
        info = new ProductLineIntro(GetCurrentProductLineName(), level, index, this);
        SetAbleTran(false);
    }

    /// <summary>
    /// Ships at most one battery per frame once stock reaches capacity. With capacity 100 and stock
    /// 250, one battery leaves 150, the next one after interval leaves 50, then shipping stops
    /// until wheels add more.
    /// </summary>
    void Update()
    {
		if (stockCache >= capacityCache&&line_on) 
        {
			if (SpawnBattery ()) {

				stockCache -= capacityCache;
				Observer.Send (this, UniEventType.OnUpdateStock, capacityCache);
			}
		} 

        
    }

	/// <summary>
	/// Returns true whenever interval has passed, even when nothing is drawn because the line is
	/// out of view or a reference is missing, so stock is still drained off screen. lastSpawnTime
	/// advances on every true return.
	/// </summary>
	public bool SpawnBattery()
    {


        if (Time.time - lastSpawnTime > interval)
        {
			if (_inView && batteryPrefab != null &&batteryPool != null && gravityBatterySpawnPos != null)
            {
				currentBattery = LeanPool.Spawn (batteryPrefab);
                if (currentBattery != null)
                {
				currentBattery.transform.SetParent (batteryPool);
				currentBattery.transform.position = gravityBatterySpawnPos.position;
				currentBattery.transform.Rotate (Vector3.back * UnityEngine.Random.Range (-100f, 100f));
                }

            }
            lastSpawnTime = Time.time;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Called through each wheel's finish callback. It adds the cached profit, so it adds nothing
    /// until UpdatePofitAndCapacity has run.
    /// </summary>
    public void Increment()
    {
        stockCache += profitCache;

    }

    /// <summary>
    /// Skipped while the line is off, leaving the earlier cached values in place.
    /// </summary>
    void UpdatePofitAndCapacity()
    {
        if (line_on)
        {
            profitCache = this.profit;
            showMoneyText = profitCache.ToUnitDecimal();
            capacityCache = GameAlgorithm.BatteryCapacity(level,index);
        }
    }

    public void UpdateProfitAndCapactity()
    {
        this.UpdatePofitAndCapacity();
    }





    #region  生成仓鼠    

    internal SkeletonGraphic GetHamsterSp()
    {
        return hamsterGeneratorPrefab.GetComponent<SkeletonGraphic>();

    }

    /// <summary>
    /// Falls back to the first animation and logs an error when the list is not longer than this
    /// line's index.
    /// </summary>
    public RuntimeAnimatorController GetAnimatorController()
    {
        if (index < GameAlgorithm.hamsterAnimationList.Count)
        {
            return GameAlgorithm.hamsterAnimationList[index];
        }
        else
        {
            Debug.LogError("Json有错误:仓鼠动画_ProductLine");

            return GameAlgorithm.hamsterAnimationList[0];
        }
    }
    #endregion

    #region 传送带 和 转子
    /// <summary>
    /// The conveyor appears only on an open line; a locked line checks its unlock prompt instead. A
    /// rod is spawned on every call. Wheels listen on InViewAction to show their sprites.
    /// </summary>
    public void InView()
    {
        _inView = true;

        if (line_on)
        {
            SpawnConveyor();
        }
        else
        {
            CheckADUnlockShowing();

        }

        SpawnRod();
        if (InViewAction != null) InViewAction();
        SetAbleTran(true);
    }
    /// <summary>
    /// Returns conveyor and rod to the pool at once; wheels hide their sprites through
    /// OutViewAction.
    /// </summary>
    public void OutView()
    {
        _inView = false;

        if (currentConveyor)
        {
            LeanPool.Despawn(currentConveyor, 0);
            currentConveyor = null;
        }

        if (currentRod)
        {
            LeanPool.Despawn(currentRod, 0);
        }
        if (OutViewAction != null) OutViewAction();
        SetAbleTran(false);
    }

    void SpawnConveyor()
    {
        // 生成传送当
        currentConveyor = LeanPool.Spawn(conveyor);
        currentConveyor.transform.SetParent(transform);
        currentConveyor.transform.localPosition = conveyorPos;
    }
    Vector2 rodPos = new Vector2(84f, 443f);
    /// <summary>
    /// Rods share one group, each shifted down by one line height per index: index 2 puts the rod
    /// at y = 443 - 2 × height.
    /// </summary>
    void SpawnRod()
    {
        //生成转子
        currentRod = LeanPool.Spawn(rod);
        currentRod.transform.SetParent(rodGroup.transform);
        currentRod.GetComponent<RectTransform>().anchoredPosition = new Vector2(rodPos.x, rodPos.y - perProdcutLineHeight * index);
    }
    #endregion

    public Action InViewAction;
    public Action OutViewAction;

    /// <summary>
    /// A line with any bought wheel reopens without the first-time steps; otherwise only the locked
    /// intro text is shown.
    /// </summary>
    void InitProductLine()
    {
        if (unlockCount > 0)
        {
            OpenThisProductLine(false);
        }
        else
        {
            UpdateIntro();
            UpdateText();
        }

        CheckADUnlockShowing();
    }

    void UpdateText()
    {
        if (!line_on)
        {
            // Shows the stored unlock level plus one between the localized words.
            txt_intro.text = String.Format("{0} {1} {2}", LocalizedText.GetCurrentLanguageText("Level"), GameAlgorithm.GetProductLineUnlockLevel(this.index) + 1, LocalizedText.GetCurrentLanguageText("to unlock"));
        }
        else
        {
            txt_intro.text = GameAlgorithm.hamsterName[this.index] + "lv."+ level;
        }
    }

    /// <summary>
    /// Shows the unlock prompt only for a line with no wheels whose previous line has at least one.
    /// It also requires the unlock level to be less than 3 above the player level: unlock level 12
    /// at level 10 gives 2, so the prompt shows.
    /// </summary>
    void CheckADUnlockShowing()
    {
        if (unlockCount > 0)
        {
            return;
        }

        if (GameController.GetProductLineWheelCount(index - 1) < 1)
        {
            return;
        }
        if (!ADUnlocking)
        {
            if (GameAlgorithm.GetProductLineUnlockLevel(index) - GameController.GetLevel() < 3)
            {
                ADUnlocking = true;
                GameObject ad = Instantiate(ADUnlock);
                ad.transform.SetParent(this.transform);
                ad.GetComponent<ADUnlock>().Initialize(
                    this,
                    new Vector2(52f, -60f));
            }
        }
    }

    /// <summary>
    /// With firstTime set, the method records the first wheel and first level, sends
    /// OnProductLineUnlock and spawns the conveyor. Both paths then add the strip animation,
    /// activate the frame and run Initialize.
    /// </summary>
    public void OpenThisProductLine(bool firstTime)
    {
        if (firstTime)
        {
            GameController.ProductLineWheelUnlock(index);
            LogUnlockWheelTT();

            GameController.ProductLineLevelup(index, 1);
            Observer.Send(this, UniEventType.OnProductLineUnlock, index);
            SpawnConveyor();
        }
        SpawnAnimation();
        OnUnlockProductLine();
        Initialize();
    }
    /// <summary>
    /// The animation is placed by line index in a shared canvas, and its speed starts at EntryScale
    /// for the current level.
    /// </summary>
    void SpawnAnimation()
    {
        GameObject guang = LeanPool.Spawn(psm.ani_pre);
        guang.transform.SetParent(psm.canvas_animation);

        guang.GetComponent<RectTransform>().anchoredPosition = new Vector2(-310.72f, -58.1f - psm.PerProductLineHight * index);
        beatingTrip = guang.GetComponent<Animation>();
        SetbeattripAnmationSpeed(EntryScale);
    }
    public void SetbeattripAnmationSpeed(float speed)
    {
        // Does nothing until SpawnAnimation has stored the strip.
        if (beatingTrip == null) { return; }
        beatingTrip["Beatingstrip"].speed = speed;
    }
    void OnUnlockProductLine()
    {
        workFrame.SetActive(true);
        txt_dps.transform.parent.gameObject.SetActive(true);

    }

    /// <summary>
    /// Locks every wheel first through BroadcastMessage, then unlocks the first unlockCount ids and
    /// queues them for hamsters. With 3 bought wheels, ids 0, 1 and 2 open and workSpotEmpty
    /// becomes [0, 1, 2]. Dictionary.Add throws on a repeated id, so ids must be unique and this
    /// may run only once per line.
    /// </summary>
    public void Initialize()
    {

        BroadcastMessage("LockWheel", SendMessageOptions.DontRequireReceiver);
        line_on = true;
        txt_dps.enabled = true;
        workFrame.SetActive(true);
        ProductItem[] prodicts = GetComponentsInChildren<ProductItem>();

        foreach (ProductItem pro in prodicts)
        {
            dic_products.Add(pro.id, pro);
        }


        for (int i = 0; i < unlockCount; i++)
        {
            dic_products[i].UnlockWheel();
            workSpotEmpty.Add(i);
        }

        UpdateIntro();
        UpdatePofitAndCapacity();

        // Starts the hamster loop, then prices the next wheel.
        StartCoroutine(CheckProductLine());
        CheckCanUnlock();
    }

    /// <summary>
    /// DPS is computed from level, index and wheel count. The reset badge is hidden at 0 resets and
    /// uses sp_reset[0], [1] or [2] for 1 to 3 resets; above 3 it stays enabled with whatever
    /// sprite it had.
    /// </summary>
    void UpdateIntro()
    {
        UpdateText();
        txt_dps.text = string.Format("{0}/s", GameAlgorithm.GetProductLineDPS(level, index, unlockCount).ToUnitDecimal());
        int currentReset = this.reset;
        if (img_reset)
        {
            if (currentReset == 0)
            {
                img_reset.enabled = false;
            }
            else
            {
                img_reset.enabled = true;

                if (currentReset == 1)
                {
                    img_reset.sprite = sp_reset[0];
                }
                else if (currentReset == 2)
                {
                    img_reset.sprite = sp_reset[1];
                }
                else if (currentReset == 3)
                {
                    img_reset.sprite = sp_reset[2];
                }
            }
        }
    }

    public string GetCurrentProductLineName()
    {
        return GameAlgorithm.GetProductLineName(index);
    }

    /// <summary>
    /// Every second, takes one random queued id, sends a hamster only if that wheel has none, and
    /// drops the id either way. The local index here is a list position and hides the line's index
    /// field.
    /// </summary>
    IEnumerator CheckProductLine()
    {
        while (true)
        {
            yield return wait;
            if (workSpotEmpty.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, workSpotEmpty.Count);
                if (!dic_products[workSpotEmpty[index]].staff)
                {
                    SpawnHamster(dic_products[workSpotEmpty[index]]);
                }

                workSpotEmpty.Remove(dic_products[workSpotEmpty[index]].id);
            }
        }
    }

    /// <summary>
    /// Acts only for lines with 1 to 9 wheels. It prices wheel id unlockCount and marks it ready if
    /// money covers the price, else locked. The multiplier is kept to three decimals: 0.8 gives
    /// cost × 800 / 1000, so 1000 becomes 800.
    /// </summary>
    public void CheckCanUnlock()
    {
        if (unlockCount == 0)
            return;
        if (unlockCount < 10)
        {

            BigInteger cost = GameAlgorithm.WheelUnlockCost(this.unlockCount, index);
            MutilPowerData mutilpowerdata = GameController.RenturnMutilPowerData(GameController.GetMaxProductLineLevel());
            if (mutilpowerdata != null)
            {
                cost = cost * (int)(mutilpowerdata.costTypeMulti * 1000) / 1000;
            }

            if (GameController.GetMoney() >= cost)
            {
                    dic_products[(unlockCount)].ReadyToUnlock();
            }
            else dic_products[unlockCount].LockWheel();
        }

    }
    /// <summary>
    /// Keeps wheel 0, resets the others and leaves only spot 0 queued. Profit and intro are
    /// recomputed a frame later, after which ProductLineReset is sent with the line index.
    /// </summary>
    public void ProductlineReset()
    {
        workSpotEmpty.Clear();
        workSpotEmpty.Add(0);
        for (int i = 1; i < dic_products.Count; i++)
        {
            dic_products[i].ResetWheel();
        }

        StartCoroutine(DelayUpdateProfit());
        UpdateProductLineIntro();
        SetbeattripAnmationSpeed(info.GetSpeedRate());
        
    }
    IEnumerator DelayUpdateProfit()
    {
        yield return 0;
        UpdatePofitAndCapacity();
        UpdateIntro();
        Observer.Send(this, UniEventType.ProductLineReset, index);
    }

    /// <summary>
    /// Level-up mode opens the next wheel free and without the effect; otherwise it charges the
    /// same scaled cost as CheckCanUnlock and plays the effect. In both paths every read of
    /// unlockCount comes before ProductLineWheelUnlock, so all of them name the same wheel. If that
    /// id is missing from the dictionary, the call does nothing.
    /// </summary>
    public void UnlockWheel()
    {
        if (GameController.IsOpenUnlockWleelByProductlineLvUp())
        {
            if (dic_products.ContainsKey(this.unlockCount))
            {
                SDKSupervisorDemo._ins.Vibrator();

                workSpotEmpty.Add(this.dic_products[this.unlockCount].id);
                dic_products[this.unlockCount].UnlockWheel(false);
                GameController.ProductLineWheelUnlock(index);
                
                UpdateIntro();
                LogUnlockWheelTT();
                ADS.Instance._canvas_Main_Ctrl.ShowOrHideCapaticyWarningButton();
            }
        }
        else
        {
            BigInteger cost = GameAlgorithm.WheelUnlockCost(this.unlockCount, this.index);

            MutilPowerData  mutilpowerdata = GameController.RenturnMutilPowerData(GameController.GetMaxProductLineLevel());
            if (mutilpowerdata != null)
            {
                cost =cost * (int)(mutilpowerdata.costTypeMulti * 1000) / 1000;
            }
            if (GameController.GetMoney() >= cost && dic_products.ContainsKey(this.unlockCount))
            {
                workSpotEmpty.Add(this.dic_products[this.unlockCount].id);
                dic_products[this.unlockCount].UnlockWheel(true);

                // The charge goes out as a negative OnUpdateMoney event. This line's own handler
                // then re-checks the next wheel one frame later.
                Observer.Send(this, UniEventType.OnUpdateMoney, -cost);
                GameController.ProductLineWheelUnlock(index);

                UpdateIntro();
                LogUnlockWheelTT();
                ADS.Instance._canvas_Main_Ctrl.ShowOrHideCapaticyWarningButton();
            }
        }
    }
    private void LogUnlockWheelTT()
    {
    }

    /// <summary>
    /// The hamster object is pooled, parented to the shared hamster canvas and paired with a claw
    /// from the claw group before it receives its wheel.
    /// </summary>
    void SpawnHamster(ProductItem pro)
    {
        GameObject go = LeanPool.Spawn(hamsterGeneratorPrefab);
        go.transform.SetParent(canvas_hamster);
        Claw claw = clawGroup.Spawn(go.transform, this);
        go.GetComponent<HamsterGenerator>().Initialize(pro, claw);
    }

	/// <summary>
	/// Stops stock shipping and most event handling until BatteryOn.
	/// </summary>
	public void BatteryOut()
	{
		currentBattery = null;
		line_on = false;
	}

	/// <summary>
	/// Tries a battery, still bound by interval, before switching the line back on.
	/// </summary>
	public void BatteryOn()
	{
		SpawnBattery ();
		line_on = true;
	}

    /// <summary>
    /// Level-up and line-unlock events run even on a locked line, since they may bring up its
    /// unlock prompt; every other event needs line_on.
    /// </summary>
    public override void UniEventHandler(UniEventArgs arg)
    {
        base.UniEventHandler(arg);

        if (arg.eventType == UniEventType.OnLevelup)
        {
            CheckADUnlockShowing();
        }
        else if (arg.eventType == UniEventType.OnProductLineUnlock)
        {
            CheckADUnlockShowing();
        }

        if (!line_on)
            return;
        switch (arg.eventType)
        {
            case UniEventType.OnProductLineUpgrade:
                // Event content is a line index, so only the matching line levels up: by one here,
                // or by CountProductlineLvUpNum(level) below. It then refreshes the text, cached
                // profit, info and strip speed.
                if ((int)arg.content == index)
                {
                    GameController.ProductLineLevelup(index, 1);
                    UpdateIntro();
                    UpdatePofitAndCapacity();
                    UpdateProductLineIntro();
                    SetbeattripAnmationSpeed(info.GetSpeedRate());
                }

                break;
            case UniEventType.OnProductLineUpgradeWithFive:
                if ((int)arg.content == index)
                {
                    GameController.ProductLineLevelup((int)arg.content, GameAlgorithm.CountProductlineLvUpNum(level));
                    UpdateIntro();
                    UpdatePofitAndCapacity();
                    UpdateProductLineIntro();
                    SetbeattripAnmationSpeed(info.GetSpeedRate());
                }

               
                break;
            case UniEventType.OnUpdateMoney:
                // Deferred one frame before pricing the next wheel.
                StartCoroutine(DelayCheckCanUnlockWheel());

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Copies the current name, level, index and line into info, whose speed rate sets the strip
    /// speed.
    /// </summary>
    void UpdateProductLineIntro()
    {
        info.name = GetCurrentProductLineName();
        info.level = level;
        info.index = index;
        info.line = this;
    }

    public float GetBeatingSpeed()
    {
        return info.speedRate;
    }
    IEnumerator DelayCheckCanUnlockWheel()
    {
        yield return 0;
        CheckCanUnlock();
    }

    /// <summary>
    /// Refreshes the price label on every wheel, ids 0 to Count-1.
    /// </summary>
    public void UpdateWheelCost()
    {
        for (int i = 0; i < dic_products.Count; i++)
        {
            dic_products[i].UpdateCost();
        }
    }
}
