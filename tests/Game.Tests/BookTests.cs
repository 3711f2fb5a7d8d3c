/*
 * Drives the game's Main scene through its UI as a player would, then checks labels, sprites,
 * saved data, GameController values and recorded SDK calls. Each test gets a fresh GameSession;
 * all but the last play the tutorial first, and Restart or RestartWith ends the run and starts
 * another so that what was saved can be checked. Game time moves only through Player (Step,
 * RunSeconds) or GameSession.RunUntil, so timed effects show only after the test runs frames.
 * Dispose ends the session and empties BillingService's static paid set, which would otherwise let
 * one test's purchase succeed in the next.
 */
using System;
using Hellmade.Sound;
using NativeSdk;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static GameSession;
using Object = UnityEngine.Object;

// The hamster book and its admin tab, the settings (sound, vibration, language, the legacy panel and
// its ad removal), the condition hints, the rating prompt, the pass-all panel, the cross-promotion
// and ButtonClickEffect (issue 13), each from the host's Main scene.
public class BookTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test and calls Dispose after it, so every test starts
    /// its own session.
    /// </summary>
    readonly GameSession session = GameSession.Start();

    public void Dispose()
    {
        session.Dispose();
        BillingService.Clear();
    }

    // a click as the event system delivers it: to every click handler of the object
    static void Click(Component target)
    {
        foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>())
        {
            // Unlike onClick.Invoke, going through OnPointerClick lets Button and Toggle drop a
            // click on an inactive or non-interactable object, and reaches every other click
            // handler on the same object; Tap() must report the left button or both ignore it.
            handler.OnPointerClick(Tap());
        }
    }

    static Transform Canvas(string path)
    {
        // Panels are found by a slash-separated path under the parent of the Canvas_Main_Ctrl
        // object; Transform.Find gives null for a missing path, so a wrong path fails at the next
        // member access.
        return Object.FindObjectOfType<Canvas_Main_Ctrl>().transform.parent.Find(path);
    }

    static Button LeftButton(string name)
    {
        return Canvas("Canvas_Main/LeftFunctionEntrance/" + name).GetComponent<Button>();
    }

    static int CallCount(string prefix)
    {
        // Ordinal comparison keeps culture rules out of the prefix match; the record holds every
        // call of the session, so tests compare counts taken before and after an action.
        return AdSdk.Current.Calls.FindAll(c => c.StartsWith(prefix, StringComparison.Ordinal)).Count;
    }

    // quits after the tutorial and starts again on the save as edited
    void RestartWith(Action<UserData> edit)
    {
        session.Restart(() =>
        {
            UserData save = FileUtility.Load<UserData>("userData");
            edit(save);
            FileUtility.Save(save, "userData");
        });
    }

    [Fact]
    public void TheBookUpgradesAnOpenEntryForDiamondsAndItsDiscountCutsTheCagePrices()
    {
        session.PlayGuide();
        // lines 1 and 3 open: book entries 0 (gold) and 2 (discount) at level 1, entry 1 locked
        RestartWith(save =>
        {
            save.line_level[1] = save.line_level[3] = 1;
            save.line_wheelCount[1] = save.line_wheelCount[3] = 1;
            save.hamsterIntroductionLevelList[0] = save.hamsterIntroductionLevelList[2] = 1;
        });
        UIHamster_IntroductionPanel book = ADS.Instance._uIHamster_IntroductionPanel;
        HamsterIntroductionItem[] items = book.GetComponentsInChildren<HamsterIntroductionItem>(true);
        Button upgrade = items[2].transform.Find("Button").GetComponent<Button>();
        Text cage = Line(0).transform.Find("ProductItem_1").GetComponent<ProductItem>().cost;
        // 5 diamonds are half the 10 that entry 2's next level costs, so the first click must
        // fail.
        GameController.AddDiamond(5);
        // onClick.Invoke runs the listeners directly, without the active and interactable checks a
        // real click gets.
        LeftButton("Hamster_Introduction").onClick.Invoke();

        Assert.True(items[1].transform.Find("LockInfo").gameObject.activeSelf);
        Assert.False(items[1].transform.Find("Button").gameObject.activeSelf);
        Assert.Equal("LV.1 折扣+5%", items[2].transform.Find("Line/ProfitText").GetComponent<Text>().text);
        Assert.Equal("10", upgrade.transform.Find("Upgrade/CostText").GetComponent<Text>().text);
        // The grey sprite marks an upgrade the diamonds don't cover; at 10 diamonds it turns back
        // to the origin sprite.
        Assert.Same(book.itemButtonGreySprite, upgrade.image.sprite);
        // 200 less entry 2's 5% discount at level 1.
        Assert.Equal("190", cage.text);

        Assert.False(upgrade.GetComponent<ButtonClickEffect>().particle.activeSelf);

        // 5 diamonds for a 10-diamond level: the tip, and nothing bought
        Click(upgrade);
        Assert.True(book.transform.Find("NoEnoughDiamondTip").gameObject.activeSelf);
        Assert.Equal(1, GameController.ReturnHamsterIntroductionLevel(2));
        book.transform.Find("NoEnoughDiamondTip/PanelInfo/CloseButton").GetComponent<Button>().onClick.Invoke();
        // The tip is expected hidden only once 0.3 s of frames have run after the close.
        Player.RunSeconds(0.3f);
        Assert.False(book.transform.Find("NoEnoughDiamondTip").gameObject.activeSelf);

        Transform redPoint = Canvas("Canvas_Main/LeftFunctionEntrance/Hamster_Introduction/RedPoint");
        Assert.False(redPoint.gameObject.activeSelf);
        GameController.AddDiamond(5);
        // The red point follows whether the next level is affordable: at 10 diamonds it is, and
        // after paying them it is not.
        Assert.True(redPoint.gameObject.activeSelf);
        Assert.Same(book.itemButtonOriginSprite, upgrade.image.sprite);
        Click(upgrade);
        Assert.False(redPoint.gameObject.activeSelf);
        Assert.Equal(0, GameController.GetDiamond());
        Assert.Equal(2, GameController.ReturnHamsterIntroductionLevel(2));
        Assert.Equal("LV.2 折扣+10%", items[2].transform.Find("Line/ProfitText").GetComponent<Text>().text);
        Assert.Equal("20", upgrade.transform.Find("Upgrade/CostText").GetComponent<Text>().text);
        Assert.Same(book.itemButtonGreySprite, upgrade.image.sprite);
        // Totals of the open entries: entry 0's 5% profit, 0% experience from the locked entry 1,
        // and entry 2's 10% discount shown as a cost cut.
        Assert.Equal("额外收益+5%  额外经验+0%\n升级消耗-10%", book.transform.Find("PanelInfo/Scroll View/ExtraAdditionText1").GetComponent<Text>().text);
        // the cage of 200 now costs 10% less
        Assert.Equal("180", cage.text);

        // the button shakes and shows its particle for particleTime
        ButtonClickEffect effect = upgrade.GetComponent<ButtonClickEffect>();
        // One frame after the click is enough for the particle and the shake to show.
        Player.Step();
        Assert.True(effect.particle.activeSelf);
        Assert.NotEqual(Vector3.one, upgrade.transform.localScale);
        Player.RunSeconds(1f);
        Assert.False(effect.particle.activeSelf);
        // Assert.Equal uses Vector3.Equals, which compares exactly, so the scale must be exactly
        // one again; the == operator would accept a near miss.
        Assert.Equal(Vector3.one, upgrade.transform.localScale);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void TheAdminUpgradeCostsDiamondsAndRaisesTheOfflineCap()
    {
        session.PlayGuide();
        // The admin upgrade has its own red point, checked after 20 diamonds, its first price, and
        // 1.1 s of game time.
        Transform redPoint = Canvas("Canvas_Main/LeftFunctionEntrance/Hamster_Introduction/RedPointAdmin");
        GameController.AddDiamond(20);
        Player.RunSeconds(1.1f);
        Assert.True(redPoint.gameObject.activeSelf);

        // only the admin's red point is on, so the book opens on the admin tab
        UIHamster_IntroductionPanel book = ADS.Instance._uIHamster_IntroductionPanel;
        LeftButton("Hamster_Introduction").onClick.Invoke();
        Transform admin = book.transform.Find("PanelInfo/AdminPanel");
        Assert.True(admin.gameObject.activeSelf);
        Assert.False(book.transform.Find("PanelInfo/Scroll View").gameObject.activeSelf);
        Text content = admin.Find("Content/Text (1)").GetComponent<Text>();
        Text cost = admin.Find("Button/Num").GetComponent<Text>();
        // At admin level 0 the offline time reads 30 minutes and the next level costs 20; after
        // buying, level 1 reads one hour and costs 50.
        Assert.Equal("离线时，仓鼠可继续工作 0时 30分", content.text);
        Assert.Equal("20", cost.text);

        admin.Find("Button").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(0, GameController.GetDiamond());
        Assert.Equal(1, GameController.GainUserData().AdminPlayerIndex);
        Assert.Equal("离线时，仓鼠可继续工作 1时 0分", content.text);
        Assert.Equal("50", cost.text);
        Player.RunSeconds(1.1f);
        Assert.False(redPoint.gameObject.activeSelf);
        // With 0 diamonds the 50-diamond level fails: the tip shows and the admin level stays 1.
        admin.Find("Button").GetComponent<Button>().onClick.Invoke();
        Assert.True(book.transform.Find("NoEnoughDiamondTip").gameObject.activeSelf);
        Assert.Equal(1, GameController.GainUserData().AdminPlayerIndex);

        // Click goes through Toggle.OnPointerClick, which flips isOn; in a group, a toggle turning
        // on switches the others off, and the tabs follow.
        Click(book.transform.Find("PanelInfo/ToggleInfo/IllustratedToggle"));
        Assert.False(admin.gameObject.activeSelf);
        Assert.True(book.transform.Find("PanelInfo/Scroll View").gameObject.activeSelf);

        // five hours away pay for the 2 hours of the config and the admin's 30 minutes: 150 minutes
        // at 1.65% of level 1's 100 is 247 (without the admin, 120 minutes pay 198)
        RestartWith(save => save.lastTime -= 5 * 3600);
        // lastTime counts seconds, so 5 × 3600 is five hours; 150 × 1.65 = 247.5 shows as $247 and
        // 120 × 1.65 = 198, so the fraction is dropped.
        Assert.Equal("$247", ADS.Instance.offline.txt_money.text);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void SoundAndVibrationSwitchOffAreSavedAndTheLegacyPanelsButtonsWork()
    {
        session.PlayGuide();
        // the storage button vibrates while vibration is on
        StorageUpgradeUIEvent storage = Object.FindObjectOfType<StorageUpgradeUIEvent>();
        // One vibrator call per storage click while vibration is on; after it is switched off the
        // count must not move.
        int vibrations = CallCount("vibrator");
        storage.OnPointerClick(Tap());
        Assert.Equal(vibrations + 1, CallCount("vibrator"));
        LeftButton("Setting").onClick.Invoke();
        UISettingPanel_New settings = ADS.Instance._uiSettingPanel_New;
        Button sound = settings.transform.Find("PanelInfo/ItemList/Sound").GetComponent<Button>();
        Button vibrator = settings.transform.Find("PanelInfo/ItemList/Vibrator").GetComponent<Button>();
        Text soundText = sound.transform.Find("Text").GetComponent<Text>();
        Text vibratorText = vibrator.transform.Find("Text").GetComponent<Text>();
        Assert.Equal("声音:开", soundText.text);
        Assert.Equal("震动:开", vibratorText.text);

        // Both switches are pressed through onClick, so their interactable state is not part of
        // the check.
        sound.onClick.Invoke();
        vibrator.onClick.Invoke();
        Assert.Equal("声音:关", soundText.text);
        Assert.Equal("震动:关", vibratorText.text);
        Assert.True(GameController.GetIsMute());
        Assert.Equal(0f, EazySoundManager.GlobalVolume);
        // The mute is also kept as a GlobalSound volume of 0 in PlayerPrefs, beside
        // GameController's mute flag.
        Assert.Equal(0f, PlayerPrefs.GetFloat("GlobalSound"));
        settings.transform.Find("PanelInfo/CloseButton").GetComponent<Button>().onClick.Invoke();
        Player.RunSeconds(0.3f);
        Assert.False(settings.gameObject.activeSelf);

        storage.OnPointerClick(Tap());
        // Still only one more than at the start: with vibration off this click adds no call.
        Assert.Equal(vibrations + 1, CallCount("vibrator"));

        // the next start is muted and shows it
        session.Restart();
        Assert.Equal(0f, EazySoundManager.GlobalVolume);
        LeftButton("Setting").onClick.Invoke();
        Assert.Equal("声音:关", ADS.Instance._uiSettingPanel_New.transform.Find("PanelInfo/ItemList/Sound/Text").GetComponent<Text>().text);
        Assert.Equal("震动:关", ADS.Instance._uiSettingPanel_New.transform.Find("PanelInfo/ItemList/Vibrator/Text").GetComponent<Text>().text);

        // the legacy panel: its sound switch, the store's rating page and the privacy text
        SettingPanel legacy = Canvas("SettingPanel").GetComponent<SettingPanel>();
        legacy.Show();
        // The legacy mute button switches the mute back off: volume 1 and the open-voice sprite.
        legacy.rect.Find("MuteButton").GetComponent<Button>().onClick.Invoke();
        Assert.False(GameController.GetIsMute());
        Assert.Equal(1f, EazySoundManager.GlobalVolume);
        Assert.Same(legacy.rect.Find("MuteButton").GetComponent<MuteButton>().OpenVoiceSp, legacy.rect.Find("MuteButton").GetComponent<Image>().sprite);
        legacy.rect.Find("PrivacyButton").GetComponent<Button>().onClick.Invoke();
        // The privacy panel is created as a clone under the same parent as the canvases.
        Assert.NotNull(Canvas("Privacy(Clone)"));
        legacy.rect.Find("EvaluateButton").GetComponent<Button>().onClick.Invoke();
        Assert.Contains("https://play.google.com/store/apps/details?id=com.example.idlegame", Player.OpenedUrls);
        Player.RunSeconds(0.3f);
        // By 0.3 s after the last button the legacy panel is hidden.
        Assert.False(legacy.gameObject.activeSelf);
        Assert.Null(Player.LastException);
    }

    [Fact]
    public void TheChosenLanguageShowsInEveryLabelAndAgainAtTheNextStart()
    {
        session.PlayGuide();
        Text label = ADS.Instance.lineUpgradePanel.btn_levelup.transform.Find("Text").GetComponent<Text>();
        Text lineButton = Line(0).GetComponentInChildren<ProductLineUIEvent>().selfText;
        Assert.Equal("升级", lineButton.text);
        SettingPanel legacy = Canvas("SettingPanel").GetComponent<SettingPanel>();
        legacy.Show();
        legacy.rect.Find("LanguageButton").GetComponent<Button>().onClick.Invoke();
        LanguageSelectionPanel panel = legacy.languagePanel;
        Assert.True(panel.gameObject.activeSelf);
        SelectionButton en = panel.rect.Find("en").GetComponent<SelectionButton>();
        // Before the switch the cs entry is selected; choosing en moves the selection, so only one
        // entry is selected at a time.
        Assert.True(panel.rect.Find("cs").GetComponent<SelectionButton>().selected);

        Click(en);
        Assert.True(en.selected);
        Assert.False(panel.rect.Find("cs").GetComponent<SelectionButton>().selected);
        Assert.Equal("en", DalmeRex.LocalizedText.CurrentLanguage);
        // The line's label changes at once, and the upgrade panel opened afterwards uses the new
        // language too.
        Assert.Equal("UPGRADE", lineButton.text);
        Line(0).GetComponentInChildren<ProductLineUIEvent>().OnPointerClick(Tap());
        Assert.Equal("UPGRADE", label.text);

        session.Restart();
        Assert.Equal("money 0 | Level 1 | diamonds 0", Host.Labels());
        // The labels come up in English straight after the restart, so the choice was saved.
        Assert.Equal("UPGRADE", Line(0).GetComponentInChildren<ProductLineUIEvent>().selfText.text);
        Line(0).GetComponentInChildren<ProductLineUIEvent>().OnPointerClick(Tap());
        Assert.Equal("UPGRADE", ADS.Instance.lineUpgradePanel.btn_levelup.transform.Find("Text").GetComponent<Text>().text);
        legacy = Canvas("SettingPanel").GetComponent<SettingPanel>();
        legacy.Show();
        // The panel is opened by calling OpenLanuagePanel directly this time; en is still the
        // selected entry.
        legacy.OpenLanuagePanel();
        Assert.True(legacy.languagePanel.rect.Find("en").GetComponent<SelectionButton>().selected);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void AdsStayUntilTheRemovalIsPaidForThenBannersAndInterstitialsStop()
    {
        session.PlayGuide();
        Player.RunSeconds(1.1f);
        Assert.True(AdSdk.Current.BannerShowing);
        SettingPanel legacy = Canvas("SettingPanel").GetComponent<SettingPanel>();
        legacy.Show();

        // the billing service answers unpaid and the restore finds nothing
        legacy.btn_noads.onClick.Invoke();
        legacy.btn_restory.onClick.Invoke();
        // The no-ads product is not marked paid, so the purchase fails as PaymentDeclined and the
        // restore calls back with true but finds nothing.
        Assert.False(GameController.GetNoADs());
        Assert.True(AdSdk.Current.BannerShowing);
        Assert.True(legacy.btn_noads.gameObject.activeSelf);
        // and the level-up to 9 shows its interstitial
        int interstitials = CallCount("cc {\"adType\":1");
        LevelUpTo(9);
        Assert.Equal(interstitials + 1, CallCount("cc {\"adType\":1"));

        // Once the no-ads product is marked paid, the next purchase reaches ProcessPurchase with a
        // receipt.
        BillingService.SetPaid("com.example.idlegame.noads");
        legacy.btn_noads.onClick.Invoke();
        Assert.True(GameController.GetNoADs());
        Assert.False(AdSdk.Current.BannerShowing);
        // Once paid, the no-ads button hides itself.
        Assert.False(legacy.btn_noads.gameObject.activeSelf);

        // the next start shows no banner, and the level-up to 12 no interstitial
        session.Restart();
        // 2 s covers the 1.1 s after which the banner showed in the first run.
        Player.RunSeconds(2f);
        Assert.False(AdSdk.Current.BannerShowing);
        interstitials = CallCount("cc {\"adType\":1");
        LevelUpTo(12);
        // Same count as before the level-up: no interstitial was asked for.
        Assert.Equal(interstitials, CallCount("cc {\"adType\":1"));
        Assert.Null(Player.LastException);
    }

    /// <summary>
    /// Sets the saved level two below the target UI level so that one level-up lands on it: for 9
    /// the level is set to 7, and the UI level, one above the saved level it then has, must read 9.
    /// </summary>
    static void LevelUpTo(int uiLevel)
    {
        GameController.GainUserData().level = uiLevel - 2;
        Object.FindObjectOfType<Experience>().btn_levelup.onClick.Invoke();
        ADS.Instance.levelupPanel.btn_Close.onClick.Invoke();
        Player.RunSeconds(0.5f);
        Assert.Equal(uiLevel, GameController.GetUiLevel());
    }

    [Fact]
    public void EachHintShowsForItsConditionAndCompletesOnItsEvent()
    {
        session.PlayGuide();
        // Level 2 and 1,000,000 money meet the conditions of the line-upgrade, unlock and storage
        // hints at once.
        GameController.GainUserData().level = 2;
        GameController.GainUserData().MONEY = new BigInteger(1000000);
        Player.RunSeconds(1.1f);
        ConditionGuide lineUp = Line(0).GetComponentInChildren<ProductLineUIEvent>().c_productup;
        ConditionGuide unlock = Line(1).GetComponentInChildren<ProductLineUIEvent>().c_productup;
        StorageUpgradeUIEvent storageButton = Object.FindObjectOfType<StorageUpgradeUIEvent>();
        ConditionGuide storage = storageButton.c_upgrade;
        Assert.True(lineUp.gameObject.activeSelf && unlock.gameObject.activeSelf && storage.gameObject.activeSelf);

        // five levels at once complete the line's hint
        Line(0).GetComponentInChildren<ProductLineUIEvent>().OnPointerClick(Tap());
        Press(ADS.Instance.lineUpgradePanel.btn_levelUpWithFive);
        Assert.Equal(6, GameController.GetProductLineLevel(0));
        Player.Step();
        // == null is used, not Assert.Null: UnityEngine.Object's == also counts a destroyed object
        // as null, and the completed hint is expected gone after the frame.
        Assert.True(lineUp == null);
        Assert.True(GameController.GetConditionProductLineUp());

        storageButton.OnPointerClick(Tap());
        Press(storageButton.st_upgrade.rect.Find("LevelupButton").GetComponent<Button>());
        Player.Step();
        Assert.True(storage == null);
        Assert.True(GameController.GetConditionStorageUp());

        Line(1).GetComponentInChildren<ProductLineUIEvent>().OnPointerClick(Tap());
        Singleton.GetInstance<PowerStationManager>().unlockLinePanel.btn.onClick.Invoke();
        Player.Step();
        Assert.True(unlock == null);
        Assert.True(GameController.GetConditionUnlockProductLine());

        // the first boost offer (90 s in) and its hint, completed by opening the offer
        RandomBuff buff = Object.FindObjectOfType<RandomBuff>();
        ConditionGuide buffHint = buff.c_randombuffShow;
        GameSession.RunUntil(() => buff.buff.activeSelf, 90f);
        Assert.True(buffHint.gameObject.activeSelf);
        buff.buff.GetComponent<Button>().onClick.Invoke();
        Player.Step();
        Assert.True(buffHint == null);
        Assert.True(GameController.GetConditionRandombuff());
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void AfterTheFourthHamsterThePromptAsksFewerStarsEndItAndFiveOpenTheStore()
    {
        session.PlayGuide();
        RestartWith(save =>
        {
            save.line_level[1] = save.line_level[2] = 1;
            save.line_wheelCount[1] = save.line_wheelCount[2] = 1;
            save.level = 6;
            save.MONEY = new BigInteger(100000);
        });
        Player.RunSeconds(1.1f);
        Line(3).GetComponentInChildren<ProductLineUIEvent>().OnPointerClick(Tap());
        UnlockProductLinePanel unlock = Singleton.GetInstance<PowerStationManager>().unlockLinePanel;
        unlock.btn.onClick.Invoke();
        Assert.Equal(1, GameController.GetProductLineLevel(3));
        // the new hamster's wheel turns once a second: 7.2 degrees in a frame of 0.02 s
        Transform wheel = unlock.newHamsterShowing.wheel.transform;
        Quaternion before = wheel.localRotation;
        Player.Step();
        Quaternion turn = Quaternion.Inverse(before) * wheel.localRotation;
        // The frame's turn is Inverse(before) * after; as a turn about z its angle is 2·atan2(z,
        // w) in radians, compared here in degrees to two decimal places.
        Assert.Equal(360f * Player.FrameTime, 2 * Math.Atan2(turn.z, turn.w) * 180 / Math.PI, 2);
        Click(unlock.newHamsterShowing);
        EvaluatePanel evaluate = GameController._instance.eva;
        // The prompt appears between 4.9 s and 5.1 s after the click on the new hamster's panel.
        Player.RunSeconds(4.9f);
        Assert.False(evaluate.gameObject.activeSelf);
        Player.RunSeconds(0.2f);
        Assert.True(evaluate.gameObject.activeSelf);
        Assert.Equal(1, GameController.GetEvaluateShowCount());

        // three stars ask for a suggestion and the prompt will not come again; the player changes
        // to five and is sent to the store
        Click(evaluate.stars[2]);
        Assert.Equal("感谢您的支持，请写下您的建议。", evaluate.context.text);
        Click(evaluate.stars[4]);
        evaluate.btn_eva.GetComponent<Button>().onClick.Invoke();
        // Equality with a one-element array means this is the only link opened in the test.
        Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.example.wheelgame" }, Player.OpenedUrls);
        Assert.True(GameController.GetUserEvalute());
        Player.RunSeconds(0.3f);
        Assert.False(evaluate.gameObject.activeSelf);
        // (the three stars added 99 to the count, past the 5 the prompt allows)
        Assert.Equal(100, GameController.GetEvaluateShowCount());
        // Initialize gives false now, so the prompt won't show again.
        Assert.False(evaluate.Initialize());
        Assert.Null(Player.LastException);
    }

    [Fact]
    public void MaxingTheLastLineBeforeItsFirstResetShowsThePassAllPanel()
    {
        session.PlayGuide();
        // Index of the last line, counting from 0.
        int last = Scenes.LineCount - 1;
        RestartWith(save =>
        {
            save.level = 40;
            // One below the maximum, so a single level-up maxes the line; 10^60 money, a 1 and 60
            // zeros, pays for it.
            save.line_level[last] = GameAlgorithm.GetProductLineLevelMax() - 1;
            save.line_wheelCount[last] = 1;
            save.MONEY = new BigInteger("1" + new string('0', 60));
        });
        Player.RunSeconds(1.1f);
        Line(last).GetComponentInChildren<ProductLineUIEvent>().OnPointerClick(Tap());
        Press(ADS.Instance.lineUpgradePanel.btn_levelup);
        Assert.Equal(GameAlgorithm.GetProductLineLevelMax(), GameController.GetProductLineLevel(last));
        PassAllLevelPanel passAll = Canvas("PassAllLevelPanel").GetComponent<PassAllLevelPanel>();
        Assert.True(passAll.gameObject.activeSelf);

        passAll.rect.Find("LinkButton").GetComponent<Button>().onClick.Invoke();
        Assert.Contains("https://downloads.example/game-files/other-game.apk", Player.OpenedUrls);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void TheCrossPromotionShowsAfterAMinuteForALineInViewAndWithThePanels()
    {
        // a minute in, the next line to open is in view and no window is open: shown for 8 s
        int shown = CallCount("showFloatView"), hidden = CallCount("hideFloatView");
        // No tutorial is played here, so the minute counts from the session's start: nothing by 59
        // s, shown by 60.5 s, hidden between 67.5 s and 69 s.
        Player.RunSeconds(59f);
        Assert.Equal(shown, CallCount("showFloatView"));
        Player.RunSeconds(1.5f);
        Assert.Equal(shown + 1, CallCount("showFloatView"));
        Player.RunSeconds(7f);
        Assert.Equal(hidden, CallCount("hideFloatView"));
        Player.RunSeconds(1.5f);
        Assert.Equal(hidden + 1, CallCount("hideFloatView"));

        // a panel shows it at times (four in ten) and hides it when closed
        Button close = ADS.Instance._uiSettingPanel_New.transform.Find("PanelInfo/CloseButton").GetComponent<Button>();
        // Opening settings shows the view only at times, so it is opened up to 20 times and closed
        // each time nothing showed; at four in ten per opening, all 20 fail with a chance of
        // 0.6^20, about 0.00004.
        for (int i = 0; i < 20 && CallCount("showFloatView") == shown + 1; i++)
        {
            LeftButton("Setting").onClick.Invoke();
            Player.RunSeconds(0.1f);
            if (CallCount("showFloatView") == shown + 1)
            {
                close.onClick.Invoke();
                Player.RunSeconds(0.5f);
            }
        }
        // The loop ended with the panel open and the view showing; closing the panel must hide it.
        Assert.Equal(shown + 2, CallCount("showFloatView"));
        close.onClick.Invoke();
        Player.RunSeconds(0.5f);
        Assert.Equal(hidden + 2, CallCount("hideFloatView"));
        Assert.Equal(0, Player.ErrorCount);
    }
}
