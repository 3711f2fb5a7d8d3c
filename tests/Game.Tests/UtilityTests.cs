/*
 * Checks the utility classes one at a time, each test on a bare game session that is disposed
 * after it. Every test builds the GameObjects it needs, runs frames through Player.Step, then
 * asserts on the result. Several utilities keep static state: the sound table,
 * SelectionButton.group, LocalizedText.CurrentLanguage and Time.timeScale. Tests that depend on
 * one of these set it first, so a value left by an earlier test does not change the outcome. The
 * cheat test also starts a full game session inside its own using block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using CommonWorkFlow.SoundManager;
using DalmeRex;
using Hellmade.Sound;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The utilities the code offers its callers: the HTTP listener, DES text encryption, the
// PlayerPrefs save, the sound manager, the cheats, FPS, the screen fit and the Text-to-LocalizedText
// swap.
public class UtilityTests : IDisposable
{
    readonly GameSession session = GameSession.Bare();

    public void Dispose()
    {
        session.Dispose();
    }

    /// <summary>
    /// Binding to port 0 lets the OS pick an unused loopback port; the probe reads it and releases
    /// it so the listener can bind it next.
    /// </summary>
    static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    [Fact]
    public void HttpListenerHandsTheGetQueryToTheCallbackAndAnswersOkUntilStopped()
    {
        int port = FreePort();
        Dictionary<string, string> received = null;
        HttpListenUtility.StartListen(port, d => received = d);
        using (HttpClient client = new HttpClient())
        {
            string url = "http://127.0.0.1:" + port + "/report?user=7&name=hamster&broken";
            Assert.Equal("OK", client.GetStringAsync(url).Result);
            // The query has three parts, but "broken" has no "=" value, so only the two key=value
            // pairs reach the callback's dictionary.
            Assert.Equal(2, received.Count);
            Assert.Equal("7", received["user"]);
            Assert.Equal("hamster", received["name"]);

            HttpListenUtility.StopListen();
            // Once stopped, nothing answers on the port, so the same request must fail.
            Assert.ThrowsAny<Exception>(() => client.GetStringAsync(url).Result);
        }
    }

    [Fact]
    public void EncryptThenDecryptWithTheSameKeyGivesTheTextBack()
    {
        // The text mixes ASCII with Chinese characters, so the round trip has to keep non-ASCII
        // text intact, not just Latin letters.
        string text = "MONEY=1000000 仓鼠";
        string secret = Encryption.Encrypt("k3y!", text);
        Assert.NotEqual(text, secret);
        Assert.Equal(text, Encryption.Decrypt("k3y!", secret));
    }

    // MSoundManager's clips by id, emptied as at a fresh start of the app (Awake fills them once).
    static IDictionary SoundData(bool clear)
    {
        // The field is private and static, so it is reached by reflection. Clearing it, and
        // putting an empty entry in musicSound, stops clips or music left by an earlier test from
        // counting here.
        FieldInfo field = typeof(MSoundManager).GetField("soundDemoAudioDatas", BindingFlags.Static | BindingFlags.NonPublic);
        IDictionary datas = (IDictionary)field.GetValue(null);
        if (clear)
        {
            datas.Clear();
            typeof(MSoundManager).GetField("musicSound", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new SoundDemoAudioData());
        }
        return datas;
    }

    static Audio AudioOf(string id)
    {
        // The entry's Audio must be the same object EazySoundManager holds under its ID, and its
        // clip name must equal the id, so clips are looked up by name.
        Audio audio = ((SoundDemoAudioData)SoundData(false)[id]).audio;
        Assert.Same(audio, EazySoundManager.GetAudio(audio.AudioID));
        Assert.Equal(id, audio.Clip.name);
        return audio;
    }

    [Fact]
    public void SoundManagerPlaysClipsOfTheMusicFolderByIdAndKeepsTheVolumesInPlayerPrefs()
    {
        SoundData(true);
        new GameObject("SoundManager").AddComponent<MSoundManager>();

        MSoundManager.PlayMusic("hpp");
        // This second call plays with loop off. The asserts below show hpp keeps pitch 1 while
        // pk_bgm gets 1.2, so ChangeMusicPitch only changes the music playing at that moment.
        MSoundManager.PlayMusic("pk_bgm", 1, false);
        MSoundManager.ChangeMusicPitch(1.2f);
        MSoundManager.PlaySound("getGold");
        Assert.True(AudioOf("hpp").Loop);
        Assert.Equal(1f, AudioOf("hpp").Pitch);
        Assert.False(AudioOf("pk_bgm").Loop);
        Assert.Equal(1.2f, AudioOf("pk_bgm").Pitch);
        Assert.Equal(Audio.AudioType.Sound, AudioOf("getGold").Type);

        MSoundManager.StopAllSound();
        Assert.False(MSoundManager.isAllVolumeOn());
        // All three global volumes are non-negative, so a sum of 0 means StopAllSound set every
        // one of them to zero.
        Assert.Equal(0f, EazySoundManager.GlobalVolume + EazySoundManager.GlobalMusicVolume + EazySoundManager.GlobalSoundsVolume);
        MSoundManager.OpenAllSound();
        MSoundManager.SwitchBGM(0.5f);
        Assert.Equal(0.5f, EazySoundManager.GlobalMusicVolume);

        // Resetting Player and pointing it back at the same save folder acts like a new process
        // start. The volumes set before (sound 1, music 0.5) must be read back from PlayerPrefs.
        Player.Reset();
        Player.DataPath = session.SaveFolder;
        Assert.True(MSoundManager.isAllVolumeOn());
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("GlobalBGM"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("GlobalSound"));
    }

    [Fact]
    public void FpsShowsFramesPerRealSecondWhateverTheTimeScale()
    {
        // With time running at half speed, the shown rate still starts with 50.00, so FPS counts
        // frames against unscaled time.
        Time.timeScale = 0.5f;
        FPS fps = new GameObject("FPS").AddComponent<FPS>();
        fps.txt_fps = fps.gameObject.AddComponent<Text>();
        Player.Step(110);
        Assert.StartsWith("50.00", fps.txt_fps.text);
    }

    [Fact]
    public void ResolutionAdaptationWidensTheCameraForATallerScreen()
    {
        Screen.SetResolution(1080, 2340, true);
        GameObject go = new GameObject("ResolutionAdaptation");
        // The object stays inactive until the references are assigned, because otherwise Awake
        // would run with cam and the RectTransforms still unset.
        go.SetActive(false);
        ResolutionAdaptation fit = go.AddComponent<ResolutionAdaptation>();
        fit.cam = new GameObject("Main Camera").AddComponent<Camera>();
        fit.Canvas_ui = (RectTransform)new GameObject("Canvas_UI").transform;
        fit.content_CaculateBuffTime = (RectTransform)new GameObject("Content").transform;
        fit.leftFunctionEntrance = (RectTransform)new GameObject("LeftFunctionEntrance").transform;
        go.SetActive(true);
        Player.Step();

        // 2340/1080 against 1920/1080: the short side 960 grows by the ratio 1.21875
        Assert.Equal(1170f, fit.cam.orthographicSize, 3);
        Assert.Equal(210f, Config.cameraSizeOffset, 3);
        // 2340/1080 divided by 1920/1080 is 2340/1920 = 1.21875, and 960 × 1.21875 = 1170. The
        // offset is 1170 − 960 = 210, and the camera moves down by that amount.
        Assert.Equal(1.21875f, fit.GetIncrementScale(), 5);
        Assert.Equal(-210f, fit.cam.transform.position.y, 3);
        Assert.Equal(-160f, fit.content_CaculateBuffTime.anchoredPosition.y, 3);
        Assert.Equal(-720f, fit.leftFunctionEntrance.anchoredPosition.y, 3);
    }

    [Fact]
    public void AutoReplaceLocalizedSwapsATextForALocalizedTextThatKeepsItsText()
    {
        // Under "cs", the table maps "UPGRADE" to "升级", as the asserts below expect.
        if (LocalizedText.CurrentLanguage != "cs")
        {
            LocalizedText.CurrentLanguage = "cs";
        }
        GameObject go = new GameObject("Label");
        Text label = go.AddComponent<Text>();
        label.text = "UPGRADE";
        label.fontSize = 40;
        go.AddComponent<AutoReplaceLocalized>().AutoReplace();
        Player.Step();

        LocalizedText localized = go.GetComponent<LocalizedText>();
        Assert.Equal(40, localized.fontSize);
        Assert.Equal("升级", localized.text);
        // Turning the object off and on runs its enable step again; the translated text must
        // survive that rather than change back.
        go.SetActive(false);
        go.SetActive(true);
        Assert.Equal("升级", localized.text);
        // After the swap, exactly one component is a Text or an AutoReplaceLocalized.
        Assert.Single(go.GetComponents<Component>(), c => c is AutoReplaceLocalized || c is Text);
    }

    // a row of selection buttons under one parent; the first starts selected
    static SelectionButton[] SelectionRow(string name)
    {
        Transform row = new GameObject(name).transform;
        SelectionButton[] buttons = new SelectionButton[2];
        for (int i = 0; i < buttons.Length; i++)
        {
            // Each button gets an Image for btn, and its Text sits on a separate unparented
            // object.
            GameObject go = new GameObject(name + i, typeof(Image), typeof(SelectionButton));
            go.transform.SetParent(row);
            buttons[i] = go.GetComponent<SelectionButton>();
            buttons[i].btn = go.GetComponent<Image>();
            buttons[i].txt = new GameObject("Text", typeof(Text)).GetComponent<Text>();
            buttons[i].selected = i == 0;
        }
        return buttons;
    }

    [Fact]
    public void AClickOnASelectionButtonSelectsItWithinItsOwnRowOnly()
    {
        // Clearing the static group stops buttons from an earlier test from joining this
        // selection.
        SelectionButton.group = null;
        SelectionButton[] first = SelectionRow("First");
        SelectionButton[] second = SelectionRow("Second");
        Player.Step();

        // Clicking the second row's button deselects its neighbour, while the first row's selected
        // button stays selected: grouping follows the parent.
        second[1].OnPointerClick(GameSession.Tap());
        Assert.True(second[1].selected);
        Assert.False(second[0].selected);
        Assert.True(first[0].selected);
    }

    [Fact]
    public void CheatAddsItsMoneyAndTheTestModeCheatsStayOff()
    {
        using (GameSession.Start())
        {
            BigInteger money = GameController.GetMoney();
            int level = GameController.GetLevel();
            int diamonds = GameController.GainUserData_DiamondCount();
            MuteButton mute = new GameObject("MuteButton").AddComponent<MuteButton>();
            mute.voiceImg = mute.gameObject.AddComponent<Image>();
            new GameObject("Cheat").AddComponent<Cheat>();
            Object.FindObjectOfType<Canvas_Main_Ctrl>().transform.Find("LeftFunctionEntrance/Setting").GetComponent<Button>().onClick.Invoke();
            ADS.Instance._uiSettingPanel_New.transform.Find("PanelInfo/CloseButton").GetComponent<Button>().onClick.Invoke();
            Player.Step();

            Assert.Null(Player.LastException);
            // Opening and closing the settings panel with Cheat present adds 10^24 to the money.
            // Level and diamonds stay the same, so the test-mode cheats stay off.
            Assert.Equal(money + new BigInteger("1000000000000000000000000"), GameController.GetMoney());
            Assert.Equal(level, GameController.GetLevel());
            Assert.Equal(diamonds, GameController.GainUserData_DiamondCount());
        }
    }
}
