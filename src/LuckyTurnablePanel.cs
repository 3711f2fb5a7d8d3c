/*
 * Runs a lucky wheel whose slots sit 60 degrees apart. It fills the slots from
 * GameAlgorithm.TurnableRewwardItemInfoList, picks a winner by weight (or slot 5 on the very first
 * draw), plays the wheel animation, and when the animation ends pops up a reward panel that pays
 * the prize once or doubled. Start must cache the UI references before OpenPanel runs. OpenPanel
 * refreshes today's draw count from the server tick value and starts a once-per-second loop that
 * redraws the draw button and the double-reward button. The flags isStartPrizeDraw and
 * isRewardTaken gate the clicks: a spin sets the first, the finished popup clears both, and a
 * payout sets the second. Draw counts, cooldown and first-draw state live in
 * GameAlgorithm.LuckyTurnableUseData, which is shared with ADS, and ADS runs the countdowns.
 */
using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow;
using CommonWorkFlow.SoundManager;
using DalmeRex;
using DG.Tweening;
using System;
using CommonWorkFlow.HexColor;

public class LuckyTurnablePanel : MonoBehaviour
{
    /// <summary>
    /// Cooldown value copied into LuckyTurnableUseData.CdTime after each draw that still leaves
    /// draws for today; while CdTime is above zero the draw button stays greyed and shows ADS's
    /// countdown text.
    /// </summary>
    public int totalCDTime = 180;          //抽奖cd时间   

    Text TitleText;
    Text lastTimeCount;                    // 今日剩余抽奖次数    
    Text adsText;                          // 剩余激励广告次数
    Text TimeText;                         // 倒计时CD字段
    Text rewardTxt;                        // 奖励金额
    Text freeText;

    Button AdsOpenButton;                  // 激励广告按钮
    Button RewardAdsButton;                //领取奖励按钮    
    Button CloseRewardObjButton;           //关闭按钮
    Button checkWebSureButton;             //web审核中的触发钻石见底按钮

    Animation TurntableBGAnim;             // 抽奖动画
    Animation AdsBtnAnim;                  // 激励广告按钮动画
    Animation rewardAdsAnim;               // 奖励广告按钮动画
    TurnableAnimationEvent animationEvent; // 抽奖动画事件

    GameObject RequestWebViewObj;
    GameObject cdTimeObj;
    GameObject GetRewardObj;               // 领取奖励对象
    GameObject videoImage;                 // 视频icon Img对象

    RectTransform TurntableBGRect;         // 转盘背景 
    GameController _gameController;        // 游戏控制器

    Text[] rewardItemText;
    Image[] rewardItemImg;                 // 奖励物品Img对象
    public Sprite[] itemSp;                // 转盘奖品物体图片
    public Sprite[] RewardObjBgIcon;       // 领取奖励对象中奖品大图
    Image imgIcon;                         // 奖励图标
    Image CdBg;

    /// <summary>
    /// Sum of all slot weights; it is rebuilt from zero on every weighted draw in CountWeight.
    /// </summary>
    int totalWeight;                       // 权重
    /// <summary>
    /// Index of the winning slot; it also selects the popup sprite in RewardObjBgIcon and is
    /// appended to the analytics event names.
    /// </summary>
    int awardId;                           // 转盘奖品id
    /// <summary>
    /// Target wheel rotation in degrees, 60 per slot index, e.g. slot 3 gives 180.
    /// </summary>
    float angle;                           // 转盘旋转的角度
    bool isCanPrizeDraw;                   // 抽奖按钮是否可以点击
    bool isStartPrizeDraw;                 // 抽奖动画是否已经开始播放
    /// <summary>
    /// Set as soon as a payout starts, so a second click on either popup button returns early; it
    /// is cleared again when the next popup finishes opening.
    /// </summary>
    bool isRewardTaken;                    // 奖品是否已领取
    bool isLoadingWebRequest;              // 正正在加载web审核结果


    UIDiamondPanel diamPanel;
    /// <summary>
    /// Winning entry from the reward list, read again by the popup and both payout methods to
    /// choose between money and diamonds.
    /// </summary>
    TurnableRewwardItem item;
    /// <summary>
    /// Money prize computed when the spin ends; SimpleReward pays it as is and DoubleReward pays
    /// twice it.
    /// </summary>
    BigInteger rewardProfit;   // 转盘奖金的金额
    int rewardDiamondNum;              // 转盘转出钻石数量

    /// <summary>
    /// Exposes the spin-in-progress flag; while it is true the draw button and both popup buttons
    /// ignore clicks.
    /// </summary>
    public bool IsStartPrizeDraw
    {
        get
        {
            return isStartPrizeDraw;
        }
        set
        {
            isStartPrizeDraw = value;
        }
    }

    /// <summary>
    /// Caches every UI reference by hierarchy path and wires the buttons. Each path must exist:
    /// Find returns null for a missing child and the following GetComponent call then throws.
    /// OpenPanel reads these fields, so it must not run before this method.
    /// </summary>
    void Start()
    {
        _gameController = GameController._instance;
        // The parent must carry UIDiamondPanel; it is told about spin state changes and closes the
        // whole panel from the web check button.
        diamPanel = transform.parent.GetComponent<UIDiamondPanel>();

        // Both arrays are sized to the reward list, so the hierarchy needs children reward1 to
        // rewardN, numbered from 1 while list indices start at 0.
        int itemLength = GameAlgorithm.TurnableRewwardItemInfoList.Count;
        rewardItemText = new Text[itemLength];
        rewardItemImg = new Image[itemLength];

        for (int i = 0; i < GameAlgorithm.TurnableRewwardItemInfoList.Count; i++)
        {
            rewardItemText[i] = transform.Find("TurntableBG/TurntableBG2/Turntable/reward" + (i + 1) + "/Text").GetComponent<Text>();
            rewardItemImg[i] = transform.Find("TurntableBG/TurntableBG2/Turntable/reward" + (i + 1) + "/icon1").GetComponent<Image>();
        }


       
        TitleText = transform.Find("TitleText").GetComponent<Text>();
        AdsOpenButton = transform.Find("AdsButton").GetComponent<Button>(); // 获取激励广告按钮
        AdsBtnAnim = AdsOpenButton.GetComponent<Animation>();                  // 获取激励广告按钮动画
        TurntableBGAnim = transform.Find("TurntableBG/TurntableBG2").GetComponent<Animation>();// 获取转盘背景动画
        lastTimeCount = transform.Find("lastTimeCount").GetComponent<Text>();  // 今日剩余抽奖次数

       
        RequestWebViewObj = transform.parent.Find("RequestWebView").gameObject;
        TurntableBGRect = TurntableBGAnim.transform.Find("Turntable").GetComponent<RectTransform>(); // 获取转盘背景的RectTransform   
        adsText = transform.Find("AdsButton/ButtonState/Image/Text").GetComponent<Text>();                    // 获取广告剩余次数Text
        checkWebSureButton = RequestWebViewObj.transform.Find("CheckWeb/Button").GetComponent<Button>();       // 获取web审核按钮

        cdTimeObj = transform.Find("CdBg").gameObject;         // 获取CD对象
        TimeText = transform.Find("CdBg/TimeText").GetComponent<Text>();       // 获取激励广告cd时间

        CdBg = transform.Find("CdBg").GetComponent<Image>();                   // 广告次数为0后，就会调灰这个图片，然后进入CD状态
        // The CD background is greyed once here; afterwards it is only shown or hidden.
        UIUtility.OnImageGrey(CdBg);
        GetRewardObj = transform.Find("GetRewardObj").gameObject;                // 获取领取奖励对象
        imgIcon = transform.Find("GetRewardObj/icon").GetComponent<Image>();      // 获取奖励图标Image  
        RewardAdsButton = transform.Find("GetRewardObj/AdsButton").GetComponent<Button>();  //获取领取奖励按钮
        rewardTxt = transform.Find("GetRewardObj/rewardTxt").GetComponent<Text>();    //领取奖励文本
        CloseRewardObjButton = transform.Find("GetRewardObj/CloseButton").GetComponent<Button>();//关闭按钮
        rewardAdsAnim = RewardAdsButton.GetComponent<Animation>();                // 获取领取奖励按钮动画

        freeText = transform.Find("AdsButton/ButtonState/freeText").GetComponent<Text>(); // 免费文本组件
        videoImage = transform.Find("AdsButton/ButtonState/Image").gameObject;            // 视频icon图片

        // 点击按钮
        AdsOpenButton.onClick.AddListener(() =>
        {
            // Ignores clicks while a spin or its popup opening is running; OnTurntableButtonClick
            // checks the same flag again.
            if (isStartPrizeDraw) return;
            MSoundManager.PlaySound("se", 1f);
            OnTurntableButtonClick();  // 抽奖按钮触发
        });

        // 给领取奖励按钮添加响应事件
        RewardAdsButton.onClick.AddListener(() =>
        {
            // Both popup buttons refuse clicks during a spin and once a payout has started, so a
            // click after payout returns early.
            if (isStartPrizeDraw || isRewardTaken) return;
            MSoundManager.PlaySound("se", 1f);
            DoubleReward();
           
        });

        CloseRewardObjButton.onClick.AddListener(() =>
        {
            if (isStartPrizeDraw || isRewardTaken) return;
            MSoundManager.PlaySound("se", 1f);
            SimpleReward();
            
        });
        // The web check button closes the whole diamond panel through the parent.
        checkWebSureButton.onClick.AddListener(() =>
         {
             MSoundManager.PlaySound("se", 1f);
             diamPanel.OnCloseButtonClick();
         });
        animationEvent = TurntableBGAnim.GetComponent<TurnableAnimationEvent>();    // 获取动画时间组件

        // The countdown display starts hidden; UpdateAdsOpenButtonState shows it while a cooldown
        // or the wait for the next day is running.
        _gameController.OpenCloseGameObject(cdTimeObj, false);                       // 开始时关闭CD对象                     
    }

    
    //打开抽奖界面
    public void OpenPanel()
    {
        // Drawing stays disabled until the server time is known; it is re-enabled below only when
        // the tick value is available.
        isCanPrizeDraw = false;                           // 抽奖按钮不可点击

        // Slot labels are rebuilt on every open because money prizes depend on the current level
        // and product line.
        initRewardItem();                                // 初始化转盘中的物体和每个物体对应的奖金
        isLoadingWebRequest = true;
        // The ad-button-shown event is logged only once the free first draw has been used, since
        // only later draws are logged as video ad draws.
        if (!GameAlgorithm.LuckyTurnableUseData.isFirstTimeOpen)
        {
            SDKSupervisorDemo._ins.log2TT("gt_ad_button_show", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" }, new string[] { GameController.GetUiLevel().ToString(), "video", "获取钻石", "diamond_draw" });
        }

        //如果读取到web时间了
        if (Config.webTicks>0 && Config.webTimeStr!=string.Empty)
        {
            // webTicks is scaled by 10,000,000 .NET ticks per second, so it is read as whole
            // seconds counted from 0001-01-01.
            DateTime nowTime = new DateTime(Config.webTicks * 10000000);   //重新生成时间
            string localCurdatestr = nowTime.ToString("yyyy/MM/dd");       // 生成年月日日期格式
            // Example: a time of 15:30:00 gives passSeconds 55800, and seconds becomes 86400 -
            // 55800 = 30600 until midnight.
            int passSeconds = nowTime.Hour * 3600 + nowTime.Minute * 60 + nowTime.Second;     // 服务器现在时间 距离 第二天0时0分经过的时间秒数
            int seconds = 24 * 3600 - passSeconds;                         // 距离第二天0时0分还有多少秒
            
            // Stored for ADS, which counts down the time left until the daily reset.
            GameAlgorithm.LuckyTurnableUseData.TurnableBeijingTime = seconds;    // 等待 n秒就到了第二天

            // Dates are compared as yyyy/MM/dd strings; any difference, even a jump backwards,
            // resets today's count to 5 and stores the new date.
            if (localCurdatestr != GameAlgorithm.LuckyTurnableUseData.CurrentDayTimeStr)    //如果现在的时间不等于本地保存的时间
            {
                GameAlgorithm.LuckyTurnableUseData.currentDayCount = 5;                    // 重置抽奖次数
                GameAlgorithm.LuckyTurnableUseData.CurrentDayTimeStr = localCurdatestr;    // 修改本地保存时间为现在时间
            }
            else                                                              // 否则表示时间没到第二天
            {
                // Same day with no draws left: ADS is started with 1, the same call
                // OnTurntableButtonClick makes after the last draw of the day.
                if (GameAlgorithm.LuckyTurnableUseData.currentDayCount <= 0)                                      // 如果本地抽奖次数为0了
                {
                    ADS.Instance.StartUpdateLuckCDTimeText(1);   // 开启倒计时到北京时间0点才增加次数
                }
            }
            
            if (GameAlgorithm.LuckyTurnableUseData.currentDayCount > 0 || GameAlgorithm.LuckyTurnableUseData.currentDayCount <= 0)
            {                                                                     // 抽奖次数大于0 或者为0
                _gameController.CloseOpenButton(false, AdsOpenButton, AdsOpenButton.image);      // 刷新第一次广告按钮状态
            }
            // Loading is over and drawing is allowed; the per-second loop below then decides
            // whether the button is actually clickable.
            isLoadingWebRequest = false;
            isCanPrizeDraw = true;
            RequestWebViewObj.gameObject.SetActive(false);   // 已有服务器时间，关闭审核界面
        }
        else                      // 如果审核界面加载完成才调用
        {
            // No server time yet: the web check view is shown instead, and isCanPrizeDraw and
            // isLoadingWebRequest are left as set above.
            RequestWebViewObj.gameObject.SetActive(true);   // 先激活审核界面，里面会自动调用审核请求              
        }
        lastTimeCount.text = "今日剩余次数" + GameAlgorithm.LuckyTurnableUseData.currentDayCount;   // 更新剩余抽奖抽奖次数
        // Starts the one-second refresh loop; the loop reschedules itself, so OpenPanel only needs
        // to call it once.
        LoopTurntableButton();                // 每一秒调用一次函数Loop
    }

    // 初始化转盘上的奖品内容
    void initRewardItem()
    {
        // 把转盘中的item和对应的奖励内容更新
        for (int i = 0; i < GameAlgorithm.TurnableRewwardItemInfoList.Count; i++)
        {
            // Type 0 slots show a money amount from CountRewardMoney with one-decimal unit
            // formatting; other types show RewardValue as a plain number. itemSp must hold a
            // sprite for every slot index.
            var item = GameAlgorithm.TurnableRewwardItemInfoList[i];

            if (item.Type == 0)
            {
               var rewardMoney = CountRewardMoney(GameAlgorithm.TurnableRewwardItemInfoList[i].RewardValue);        // 广告转盘的收益
                rewardItemText[i].text = rewardMoney.ToUnitDecimal(1);                             // 这个转盘的每个item的物体对应的金额
            }
            else
            {
                rewardItemText[i].text = GameAlgorithm.TurnableRewwardItemInfoList[i].RewardValue.ToString();  // 这个转盘的每个item的物体对应的金额

            }
            rewardItemImg[i].sprite = itemSp[i];                                    // 转盘物体图片

            // Resizes the icon to its sprite's own pixel size, so sprites of different sizes keep
            // their proportions.
            rewardItemImg[i].SetNativeSize();
        }
    }

    //计算奖励金额
    BigInteger CountRewardMoney(float itemRewardNum)
    {
        // Money prize = base level-up cost × slot multiplier × product line multiplier, with both
        // multipliers kept to three decimals in integer math.
        var rewardMoney = GameController.GetCurrentLevelupNeed();                             // 获取收益基值      
        // The multiplier is turned into thousandths and truncated, and the multiplication runs
        // before the division so the BigInteger keeps its precision. Example: base 2000 and
        // RewardValue 1.5 give 2000 × 1500 / 1000 = 3000; a value of 0.0004 truncates to 0 and
        // yields 0.
        rewardMoney = rewardMoney * (int)(itemRewardNum * 1000) / 1000;   // 每个转盘不同物体的对应倍数值
        int maxProductLineLevel = GameController.GetMaxProductLineLevel();                     // 产品线获取
        MutilPowerData MutilPowerData= GameController.RenturnMutilPowerData(maxProductLineLevel);
        // Without multiplier data for the highest product line level, the amount stays unscaled.
        // Example: 3000 with profitTypeMulti 1.2 gives 3000 × 1200 / 1000 = 3600.
        if (MutilPowerData != null)
        {
            rewardMoney = rewardMoney * (int)(MutilPowerData.profitTypeMulti*1000); // 更新收益金额
            rewardMoney = rewardMoney / 1000;
        }
        return rewardMoney;
    }

    // 计算权重算法
    void CountWeight()
    {
        // 如果是第一次抽奖，直接返回索引5对应的item
        if (GameAlgorithm.LuckyTurnableUseData.isFirstTimeOpen)
        {
            // The first ever draw always lands on slot 5, so the list needs at least six entries.
            awardId = 5;                       // 奖励序列
            // At 60 degrees per slot, slot 5 sits at 300 degrees.
            angle = 60 * awardId;              // 转盘的角度要和奖励对齐
        }
        else
        {
            // Reset before summing, since the field still holds the previous draw's total.
            totalWeight = 0;
            for (int i = 0; i < GameAlgorithm.TurnableRewwardItemInfoList.Count; i++)
            {
                totalWeight += GameAlgorithm.TurnableRewwardItemInfoList[i].Weight;
            }

            // 随机数范围是 >=0 且 小于totalWeight
            int result = UnityEngine.Random.Range(0, totalWeight);               // 随机 [0, 权重) 的随机数               
            // Walks the cumulative weights and takes the first slot whose running sum exceeds the
            // roll. Example: weights 10, 20, 30, 40 total 100; a roll of 35 passes 10 and 30,
            // stops at 60 and picks slot 2 at 120 degrees. A zero-weight slot can never be picked.
            // If every weight is zero, nothing matches and awardId and angle keep their previous
            // values.
            int weight = 0;
            for (int index = 0; index < GameAlgorithm.TurnableRewwardItemInfoList.Count; index++)
            {
                weight += GameAlgorithm.TurnableRewwardItemInfoList[index].Weight;

                if (result < weight)
                {
                    angle = 60 * index;                                              // 转盘角度
                    awardId = index;                                                 // 中奖序列

                    break;
                }
            }

        }
    }

    // 开始转动
    void StartRotation()
    {
        // The spin is marked as running before anything else, so every button handler rejects
        // clicks until the popup finishes opening.
        isCanPrizeDraw = false;   // 抽奖按钮不可点击
        isStartPrizeDraw = true;

        // 修改当前抽奖底部按钮状态
        diamPanel.CheckToggleStage();  

        // Must run before OnTurntableButtonClick clears isFirstTimeOpen; otherwise the free first
        // draw would be chosen by weight instead of landing on slot 5.
        CountWeight();            // 计算权重 --> 获取转盘角度和中奖序列

        // 播放旋转动画
        TurntableBGAnim.Play();   // 转盘旋转动画
        // Assigning the callbacks replaces those of the previous spin, so they do not stack up.
        animationEvent._startCallback = () =>
        {
            // 旋转
            Vector3 pos = new Vector3(0, 0, 360 + angle);
            // Euler(0, 0, 360 + angle) gives the same orientation as angle alone, e.g. 660 and 300
            // degrees.
            TurntableBGRect.transform.localRotation = Quaternion.Euler(pos);
        };
        animationEvent._endCallback = () =>
        {
            // The winner is read only when the animation ends, using the awardId chosen by
            // CountWeight.
            item = GameAlgorithm.TurnableRewwardItemInfoList[awardId];                                         // 获取中奖区域对象

            // Type 0 stores a money amount and type 1 a diamond count; the popup and the payout
            // later branch only on whether Type is 0.
            switch (item.Type)
            {
                case 0:
                    rewardProfit = CountRewardMoney(item.RewardValue);

                    break;
                case 1:
                    rewardDiamondNum = (int)item.RewardValue;

                    break;
            }

            OpenRewardItem();                                                        // 打开奖品item   
        };

    }

    // 点击抽奖按钮
    void OnTurntableButtonClick()
    {
        // Guarded again so that a direct call cannot start a second spin over a running one.
        if (isStartPrizeDraw) return;

        SDKSupervisorDemo.NewDesignEvent("diamondDraw_click");
        // The spin starts first; the draw count is charged afterwards in both branches.
        StartRotation();

        // The first draw is free of ad events but still uses one of today's draws.
        if (GameAlgorithm.LuckyTurnableUseData.isFirstTimeOpen)                                        // 第一次抽奖
        {
            GameAlgorithm.LuckyTurnableUseData.isFirstTimeOpen = false;                                // 设为不是第一次
            GameAlgorithm.LuckyTurnableUseData.currentDayCount -= 1;                                   // 免费抽奖一次                                       
            // With no draws left, ADS is started with 1, as when waiting for the next day;
            // otherwise the cooldown is set and ADS is started with 0.
            if (GameAlgorithm.LuckyTurnableUseData.currentDayCount <= 0)                               // 如果免费一次后抽奖为0了
            {
                ADS.Instance.StartUpdateLuckCDTimeText(1);             // 免费抽奖一次后 就开始倒计时到第二天0时0分0秒再重置抽奖次数

            }
            else                                                                              // 免费抽奖还没结束，还没到0次 
            {
                GameAlgorithm.LuckyTurnableUseData.CdTime = totalCDTime;  // 广告CD时间设为totalCdTime秒  
                ADS.Instance.StartUpdateLuckCDTimeText(0);            // 开始倒计时就会刷新第一次广告按钮状态
            }
        }
        else                                                           //不是第一次抽奖了
        {
            // Later draws log the ad click and the delayed ad event here, then the same count
            // update as the first draw, then the ad-end event.
            SDKSupervisorDemo._ins.log2TT("gt_ad_button_click", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" }, new string[] { GameController.GetUiLevel().ToString(), "video", "获取钻石", "diamond_draw" });
            SDKSupervisorDemo._ins.DelayScends(new string[] { GameController.GetUiLevel().ToString(), "video", "获取钻石", "diamond_draw", "0", "0" });

            GameAlgorithm.LuckyTurnableUseData.currentDayCount -= 1;                                   // 不是第一次抽奖后，抽奖次数减1
            if (GameAlgorithm.LuckyTurnableUseData.currentDayCount <= 0)                               // 如果抽奖次数减为0
            {
                ADS.Instance.StartUpdateLuckCDTimeText(1);
            }
            else                                                                            // 还没到0时0分0而，抽奖次数还没用完
            {
                GameAlgorithm.LuckyTurnableUseData.CdTime = totalCDTime;                              // cd计时设为3分钟
                ADS.Instance.StartUpdateLuckCDTimeText(0);                         // 开始倒计时就会刷新第一次广告按钮状态
            }

            SDKSupervisorDemo.NewDesignEvent("diamondDraw_click_callback");
            SDKSupervisorDemo._ins.log2TT("gt_ad_show_end", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" }, new string[] { GameController.GetUiLevel().ToString(), "video", "获取钻石", "diamond_draw" });
            // Refreshes the diamond red point on the main canvas after a non-first draw.
            ADS.Instance._canvas_Main_Ctrl.ShowOrHideRedPoint_Diamond();
        }
        // Updates the label right away instead of waiting for the next OpenPanel.
        lastTimeCount.text = "今日剩余次数" + GameAlgorithm.LuckyTurnableUseData.currentDayCount;

    }


    // 定时循环函数
    void LoopTurntableButton()
    {
        // Each tick redraws the draw button from the shared counters and the double-reward button
        // from ad availability.
        UpdateAdsOpenButtonState();          // 更新广告按钮状态
        CheckRewardAds();                    // 检查是否有广告
        // Reschedules itself under a fixed name, so the loop keeps running after this call
        // returns.
        _gameController.mLogicScheduler.Schedule(LoopTurntableButton, 1f, "LoopTurntableButton");  // 每过1秒调用一次该循环函数
    }

    // 更新广告按钮状态
    public void UpdateAdsOpenButtonState()
    {
        // Label and colour are reset on each tick; the loading branch below overwrites the label
        // when no video ad is ready.
        adsText.text = "试试手气";
        adsText.color = HexColor.HexToColor("FED15CFF");
        // Three states: the free first draw, draws left (ready or cooling down), and none left
        // (waiting for the next day).
        if (GameAlgorithm.LuckyTurnableUseData.isFirstTimeOpen)                         // 如果是首次抽奖
        {
            freeText.text = "免费抽奖";
            isCanPrizeDraw = true;                            // 重新变为可点击的
            _gameController.CloseOpenButton(true, AdsOpenButton, AdsOpenButton.image);    // 关闭广告按钮show动画
            if (!AdsBtnAnim.isPlaying)
            {
                AdsBtnAnim.Play();                            // 如果广告按钮show动画 还没开启，就开启
            }

            //广告icon视频图标和免费文字设置显示隐藏状态
            _gameController.OpenCloseGameObject(videoImage, false);
            _gameController.OpenCloseGameObject(freeText.gameObject, true);
        }
        else                                                                      // 非首次抽奖
        {
            //广告icon视频图标和免费文字设置显示隐藏状态
            _gameController.OpenCloseGameObject(videoImage, true);
            _gameController.OpenCloseGameObject(freeText.gameObject, false);

            if (GameAlgorithm.LuckyTurnableUseData.currentDayCount > 0)             //  次数还没为0
            {
                if (GameAlgorithm.LuckyTurnableUseData.CdTime <= 0)                     // 如果cd = 0（<0是因为倒计时读秒的时候，最后cd会小于0 倒计时一次，cd变0的时候会调一次update直接跳出去）
                {
                    _gameController.OpenCloseGameObject(cdTimeObj, false);         // 此时关闭CD对象
                    _gameController.OpenCloseGameObject(AdsBtnAnim.gameObject, true); // 此时开启广告按钮show动画对象


                    // The ready state still depends on a loaded video ad; without one the button
                    // is greyed and shows a loading label.
                    if (SDKSupervisorDemo._ins.HasVideoADS)
                    {
                        isCanPrizeDraw = true;                  // 抽奖按钮变为可点击的
                        _gameController.CloseOpenButton(true, AdsOpenButton, AdsOpenButton.image);  // 关闭第一次广告按钮的show动画
                        if (!AdsBtnAnim.isPlaying)
                        {
                            AdsBtnAnim.Play();                              // 如果广告按钮show动画 还没开启，就开启
                        }
                    }
                    else
                    {
                        adsText.text = "加载中...";
                        isCanPrizeDraw = false;
                        _gameController.CloseOpenButton(false, AdsOpenButton, AdsOpenButton.image);
                    }

                }
                else                                                           // 如果cd > 0
                {
                    _gameController.OpenCloseGameObject(cdTimeObj, true);  // 打开CD对象
                    // The countdown text is formatted by ADS; this method only copies it.
                    TimeText.text = ADS.Instance.timeTurnStr;                       // 过 Time.fixedDeltaTime秒cd - 1
                    _gameController.OpenCloseGameObject(AdsBtnAnim.gameObject, false); // 关闭广告按钮show动画对象                    
                    if (AdsBtnAnim.isPlaying)
                    {
                        AdsBtnAnim.Stop();                                           // 如果播放动画正在播放，就停止
                    }

                    _gameController.CloseOpenButton(false, AdsOpenButton, AdsOpenButton.image);  // 保存灰色状态（CD状态）
                }
            }
            else                                                                    // 如果抽奖次数等于0
            {
                _gameController.OpenCloseGameObject(cdTimeObj, true);               // 开启CD对象
                // No draws left: shows ADS's time remaining until the daily reset instead of the
                // cooldown.
                TimeText.text = ADS.Instance.turnableBeijingTimeStr;                     // 获取等待的时间（距离明天的时间） 
                _gameController.OpenCloseGameObject(AdsBtnAnim.gameObject, false);       // 关闭广告按钮show动画对象
                if (AdsBtnAnim.isPlaying)
                {
                    AdsBtnAnim.Stop();                                           // 如果播放动画正在播放，就停止
                }
                _gameController.CloseOpenButton(false, AdsOpenButton, AdsOpenButton.image);       //  //保存灰色状态（CD状态）
            }
        }
    }

    // 打开奖品item  
    void OpenRewardItem()
    {
        // 恢复奖品显示对象为原大小(原来是0大小，因为ui关闭时候已经设为0)
        GetRewardObj.transform.localScale = Vector2.zero;
        // 弹出动画变化
        Tweener tweener = GetRewardObj.transform.DOScale(1, .5f);
        // OutElastic over 0.5 seconds overshoots full size and settles at scale 1.
        tweener.SetEase(Ease.OutElastic);
        // All popup content and the flag resets happen only when the grow tween completes, so the
        // popup buttons stay locked during the animation.
        tweener.OnComplete(() =>
        {
            //开启显示对象
            _gameController.OpenCloseGameObject(GetRewardObj, true);
            // 背景图片修改
            imgIcon.sprite = RewardObjBgIcon[awardId];

            // The large prize sprite is taken from RewardObjBgIcon by slot index, so that array
            // needs an entry for every slot.
            imgIcon.SetNativeSize();
            // 广告奖励内同修改
            if (item.Type == 0)
            {
                // Money uses the same one-decimal unit formatting as the slot labels; diamonds are
                // shown as a count after a $ sign.
                rewardTxt.text = rewardProfit.ToUnitDecimal(1);

            }
            else
            {
                rewardTxt.text = "$" + rewardDiamondNum;
            }


            SDKSupervisorDemo.NewDesignEvent("diamondDraw_reward_show_" + awardId);
            SDKSupervisorDemo._ins.log2TT("gt_ad_button_show", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" }, new string[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "diamond_draw_double" });

            // Clearing both flags unlocks the draw button and the two popup buttons for this
            // prize.
            isStartPrizeDraw = false;
            isRewardTaken = false;
            // Called after the flag is cleared, matching the call made when the spin started.
            diamPanel.CheckToggleStage();
        });



    }

    // 关闭奖励物体对象
    void CloseRewardItem()
    {
        // Set before the tween starts, so the popup buttons reject clicks during the 0.2 second
        // close animation.
        isRewardTaken = true;
        Tweener tweener = GetRewardObj.transform.DOScale(0, .2f);
        tweener.SetEase(Ease.Linear);
        // The object is deactivated only after it has shrunk to zero; OpenRewardItem sets the
        // scale to zero again before each popup.
        tweener.OnComplete(() =>
        {
            // 关闭显示对象
            _gameController.OpenCloseGameObject(GetRewardObj, false);
        });

    }

    /// <summary>
    /// 单倍奖励
    /// </summary>
    public void SimpleReward()
    {
        // Type 0 pays money through an OnUpdateMoney event and logs the amount and balance split
        // by SplitStr and ReturnStrLength; any other type adds rewardDiamondNum diamonds directly.
        if (item.Type == 0)
        {
            SDKSupervisorDemo._ins.log2TT("gt_get_coins", new string[] { "lev", "coin_type", "method", "coin_num", "coin_num_unit", "coin_left", "coin_left_unit" }, new string[]
           {
                GameController.GetUiLevel().ToString(),
                "金币",
                "diamond_draw_close",
                GameController.SplitStr(rewardProfit.ToString()),
                GameController.ReturnStrLength(rewardProfit.ToString()),
                GameController.SplitStr(GameController.GetMoney().ToString()),
                GameController.ReturnStrLength(GameController.GetMoney().ToString())
           });

            Observer.Send(null, UniEventType.OnUpdateMoney, rewardProfit);    // 给玩家加对应金额

            MSoundManager.PlaySound("getGold", 1f);
            ADS.Instance.PlayAnimation_Gather(1);
        }
        else
        {
            ADS.Instance.PlayAnimation_Gather(2);
            GameController.AddDiamond(rewardDiamondNum);        // 给玩家加对应钻石

            SDKSupervisorDemo._ins.log2TT("gt_get_coins", new string[] { "lev", "coin_type", "method", "coin_num", "coin_num_unit", "coin_left", "coin_left_unit" }, new string[]
             {
                GameController.GetUiLevel().ToString(),
                "钻石",
                "diamond_draw_close",
                rewardDiamondNum.ToString(),
                "0",
                GameController.GetDiamond().ToString(),
                "0"
             });

        }
        // Event names end with the slot index, e.g. diamondDraw_reward_close_5 after the first
        // free draw.
        SDKSupervisorDemo.NewDesignEvent("diamondDraw_reward_close_" + awardId);

        // Closing marks the prize as taken, which stops a second payout from the popup buttons.
        CloseRewardItem();                                // 关闭对应广告的获取奖励物体对象
    }

    /// <summary>
    /// 倍奖
    /// </summary>
    public void DoubleReward()
    {
        // Pays twice the stored prize, e.g. a money prize of 3600 becomes 7200. Ad events are
        // logged both before and after the payout.
        SDKSupervisorDemo._ins.log2TT("gt_ad_button_click", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" }, new string[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "diamond_draw_double" });

        SDKSupervisorDemo.NewDesignEvent("diamondDraw_reward_double_" + awardId);

        SDKSupervisorDemo._ins.DelayScends(new string[] { GameController.GetUiLevel().ToString(), "video", "获取钻石", "diamond_draw_double", "0", "0" });

        if (item.Type == 0)
        {
            DalmeRex.Observer.Send(null, UniEventType.OnUpdateMoney, rewardProfit * 2);    // 给玩家加对应金额

            MSoundManager.PlaySound("getGold", 1f);
            ADS.Instance.PlayAnimation_Gather(1);

            SDKSupervisorDemo._ins.log2TT("gt_get_coins", new string[] { "lev", "coin_type", "method", "coin_num", "coin_num_unit", "coin_left", "coin_left_unit" }, new string[]
                {
                GameController.GetUiLevel().ToString(),
                "金币",
                "diamond_draw",
                GameController.SplitStr((rewardProfit * 2).ToString()),
                GameController.ReturnStrLength((rewardProfit * 2).ToString()),
                GameController.SplitStr(GameController.GetMoney().ToString()),
                GameController.ReturnStrLength(GameController.GetMoney().ToString())
                });

        }
        else
        {
            ADS.Instance.PlayAnimation_Gather(2);
            // Here the doubling is int arithmetic, while the money prize stays a BigInteger.
            GameController.AddDiamond(rewardDiamondNum * 2);        // 给玩家加对应钻石

            SDKSupervisorDemo._ins.log2TT("gt_get_coins", new string[] { "lev", "coin_type", "method", "coin_num", "coin_num_unit", "coin_left", "coin_left_unit" }, new string[]
            {
                GameController.GetUiLevel().ToString(),
                "钻石",
                "diamond_draw",
                (rewardDiamondNum * 2).ToString(),
                "0",
                GameController.GetDiamond().ToString(),
                "0"
            });
        }

        SDKSupervisorDemo.NewDesignEvent("diamondDraw_reward_double_callback_" + awardId);
        SDKSupervisorDemo._ins.log2TT("gt_ad_show_end", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" }, new string[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "diamond_draw_double" });

        // Same close as the single reward; it sets isRewardTaken so neither button pays again.
        CloseRewardItem();                                // 关闭对应广告的获取奖励物体对象
    }

    // 检查广告能否用
    public void CheckRewardAds()
    {
        // Runs each second from LoopTurntableButton. The double-reward button is enabled and
        // animated only while ADS reports a video ad; otherwise it is greyed and its animation
        // stopped.
        if (ADS.Instance.hasVideoAD)
        {
            _gameController.CloseOpenButton(true, RewardAdsButton, RewardAdsButton.image);
            rewardAdsAnim.Play();
        }
        else
        {
            _gameController.CloseOpenButton(false, RewardAdsButton, RewardAdsButton.image);
            rewardAdsAnim.Stop();
        }
    }
}
