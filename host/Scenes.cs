// The game's two scenes, built in code in place of the Unity scenes that were never written: the
// root objects, what the code indexes or reads and the engine stand-in cannot guess (array lengths,
// child counts, inspector numbers and flags, the animation clips whose events the code handles), and
// the prefabs the code spawns. Every other reference is left to the stand-in's placeholder rules.
using System;
using CommonWorkFlow.SoundManager;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Scenes
{
    public const string First = "Loading";
    public const string Main = "Main";

    public const int LineCount = 19;            // Config.ProductlineCountMax
    public const int WheelsPerLine = 10;        // ProductLine.CheckCanUnlock: ten wheels a line
    public const float LineHeight = 620f;       // GameOptimization.perProdcutlineHeight
    // GameController.LoadConfigIndex, the game's two plays: 0 paid wheels and the x5 upgrade, 1 wheels
    // opened by the line's level
    public static int ConfigIndex = 0;

    public static void Register()
    {
        Player.RegisterScene(First, BuildFirst);
        Player.RegisterScene(Main, BuildMain);
    }

    // The first scene: the SDK and analytics objects kept by DontDestroyOnLoad, and LoadingScreen,
    // which loads "Main".
    static void BuildFirst()
    {
        Make("SDKSupervisor", null, typeof(SDKSupervisorDemo));
        Make("UmengManager", null, typeof(UmengManager));
        Make("LoadingScreen", null, typeof(LoadingScreen)).GetComponent<LoadingScreen>().pool = new GameObject[0];
    }

    // Root objects wake in the order they are made: GameController first (ADS.Awake and the canvas
    // use what its Awake sets up), then ADS, the sound manager and the canvas. Within the canvas
    // the panels come before Canvas_Main, whose Start reads what the panels' Awake builds.
    static void BuildMain()
    {
        Transform prefabs = Make("Prefabs", null).transform;
        prefabs.gameObject.SetActive(false);

        GameController gc = Make("GameController", null, typeof(GameController), typeof(Purchaser)).GetComponent<GameController>();
        gc.LoadConfigIndex = ConfigIndex;
        gc.HmasterIconArray = new Sprite[0];

        GameObject camera = Make("Main Camera", null, typeof(Camera));
        camera.tag = "MainCamera";
        camera.GetComponent<Camera>().orthographicSize = 960f;
        camera.transform.position = new Vector3(0f, 0f, -10f);

        ADS ads = Make("ADS", null, typeof(ADS), typeof(WebRequestMonitor)).GetComponent<ADS>();
        // a [Serializable] class in a serialized field is never null in Unity: a blank one until Start
        ads._userData = new UserData();
        Make("SoundManager", null, typeof(MSoundManager));

        RectTransform canvas = (RectTransform)Make("Canvas_UI", null).transform;
        Make("HamsterGroupFix", canvas);

        PowerStationManager psm = BuildPowerStation(canvas, prefabs);
        BuildStorage(canvas, prefabs, psm);
        BuildPanels(canvas, prefabs);

        // the Halloween creatures before Canvas_Main too: their Start listens for the "OpenHallowItemFly"
        // that the canvas's Start sends while the event runs
        HallowRandomEvent hallow = Make("HallowRandomEvent", canvas, typeof(HallowRandomEvent)).GetComponent<HallowRandomEvent>();
        hallow.isOpenHallowRandomEvent = true;
        hallow.CanvasUITr = canvas;
        hallow.flyItemPrefabs = Make("HallowFlyItem", prefabs, typeof(HallowFlyItem)).GetComponent<HallowFlyItem>();
        hallow._currentFlyItem = Empty<HallowFlyItem>();

        Transform canvasMain = Make("Canvas_Main", canvas, typeof(Canvas_Main_Ctrl)).transform;
        // the capacity warning's button starts hidden; the canvas shows it
        canvasMain.Find("Topbar_BG/CapacityWarningButton").gameObject.SetActive(false);
        Make("Money", canvas, typeof(Text), typeof(TextMoney));
        BuildExperience(canvas);

        ads._playEffectAnimation_Single = FlyEffect("PlayEffectAnimation_Single", canvas);
        ads._playEffectAnimation_Mutilple = FlyEffect("PlayEffectAnimation_Mutilple", canvas);
        ads._playEffectAnimation_Diamond = FlyEffect("PlayEffectAnimation_Diamond", canvas);

        BuildBuffsAndEvents(canvas, prefabs);
        BuildGuide(canvas);

        Make("OperationalEvent", canvas, typeof(OperationalEvent));
        GameOptimization optimization = Make("GameOptimization", canvas, typeof(GameOptimization)).GetComponent<GameOptimization>();
        optimization.content = lineContent;
        optimization.Canvas_ui = canvas;
        optimization.followContent = new Transform[] { Make("FollowContent0", canvas).transform, Make("FollowContent1", canvas).transform };
        ResolutionAdaptation adaptation = Make("ResolutionAdaptation", canvas, typeof(ResolutionAdaptation)).GetComponent<ResolutionAdaptation>();
        adaptation.Canvas_ui = canvas;

        WireButtons(canvas);
    }

    // the scroll content holding the product lines, which GameOptimization also reads
    static RectTransform lineContent;
    // the floating "$ 120" label the lines, the storage and the carriers spawn
    static GameObject moneyText;

    // ---- the product lines ----

    static PowerStationManager BuildPowerStation(RectTransform canvas, Transform prefabs)
    {
        PowerStationManager psm = Make("PowerStation", canvas, typeof(PowerStationManager)).GetComponent<PowerStationManager>();
        psm.PerProductLineHight = LineHeight;
        ScrollRect scroll = Make("Scroll View", psm.transform, typeof(ScrollRect)).GetComponent<ScrollRect>();
        RectTransform viewport = (RectTransform)Make("Viewport", scroll.transform).transform;
        RectTransform content = (RectTransform)Make("Content", viewport).transform;
        // a full-screen view over a list hung from its top: y 0 shows the first line (GameOptimization)
        viewport.sizeDelta = new Vector2(1080f, 1920f);
        content.anchorMin = content.anchorMax = content.pivot = new Vector2(0.5f, 1f);
        scroll.viewport = viewport;
        scroll.content = content;
        psm.scr = scroll;
        psm.content = content;
        lineContent = content;
        psm.canvas_text = Make("Canvas_Text", canvas).transform;
        psm.canvas_hamster = Make("Canvas_Hamster", canvas).transform;
        psm.canvas_animation = Make("Canvas_Animation", canvas).transform;
        psm.gravityBatteryPool = Make("GravityBatteryPool", canvas).transform;
        psm.rodGroup = Make("RodGroup", canvas);
        ClawGroup claws = Make("ClawGroup", canvas, typeof(ClawGroup)).GetComponent<ClawGroup>();
        claws.clawPrefab = ClawPrefab(prefabs);
        psm.clawGroup = claws;
        psm.ani_pre = Make("BeatingStrip", prefabs, typeof(Animation));
        psm.ani_pre.GetComponent<Animation>().clip = AddClip(psm.ani_pre.GetComponent<Animation>(), "Beatingstrip", 1f, WrapMode.Loop);
        psm.ADUnlockPrefab = Make("ADUnlock", prefabs, typeof(ADUnlock));
        // the ad unlock's button, its click set in the inspector (a clone calls its own copy)
        ADUnlock adUnlock = psm.ADUnlockPrefab.GetComponent<ADUnlock>();
        adUnlock.btn = Make("Button", adUnlock.transform, typeof(Image), typeof(Button)).GetComponent<Button>();
        UnityEditor.Events.UnityEventTools.AddPersistentListener(adUnlock.btn.onClick, adUnlock.UnlockLine);
        psm.text_money = moneyText = Make("Text_Money", prefabs, typeof(Text), typeof(MoneyTextAnimation));
        moneyText.GetComponent<MoneyTextAnimation>().text = moneyText.GetComponent<Text>();

        GameObject hamster = HamsterPrefab(prefabs);
        GameObject battery = Make("GravityBattery", prefabs, typeof(Rigidbody2D), typeof(GravityBattery));
        // each line's conveyor up to the top: swiped to speed it up (GestureConveyor), it holds the
        // scroll view still while pressed (Conveyor); its belt texture scrolls (UVScroll)
        GameObject conveyor = Make("Conveyor", prefabs, typeof(Image), typeof(Conveyor), typeof(GestureConveyor), typeof(ConveyorUpAnimation), typeof(UVScroll));
        conveyor.GetComponent<Conveyor>().scroll = scroll;
        GameObject rod = Make("Rod", prefabs);
        GameObject wheelEffect = Make("WheelEffect", prefabs, typeof(WheelEffct));
        for (int i = 0; i < LineCount; i++)
        {
            // the line holds its ClickWheel, which turns the wheels in view or not; a tap on the
            // shade, the child ProductLine hides out of view, reaches it
            ProductLine line = Make("ProductLine_" + i, content, typeof(ProductLine), typeof(ClickWheel)).GetComponent<ProductLine>();
            line.index = i;
            psm.productLineList.Add(line);
            line.transform.localPosition = new Vector3(0f, -LineHeight * i, 0f);
            line.sp_reset = Blanks<Sprite>("sp_reset", 3);
            line.hamsterGeneratorPrefab = hamster;
            line.batteryPrefab = battery;
            line.conveyor = conveyor;
            line.rod = rod;
            line.workFrame = Make("WorkingFrame", line.transform);
            Make("ProductLineFrame", line.workFrame.transform);
            line.txt_dps = Make("Text_DPS", Make("DPS", line.transform).transform, typeof(Text)).GetComponent<Text>();

            Make("ClickWheelShade", line.transform);
            ClickWheel click = line.GetComponent<ClickWheel>();
            click.line = line;
            for (int w = 0; w < WheelsPerLine; w++)
            {
                ProductItem item = Make("ProductItem_" + w, line.transform, typeof(ProductItem), typeof(WheelAnimation)).GetComponent<ProductItem>();
                item.id = w;
                item.line = line;
                item.staff = Empty<HamsterGenerator>();
                item.wheelEffectPrefabs = wheelEffect;
                // the unlock-wheel hint is shown on the first line only
                item.c_unlockWheel = i == 0 ? Guidance(item.transform, ConditionGuideType.UnlockWheel) : Empty<ConditionGuide>();
                Make("UnlockWheelButton", item.transform, typeof(Image), typeof(UnlockWheelButton));
                // each wheel's own lock (left empty, every wheel would get the scene's one RawImage)
                item.@lock = Make("Lock", item.transform, typeof(RawImage)).GetComponent<RawImage>();
                // the wheel's sprite turns as the hamster runs
                item.sp_wheel = Make("Wheel", item.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
                WheelAnimation wheel = item.GetComponent<WheelAnimation>();
                wheel.sp = item.sp_wheel;
                wheel.wheel = item.sp_wheel.transform;
                wheel.product = item;
                wheel.clickWheel = click;
                click.wheels[w] = wheel;
            }

            ProductLineUIEvent upgrade = Make("UpgradeButton", line.transform, typeof(ProductLineUIEvent)).GetComponent<ProductLineUIEvent>();
            upgrade.line = line;
            // the second line's hint asks for its unlock (ConditionGuide completes that one for line 1 only)
            upgrade.c_productup = Guidance(upgrade.transform, i == 1 ? ConditionGuideType.UnlockProductLine : ConditionGuideType.ProductLineUp);
            Jitter(Make("BtnImg", upgrade.transform, typeof(Animation)));
        }
        return psm;
    }

    static GameObject HamsterPrefab(Transform prefabs)
    {
        GameObject go = Make("HamsterGenerator", prefabs, typeof(SkeletonGraphic), typeof(HamsterGenerator));
        HamsterGenerator hamster = go.GetComponent<HamsterGenerator>();
        hamster.sp = go.GetComponent<SkeletonGraphic>();
        hamster.product = Empty<ProductItem>();
        hamster.ani_ctrl = new RuntimeAnimatorController[0];
        HamsterEmoji emoji = Make("Emoji", go.transform, typeof(HamsterEmoji)).GetComponent<HamsterEmoji>();
        emoji.emojis = Blanks<Sprite>("emoji", 3);
        hamster.emoji = emoji;
        return go;
    }

    static GameObject ClawPrefab(Transform prefabs)
    {
        GameObject go = Make("Claw", prefabs, typeof(Animation), typeof(Claw));
        Animation ani = go.GetComponent<Animation>();
        AddClip(ani, "Claw_ani_init", 0.5f, WrapMode.Once);
        AddClip(ani, "Claw_ani", 0.5f, WrapMode.Once);
        ani.playAutomatically = false;
        go.GetComponent<Claw>().ani = ani;
        return go;
    }

    // ---- storage, money, experience ----

    static void BuildStorage(RectTransform canvas, Transform prefabs, PowerStationManager psm)
    {
        Storage storage = Make("Storage", canvas, typeof(Storage)).GetComponent<Storage>();
        Make("SpawnPoint", storage.transform);
        Make("Text_StockWithBuff", Make("RoundBG", storage.transform).transform, typeof(Text), typeof(Animation));
        GameObject goods = Make("FinalGoods", prefabs, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(FinalGoods));
        // thrown up from the storage, it falls back onto the belt (as GravityBattery's gravityScale 100)
        goods.GetComponent<Rigidbody2D>().gravityScale = 100f;
        goods.GetComponent<BoxCollider2D>().size = new Vector2(80f, 50f);
        Make("glow", goods.transform);
        Make("electric", goods.transform, typeof(SpriteRenderer));
        Make("shell", goods.transform, typeof(SpriteRenderer));
        goods.GetComponent<FinalGoods>().txt_money = moneyText;
        storage.hamalPrefab = goods;
        storage.canvas_text = psm.canvas_text;
        StorageUpgradeUIEvent upgrade = Make("StorageUpgradeButton", storage.transform, typeof(Image), typeof(StorageUpgradeUIEvent)).GetComponent<StorageUpgradeUIEvent>();
        Jitter(Make("BtnImg", upgrade.transform, typeof(Animation)));
        upgrade.c_upgrade = Guidance(upgrade.transform, ConditionGuideType.StorageUp);

        // the conveyor along the top to the storage: swiped right to speed up the delivery
        GameObject top = Make("TopConveyor", canvas, typeof(Image), typeof(BoxCollider2D), typeof(GestureDelivery), typeof(ConveyorAnimation));
        // the belt the carriers ride (FinalGoods.OnCollisionEnter2D): under the storage's spawn point, past x 990
        top.tag = "Conveyor";
        top.GetComponent<BoxCollider2D>().offset = new Vector2(500f, -80f);
        top.GetComponent<BoxCollider2D>().size = new Vector2(1400f, 100f);
        GameObject nail = Make("Nail", top.transform, typeof(Animation));
        nail.GetComponent<Animation>().clip = AddClip(nail.GetComponent<Animation>(), "Track_ani", 1f, WrapMode.Loop);
        top.GetComponent<ConveyorAnimation>().ani_nail = nail.GetComponent<Animation>();
    }

    static void BuildExperience(RectTransform canvas)
    {
        Transform bar = Make("ExpBar", canvas).transform;
        Experience exp = Make("Experience", bar, typeof(Experience)).GetComponent<Experience>();
        Jitter(Make("FillFinish", bar, typeof(Animation)));
        exp.txt_level = Jitter(Make("Text_Level", bar, typeof(Text), typeof(Animation))).GetComponent<Text>();
        exp.txt_levelAniamtion = exp.txt_level.GetComponent<Animation>();
        exp.progress = Make("Progress", bar, typeof(Progress)).GetComponent<Progress>();
        exp.btn_levelup = Make("LevelupButton", bar, typeof(Image), typeof(Button)).GetComponent<Button>();
        exp.c_levelup = Guidance(bar, ConditionGuideType.LevelUp);
    }

    // ---- buffs, random events, guide ----

    static void BuildBuffsAndEvents(RectTransform canvas, Transform prefabs)
    {
        GameDoubleBuff doubleBuff = Make("GameDoubleBuff", canvas, typeof(GameDoubleBuff)).GetComponent<GameDoubleBuff>();
        doubleBuff.txt_timeShow = Make("Text", Make("TimePanel", doubleBuff.transform).transform, typeof(Text)).GetComponent<Text>();

        RandomBuff buff = Make("RandomBuff", canvas, typeof(RandomBuff)).GetComponent<RandomBuff>();
        buff.Canvas = canvas;
        buff.timerPanel = Make("TimerPanel", buff.transform);
        buff.txt_timer = Make("Text", buff.timerPanel.transform, typeof(Text)).GetComponent<Text>();
        buff.RandombuffSprites = Blanks<Sprite>("RandombuffSprites", Enum.GetValues(typeof(RandomBuffType)).Length);
        buff.randombuffIcons = Blanks<Sprite>("randombuffIcons", 2);
        buff.c_randombuffShow = Guidance(buff.transform, ConditionGuideType.RandomBuff);

        RandomEvent randomEvent = Make("RandomEvent", canvas, typeof(RandomEvent)).GetComponent<RandomEvent>();
        randomEvent.canvas = canvas;
        randomEvent.Parachute = Make("Parachute", prefabs, typeof(Parachute));

        // the cross-promotion shows for a line that is in view between these two points: the screen's edges
        HeadLine_CrossExtension headLine = Make("HeadLine_CrossExtension", canvas, typeof(HeadLine_CrossExtension)).GetComponent<HeadLine_CrossExtension>();
        headLine.topPoint = Make("TopPoint", headLine.transform).transform;
        headLine.topPoint.localPosition = new Vector3(0f, 960f, 0f);
        headLine.bottomPoint = Make("BottomPoint", headLine.transform).transform;
        headLine.bottomPoint.localPosition = new Vector3(0f, -960f, 0f);
    }

    static void BuildGuide(RectTransform canvas)
    {
        Guide guide = Make("Guide", canvas, typeof(Guide)).GetComponent<Guide>();
        guide.finger = Make("Finger", guide.transform, typeof(Image), typeof(FingerAnimation), typeof(GuideTip));
        guide.finger.SetActive(false);
    }

    // the coins, notes and diamonds that fly to the top bar: the sprites, then "glow" last; the clip
    // starts the flight (StartPlayAnimation) and shrinks the group away at its end (StopAnimation)
    static PlayEffectAnimation FlyEffect(string name, Transform parent)
    {
        GameObject go = Make(name, parent, typeof(Animation), typeof(PlayEffectAnimation));
        for (int i = 0; i < 5; i++)
        {
            Make("sprite" + i, go.transform, typeof(Image));
        }
        Make("glow", go.transform, typeof(ParticleSystem));
        Animation ani = go.GetComponent<Animation>();
        ani.playAutomatically = false;
        ani.clip = AddClip(ani, name, 1.5f, WrapMode.Once, 0.1f, "StartPlayAnimation", 1.5f, "StopAnimation");
        return go.GetComponent<PlayEffectAnimation>();
    }

    // ---- panels ----

    // Pop-ups opened with SetActive(true) start inactive; the ones that park themselves at 5000 when
    // closed stay active (their Awake registers the events that open them). A NormalPanel's rect is
    // its "PanelInfo", and its close button (PanelClose) sits in that rect.
    static void BuildPanels(RectTransform canvas, Transform prefabs)
    {
        Panel<OfflinePanel>(canvas).closer = Closer(canvas, typeof(OfflinePanel));
        Panel<LevelUpPanel>(canvas);
        Panel<RandomEventPanel>(canvas).btn_close = Closer(canvas, typeof(RandomEventPanel)).GetComponent<Button>();
        Panel<RandomBuffPanel>(canvas);
        ProductLineUpgrade upgrade = Panel<ProductLineUpgrade>(canvas);
        upgrade.closer = Closer(canvas, typeof(ProductLineUpgrade));
        upgrade.reset_icons = Blanks<Sprite>("reset_icons", 4);
        Panel<UnlockProductLinePanel>(canvas).closer = Closer(canvas, typeof(UnlockProductLinePanel));
        Panel<NewHamsterShowing>(canvas);
        Panel<StorageUpgrade>(canvas);
        Panel<UISettingPanel_New>(canvas);
        SignInAndTasks(Panel<UISignIn_Task_AchievementPanel>(canvas), prefabs);
        Panel<UINoEnoughDiamondTipPanel>(canvas);
        Panel<UICapacityWarningPanel>(canvas);
        EvaluatePanel evaluate = Panel<EvaluatePanel>(canvas);
        evaluate.closer = Closer(canvas, typeof(EvaluatePanel));
        evaluate.stars = Blanks(evaluate.rect, "Star", 5);
        Rating(evaluate);
        PassAllLevelPanel passAll = Panel<PassAllLevelPanel>(canvas);
        Make("LinkButton", passAll.rect, typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener(passAll.LinkToAntherGame);
        LegacySettings(canvas, prefabs);

        UIDiamondPanel diamond = Parked<UIDiamondPanel>(canvas);
        LuckyTurnable(diamond.transform);
        UIHamster_IntroductionPanel introduction = Parked<UIHamster_IntroductionPanel>(canvas);
        // its two tabs, admin and book, in one group; each book entry's upgrade button shakes when clicked,
        // and its lock shows only for a locked entry
        ToggleGroup bookTabs = Make("ToggleInfo", introduction.rect, typeof(ToggleGroup)).GetComponent<ToggleGroup>();
        Make("AdminToggle", bookTabs.transform, typeof(Toggle)).GetComponent<Toggle>().group = bookTabs;
        Make("IllustratedToggle", bookTabs.transform, typeof(Toggle)).GetComponent<Toggle>().group = bookTabs;
        introduction.hamsterItemPrefab = Make("HamsterIntroductionItem", prefabs, typeof(HamsterIntroductionItem)).GetComponent<HamsterIntroductionItem>();
        ButtonClickEffect clickEffect = Make("Button", introduction.hamsterItemPrefab.transform, typeof(Image), typeof(Button), typeof(ButtonClickEffect)).GetComponent<ButtonClickEffect>();
        // its particle hidden until a click shows it
        clickEffect.particle = Make("Particle", clickEffect.transform);
        clickEffect.particle.SetActive(false);
        Make("LockInfo", introduction.hamsterItemPrefab.transform).SetActive(false);
        HallowMissionShopPanel hallow = Parked<HallowMissionShopPanel>(canvas);
        hallow.ShopItemPrefabs = Make("HallowShopItem", prefabs, typeof(HallowShopItem)).GetComponent<HallowShopItem>();
        hallow.MissionPrefabs = Make("HallowMissionItem", prefabs, typeof(HallowMissionItem)).GetComponent<HallowMissionItem>();
        Parked<ClickFlyItemRewardPanel>(canvas).flyItemSp = Blanks<Sprite>("flyItemSp", 3);
        UIPKGamePanel pk = Parked<UIPKGamePanel>(canvas);
        pk._pkRobotItemPre = Make("PK_RobotItem", prefabs, typeof(PK_RobotItem)).GetComponent<PK_RobotItem>();
        GameOverRewardPanel reward = Make("GameOverRewardPanel", pk.transform, typeof(GameOverRewardPanel)).GetComponent<GameOverRewardPanel>();
        reward.rankSpriteArray = Blanks<Sprite>("rank", 4);
        PKRace(Parked<PKGamePanel>(canvas).transform, prefabs);
    }

    // the sign-in panel: its three tabs (sign-in, tasks, achievements: Toggles in one group), the
    // sign-in view's day buttons (one per row of Config/DailySign, 7) and the task list with its row
    static void SignInAndTasks(UISignIn_Task_AchievementPanel panel, Transform prefabs)
    {
        ToggleGroup tabs = Make("ToggleInfo", panel.rect, typeof(ToggleGroup)).GetComponent<ToggleGroup>();
        foreach (string tab in new string[] { "SignInToggle", "TaskToggle", "AchievementToggle" })
        {
            Make(tab, tabs.transform, typeof(Toggle)).GetComponent<Toggle>().group = tabs;
        }
        Transform content = Make("Content", Make("Viewport", Make("Scroll View", panel.rect).transform).transform).transform;
        Transform days = Make("ItemList", Make("SignInView", content, typeof(SignInView)).transform).transform;
        for (int i = 0; i < 7; i++)
        {
            Make("Day" + i, days, typeof(Image), typeof(Button));
        }
        TaskViewController tasks = Make("Scroll View", Make("TaskView", content).transform, typeof(ScrollRect), typeof(TaskViewController)).GetComponent<TaskViewController>();
        tasks.content = (RectTransform)Make("Content", Make("Viewport", tasks.transform).transform).transform;
        tasks.cellPrefab = Make("TaskViewCell", prefabs, typeof(TaskViewCell));
    }

    // the rating prompt: its five stars (EvaluateStar, 0 to 4) and the rate button
    static void Rating(EvaluatePanel evaluate)
    {
        for (int i = 0; i < evaluate.stars.Length; i++)
        {
            EvaluateStar star = evaluate.stars[i].gameObject.AddComponent<EvaluateStar>();
            star.index = i;
            star.evaluate = evaluate;
        }
        evaluate.btn_eva = Make("EvaluateButton", evaluate.rect, typeof(Image), typeof(Button));
        evaluate.btn_eva.GetComponent<Button>().onClick.AddListener(evaluate.Evaluate);
    }

    // the older settings panel, which no code opens: rating, privacy, language, the sound switch, and
    // the ad removal's buy and restore; the language panel's buttons are named by language code
    static void LegacySettings(Transform canvas, Transform prefabs)
    {
        SettingPanel setting = Panel<SettingPanel>(canvas);
        setting.closer = Closer(canvas, typeof(SettingPanel));
        setting.privacy = Make("Privacy", prefabs);
        setting.btn_noads = LegacyButton(setting.rect, "NoAdsButton", setting.NOADS);
        setting.btn_restory = LegacyButton(setting.rect, "RestoreButton", setting.RestoryPurchaser);
        LegacyButton(setting.rect, "EvaluateButton", setting.Evaluate);
        LegacyButton(setting.rect, "PrivacyButton", setting.Privacy);
        LegacyButton(setting.rect, "LanguageButton", setting.OpenLanuagePanel);
        Button mute = Make("MuteButton", setting.rect, typeof(Image), typeof(Button), typeof(MuteButton)).GetComponent<Button>();
        mute.GetComponent<MuteButton>().voiceImg = mute.image;
        mute.onClick.AddListener(mute.GetComponent<MuteButton>().changeVoive);

        LanguageSelectionPanel language = Panel<LanguageSelectionPanel>(canvas);
        setting.languagePanel = language;
        foreach (string code in new string[] { "en", "cs" })
        {
            SelectionButton select = Make(code, language.rect, typeof(Image), typeof(Button), typeof(SelectionButton)).GetComponent<SelectionButton>();
            select.btn = select.GetComponent<Image>();
            select.txt = Make("Text", select.transform, typeof(Text)).GetComponent<Text>();
            select.GetComponent<Button>().onClick.AddListener(() => language.SelectLanguage(select.name));
        }
    }

    static Button LegacyButton(Transform parent, string name, UnityEngine.Events.UnityAction click)
    {
        Button button = Make(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        button.onClick.AddListener(click);
        return button;
    }

    // the lucky wheel inside the diamond panel: one slot per row of Config/LuckyTurnableInfo (6); the
    // wheel's clip calls TurnableAnimationEvent at its start and end
    static void LuckyTurnable(Transform diamondPanel)
    {
        const int slots = 6;
        LuckyTurnablePanel wheel = Make("PanelInfoR", diamondPanel, typeof(LuckyTurnablePanel)).GetComponent<LuckyTurnablePanel>();
        wheel.itemSp = Blanks<Sprite>("itemSp", slots);
        wheel.RewardObjBgIcon = Blanks<Sprite>("RewardObjBgIcon", slots);
        GameObject spin = Make("TurntableBG2", Make("TurntableBG", wheel.transform).transform, typeof(Animation), typeof(TurnableAnimationEvent));
        Animation ani = spin.GetComponent<Animation>();
        ani.playAutomatically = false;
        ani.clip = AddClip(ani, "Turntable_ani", 3f, WrapMode.Once, 0f, "StartAnimationCallback", 3f, "EndAnimationCallback");
    }

    // the race: two floor strips with their audiences, one screen wide (1080 = 100M) side by side, and
    // four runners under HamaterRoot (three robots, then the player at index GameAlgorithm.robotCount),
    // each with its Animator, starting left of centre; the countdown clip calls DownTimeAnimation once
    // a second; the tap bar: the float runs along its 600-wide track over the green zone, whose
    // trigger "colliderGreen" gives MaxSpeed (speeds from the robot table's slowest to its fastest);
    // the speed lines' pool
    static void PKRace(Transform panel, Transform prefabs)
    {
        for (int i = 0; i < 2; i++)
        {
            foreach (Type strip in new Type[] { typeof(PK_FloorMove), typeof(PK_AudienceMove) })
            {
                RectTransform rect = (RectTransform)Make(strip == typeof(PK_FloorMove) ? "Floor" + i : "Audience" + i, panel, strip).transform;
                rect.sizeDelta = new Vector2(1080f, 400f);
                rect.localPosition = new Vector3(1080f * i, 0f, 0f);
            }
        }
        Transform root = Make("HamaterRoot", panel).transform;
        for (int i = 0; i <= GameAlgorithm.robotCount; i++)
        {
            PK_HamsterMove runner = Make("Hamster" + i, root, typeof(SpriteRenderer), typeof(Animator), typeof(PK_HamsterMove)).GetComponent<PK_HamsterMove>();
            runner.isPlayer = i == GameAlgorithm.robotCount;
            runner.transform.localPosition = new Vector3(-400f, -100f * i, 0f);
        }
        RectTransform track = (RectTransform)Make("EneryRoot", Make("RunTest", panel).transform).transform;
        track.sizeDelta = new Vector2(600f, 60f);
        RectTransform green = (RectTransform)Make("Green", track).transform;
        green.sizeDelta = new Vector2(150f, 60f);
        BoxCollider2D zone = Make("colliderGreen", green, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
        zone.size = new Vector2(150f, 60f);
        zone.isTrigger = true;
        GameObject marker = Make("float", track, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(FloatEnergyMove));
        ((RectTransform)marker.transform).anchorMin = ((RectTransform)marker.transform).anchorMax = new Vector2(0f, 0.5f);
        marker.GetComponent<Rigidbody2D>().isKinematic = true;
        marker.GetComponent<BoxCollider2D>().size = new Vector2(20f, 60f);
        marker.GetComponent<FloatEnergyMove>().MinSpeed = 200f;
        marker.GetComponent<FloatEnergyMove>().MaxSpeed = 450f;
        CommonWorkFlow.PoolManager pool = Make("PoolManager", null, typeof(CommonWorkFlow.PoolManager)).GetComponent<CommonWorkFlow.PoolManager>();
        pool.pk_MaxSpeedLine = Make("PK_MaxSpeedLine", prefabs, typeof(PK_MaxSpeedLineMove));
        GameObject countdown = Make("DownTimeText", Make("CalculateDownTime", panel).transform, typeof(Animation), typeof(DownTimeAnimation));
        Animation ani = countdown.GetComponent<Animation>();
        ani.playAutomatically = false;
        ani.clip = AddClip(ani, "DownTime_ani", 3f, WrapMode.Once, 0f, "DownTimeThirdSecond", 1f, "DownTimeSecondSecond", 2f, "DownTimeFirstSecond", 3f, "DownTimeEndSecond");
    }

    static T Panel<T>(Transform canvas) where T : Component
    {
        T panel = Make(typeof(T).Name, canvas, typeof(T)).GetComponent<T>();
        PanelInfo(panel);
        panel.gameObject.SetActive(false);
        return panel;
    }

    static T Parked<T>(Transform canvas) where T : Component
    {
        T panel = Make(typeof(T).Name, canvas, typeof(T)).GetComponent<T>();
        PanelInfo(panel);
        panel.transform.localPosition = Vector2.one * 5000f;
        return panel;
    }

    static void PanelInfo(Component panel)
    {
        RectTransform rect = (RectTransform)Make("PanelInfo", panel.transform).transform;
        NormalPanel normal = panel as NormalPanel;
        if (normal != null) normal.rect = rect;
    }

    static PanelClose Closer(Transform canvas, Type panel)
    {
        return Make("CloseButton", canvas.Find(panel.Name + "/PanelInfo"), typeof(Image), typeof(Button), typeof(PanelClose)).GetComponent<PanelClose>();
    }

    // ---- the buttons' calls set in the inspector ----

    static void WireButtons(Transform canvas)
    {
        OfflinePanel offline = canvas.Find("OfflinePanel").GetComponent<OfflinePanel>();
        offline.btn_Close = offline.closer.GetComponent<Button>();
        offline.btn_Close.onClick.AddListener(() => offline.Collect(1));
        offline.btn_double = Make("DoubleButton", offline.rect, typeof(Image), typeof(Button), typeof(Animation)).GetComponent<Button>();
        offline.btn_double.onClick.AddListener(() => offline.Collect(2));

        // the level-up reward: the plain collect button (btn_Close) and the tripled one, both closing the panel
        LevelUpPanel levelUp = canvas.Find("LevelUpPanel").GetComponent<LevelUpPanel>();
        PanelClose levelUpCloser = Closer(canvas, typeof(LevelUpPanel));
        levelUp.btn_Close = levelUpCloser.GetComponent<Button>();
        levelUp.btn_Close.onClick.AddListener(() => { levelUp.LevelUp(1); levelUpCloser.Close(); });
        levelUp.btn_x2 = Make("X2Button", levelUp.rect, typeof(Image), typeof(Button)).GetComponent<Button>();
        levelUp.btn_x2.onClick.AddListener(() => { levelUp.LevelUp(2); levelUpCloser.Close(); });
        Experience experience = canvas.Find("ExpBar/Experience").GetComponent<Experience>();
        experience.btn_levelup.onClick.AddListener(() => levelUp.gameObject.SetActive(true));

        // the line upgrade: x1 and x5 buttons (held down, they repeat), and the close button
        ProductLineUpgrade upgrade = canvas.Find("ProductLineUpgrade").GetComponent<ProductLineUpgrade>();
        upgrade.btn_levelup = UpgradeButton(upgrade.rect, "LevelupButton", ButtonLongClickPisition.productlineUpgrade, upgrade, null);
        Make("Text", upgrade.btn_levelup.transform, typeof(DalmeRex.LocalizedText)).GetComponent<Text>().text = "UPGRADE";
        upgrade.btn_levelUpWithFive = UpgradeButton(upgrade.rect, "LevelupFiveButton", ButtonLongClickPisition.productlineUpgradeX5, upgrade, null);
        upgrade.closeButton = upgrade.closer.GetComponent<Button>();
        upgrade.closeButton.onClick.AddListener(upgrade.closer.Close);
        // at the maximum level the panel shows the reset view, whose button runs Levelup's reset
        upgrade.go_reset = Make("Reset", upgrade.rect);
        upgrade.btn_reset = Make("ResetButton", upgrade.go_reset.transform, typeof(Image), typeof(Button)).GetComponent<Button>();
        upgrade.btn_reset.onClick.AddListener(upgrade.Levelup);

        // the storage's upgrade button opens the panel (StorageUpgradeUIEvent), whose button it greys
        StorageUpgrade storageUpgrade = canvas.Find("StorageUpgrade").GetComponent<StorageUpgrade>();
        canvas.Find("Storage/StorageUpgradeButton").GetComponent<StorageUpgradeUIEvent>().btn_levelup = UpgradeButton(storageUpgrade.rect, "LevelupButton", ButtonLongClickPisition.storageUpgrade, null, storageUpgrade);
        PanelClose storageCloser = Closer(canvas, typeof(StorageUpgrade));
        storageUpgrade.closeButton = storageCloser.GetComponent<Button>();
        storageUpgrade.closeButton.onClick.AddListener(storageCloser.Close);

        UnlockProductLinePanel unlock = canvas.Find("UnlockProductLinePanel").GetComponent<UnlockProductLinePanel>();
        unlock.btn = Make("UnlockButton", unlock.rect, typeof(Image), typeof(Button)).GetComponent<Button>();
        unlock.btn.onClick.AddListener(unlock.UnlockProduct);
        unlock.closer.GetComponent<Button>().onClick.AddListener(unlock.closer.Close);

        RandomEventPanel randomEvent = canvas.Find("RandomEventPanel").GetComponent<RandomEventPanel>();
        randomEvent.btn_x2 = Make("X2Button", randomEvent.rect, typeof(Image), typeof(Button)).GetComponent<Button>();
        // the tripled reward, which closes the panel as its close button does
        randomEvent.btn_x2.onClick.AddListener(() => { randomEvent.GetProfit(2); randomEvent.btn_close.GetComponent<PanelClose>().Close(); });

        // the boost offer: its button opens the panel, whose button takes the boost
        RandomBuff buff = canvas.Find("RandomBuff").GetComponent<RandomBuff>();
        buff.buff = Make("BuffButton", buff.transform, typeof(Image), typeof(Button));
        buff.buff.GetComponent<Button>().onClick.AddListener(buff.Show);
        buff.buff.SetActive(false);
        RandomBuffPanel buffPanel = canvas.Find("RandomBuffPanel").GetComponent<RandomBuffPanel>();
        PanelClose buffCloser = Closer(canvas, typeof(RandomBuffPanel));
        buffPanel.closeButton = buffCloser.GetComponent<Button>();
        buffPanel.closeButton.onClick.AddListener(buffCloser.Close);
        buffPanel.btn = Make("Button", buffPanel.rect, typeof(Image), typeof(Button), typeof(Animation)).GetComponent<Button>();
        buffPanel.btnAnimation = buffPanel.btn.GetComponent<Animation>();
        buffPanel.btn.onClick.AddListener(() => { buff.GetRandomBuff(); buffCloser.Close(); });
        buff.randomBuffPanel = buffPanel;

        GameDoubleBuff doubleBuff = canvas.Find("GameDoubleBuff").GetComponent<GameDoubleBuff>();
        doubleBuff.btn = Make("DoubleButton", doubleBuff.transform, typeof(Image), typeof(Button));
        doubleBuff.btn.GetComponent<Button>().onClick.AddListener(doubleBuff.StartDoubleBuff);
        doubleBuff.btn.SetActive(false);
    }

    static Button UpgradeButton(Transform parent, string name, ButtonLongClickPisition kind, ProductLineUpgrade upgrade, StorageUpgrade storage)
    {
        GameObject go = Make(name, parent, typeof(Image), typeof(Button), typeof(ProductLineUpgradeButton));
        ProductLineUpgradeButton press = go.GetComponent<ProductLineUpgradeButton>();
        press._buttonlickClickPosition = kind;
        press.upgrade = upgrade;
        press._storageUpgrade = storage;
        return go.GetComponent<Button>();
    }

    // ---- helpers ----

    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    // a conditional hint, hidden until the game shows it
    static ConditionGuide Guidance(Transform parent, ConditionGuideType type)
    {
        GameObject go = Make("ConditionGuide_" + type, parent, typeof(Image), typeof(ConditionGuide));
        go.GetComponent<ConditionGuide>().type = type;
        go.SetActive(false);
        return go.GetComponent<ConditionGuide>();
    }

    // A field the scene leaves empty (None in the inspector): a destroyed placeholder, which the
    // game's checks see as null and the stand-in's fill rule passes by.
    static T Empty<T>() where T : Component
    {
        GameObject go = new GameObject("(none)", typeof(T));
        T c = go.GetComponent<T>();
        Object.DestroyImmediate(go);
        return c;
    }

    static T[] Blanks<T>(string name, int count) where T : Object
    {
        T[] assets = new T[count];
        for (int i = 0; i < count; i++)
        {
            assets[i] = (T)Activator.CreateInstance(typeof(T), true);
            assets[i].name = name + i;
        }
        return assets;
    }

    static Image[] Blanks(Transform parent, string name, int count)
    {
        Image[] images = new Image[count];
        for (int i = 0; i < count; i++)
        {
            images[i] = Make(name + i, parent, typeof(Image)).GetComponent<Image>();
        }
        return images;
    }

    // the shake of a button that can be used ("ButtonJitter_ani"), played by the code when it is
    static GameObject Jitter(GameObject go)
    {
        Animation ani = go.GetComponent<Animation>();
        ani.playAutomatically = false;
        AddClip(ani, "ButtonJitter_ani", 0.5f, WrapMode.Loop);
        return go;
    }

    // a clip with its events, given as time, function name pairs
    static AnimationClip AddClip(Animation ani, string name, float length, WrapMode wrap, params object[] events)
    {
        AnimationClip clip = new AnimationClip();
        clip.name = name;
        clip.legacy = true;
        clip.length = length;
        clip.wrapMode = wrap;
        for (int i = 0; i < events.Length; i += 2)
        {
            AnimationEvent e = new AnimationEvent();
            e.time = Convert.ToSingle(events[i]);
            e.functionName = (string)events[i + 1];
            clip.AddEvent(e);
        }
        ani.AddClip(clip, name);
        return clip;
    }
}
