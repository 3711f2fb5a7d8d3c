using System;
using System.Collections.Generic;
using System.Linq;
using CommonWorkFlow;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameSession;
using Object = UnityEngine.Object;

// The PK race (issue 14): the lobby, the race on the tap bar, the result's diamonds, the daily
// reset and the speed lines' pool, played from the canvas's PK button.
public class PkTests : IDisposable
{
    readonly GameSession session = GameSession.Start();

    public void Dispose()
    {
        session.Dispose();
    }

    // A player past the tutorial with two lines open (the PK button's unlock) starts again; pk sets
    // the PK save, written by the game's own save.
    void StartWithPk(Action pk = null)
    {
        session.RestartPastTheTutorial(save =>
        {
            save.line_level[0] = save.line_level[1] = 1;
            if (pk == null) return;
            pk();
            GameAlgorithm.SaveNewUserData();
        });
        Player.RunSeconds(1.5f);
    }

    static UIPKGamePanel Lobby
    {
        get { return Object.FindObjectOfType<UIPKGamePanel>(); }
    }

    static Button Button(Component root, string path)
    {
        return root.transform.Find(path).GetComponent<Button>();
    }

    // a player can only press a button that is not greyed
    static void Click(Button button)
    {
        Assert.True(button.interactable, button.name + " is greyed");
        button.onClick.Invoke();
    }

    static void OpenLobby()
    {
        Click(Button(Object.FindObjectOfType<Canvas_Main_Ctrl>(), "LeftFunctionEntrance/PKGameEntranceButton"));
        Player.RunSeconds(1f);
    }

    // Begin, then the race until the result shows: when tap is set, the player taps whenever the
    // float is left of the green zone's middle (x 300 on the 600-wide bar); each runs every frame.
    static GameOverRewardPanel Race(bool tap, Action each = null)
    {
        Click(Button(Lobby, "PanelInfo/BeginGameButton"));
        FloatEnergyMove bar = Object.FindObjectOfType<PKGamePanel>().GetComponentInChildren<FloatEnergyMove>(true);
        GameOverRewardPanel result = Lobby.GetComponentInChildren<GameOverRewardPanel>(true);
        for (float t = 0f; !result.gameObject.activeSelf; t += Player.FrameTime)
        {
            Assert.True(t < 60f, "the race did not end");
            if (tap && bar.gameObject.activeInHierarchy && ((RectTransform)bar.transform).anchoredPosition.x < 300f)
            {
                Player.MouseDown(Vector2.zero);
                Player.MouseUp(Vector2.zero);
            }
            else
            {
                Player.Step();
            }
            if (each != null) each();
        }
        return result;
    }

    // the player's place: the result row with the player's background
    static int Rank(GameOverRewardPanel result)
    {
        PK_HamasterOverItem[] rows = result.transform.Find("HamsterContent").GetComponentsInChildren<PK_HamasterOverItem>();
        Assert.Equal(4, rows.Length);
        return Array.FindIndex(rows, r => r.transform.Find("PlayerBg").gameObject.activeSelf);
    }

    [Fact]
    public void ARaceRunsFromTheLobbyToTheRewardAndBackToNewRivals()
    {
        StartWithPk();
        Canvas_Main_Ctrl canvas = Object.FindObjectOfType<Canvas_Main_Ctrl>();
        // the PK button has slid in (x 1299 to 999) since two lines are open
        Assert.Equal(999f, ((RectTransform)canvas.transform.Find("LeftFunctionEntrance/PKGameEntranceButton")).anchoredPosition.x);
        OpenLobby();

        UIPKGamePanel lobby = Lobby;
        Assert.Equal(Vector3.zero, lobby.transform.position);
        Transform register = lobby.transform.Find("RegisterNamePanel");
        Assert.True(register.gameObject.activeSelf);
        Assert.Equal("创建PK角色", Label(register, "RegisterInfo/TitleText"));
        Assert.Equal("XXX", Label(lobby, "PanelInfo/HamsterContent/PK_PlayerItem/NameText"));
        Assert.Equal("个人记录：--:--:--", Label(lobby, "PanelInfo/HamsterContent/PK_PlayerItem/PersonalRecordText"));
        Assert.Equal("夺冠次数：0", Label(lobby, "PanelInfo/HamsterContent/PK_PlayerItem/ChampionText"));
        Assert.Equal("今日剩余PK次数：2/2", Label(lobby, "PanelInfo/DailyPKTimes"));
        // three rivals drawn from the table, shown on the cards
        List<PKHamsterData> rivals = new List<PKHamsterData>(GameAlgorithm.pkRobotHamsterData);
        Assert.Equal(3, rivals.Count);
        Assert.Equal(rivals.Select(r => r.hamsterName), lobby.GetComponentsInChildren<PK_RobotItem>().Select(c => Label(c, "NameText")));
        // both attempts left: no extra one
        Assert.False(Button(lobby, "PanelInfo/IncreasePKTimesButton").interactable);

        // an empty name is refused, a name is taken
        InputField input = register.Find("RegisterInfo/InputField").GetComponent<InputField>();
        input.text = "";
        Click(Button(register, "RegisterInfo/SureButton"));
        Assert.True(register.gameObject.activeSelf);
        input.text = "Hammy";
        Click(Button(register, "RegisterInfo/SureButton"));
        Assert.False(register.gameObject.activeSelf);
        Assert.Equal("Hammy", Label(lobby, "PanelInfo/HamsterContent/PK_PlayerItem/NameText"));

        PKGamePanel race = Object.FindObjectOfType<PKGamePanel>();
        PK_HamsterMove player = race.GetComponentsInChildren<PK_HamsterMove>()[GameAlgorithm.robotCount];
        Transform floor = race.transform.Find("Floor0"), audience = race.transform.Find("Audience0");
        Vector3 floorStart = floor.localPosition, audienceStart = audience.localPosition;
        // the speed lines taken from the pool at top speed
        HashSet<PK_MaxSpeedLineMove> used = new HashSet<PK_MaxSpeedLineMove>(), moving = new HashSet<PK_MaxSpeedLineMove>();
        int shown = 0;
        GameOverRewardPanel result = Race(true, () =>
        {
            foreach (PK_MaxSpeedLineMove line in Object.FindObjectsOfType<PK_MaxSpeedLineMove>())
            {
                if (!line.isMove) moving.Remove(line);
                else if (moving.Add(line)) { shown++; used.Add(line); }
            }
        });
        Assert.Equal(0, Player.ErrorCount);

        // the attempt is used; the player ran the whole track, the floor and audience scrolled
        Assert.Equal(1, GameAlgorithm.pkUserHamsterData.dailyRemainPKTimes);
        Assert.True(player.playerDisplacement >= Config.pkTotalDistance);
        Assert.NotEqual(floorStart, floor.localPosition);
        Assert.NotEqual(audienceStart, audience.localPosition);
        // the place is the number of rivals faster than the player's time; it pays its diamonds
        int rank = Rank(result);
        float time = GameAlgorithm.pkUserHamsterData.personalRecordTime;
        Assert.Equal(GameAlgorithm.pkRobotHamsterData.Count(r => r.personalRecordTime < time), rank);
        Assert.Equal(rank == 0 ? 1 : 0, GameAlgorithm.pkUserHamsterData.championTimes);
        int reward = GameAlgorithm.PkGameRewardInfoList[rank].pkDiamondNum;
        Assert.Equal(reward.ToString(), Label(result, "diamondNum"));
        string record = GameController._instance.ReturnPKPersonalRecordStr(time);
        Assert.Equal("成绩：" + record, Label(result.transform.Find("HamsterContent").GetChild(rank), "PersonalRecordText"));

        int diamonds = GameController.GainUserData_DiamondCount();
        Click(Button(result, "CloseButton"));
        Player.RunSeconds(1f);
        Assert.Equal(diamonds + reward, GameController.GainUserData_DiamondCount());
        // back in the lobby with new rivals, the record and the cooldown before the next race
        Assert.False(result.gameObject.activeSelf);
        Assert.Equal(new Vector3(5000f, 5000f, 0f), race.transform.localPosition);
        Assert.Equal(Vector3.zero, lobby.transform.position);
        Assert.Equal(3, GameAlgorithm.pkRobotHamsterData.Count);
        Assert.NotEqual(rivals.Select(r => r.hamsterName + r.personalRecordTime), GameAlgorithm.pkRobotHamsterData.Select(r => r.hamsterName + r.personalRecordTime));
        Assert.Equal("个人记录：" + record, Label(lobby, "PanelInfo/HamsterContent/PK_PlayerItem/PersonalRecordText"));
        Assert.Equal("夺冠次数：" + (rank == 0 ? 1 : 0), Label(lobby, "PanelInfo/HamsterContent/PK_PlayerItem/ChampionText"));
        Assert.Equal("今日剩余PK次数：1/2", Label(lobby, "PanelInfo/DailyPKTimes"));
        int left = GameAlgorithm.pkUserHamsterData.intervalTime;
        Assert.InRange(left, Config.pkTotalIntervalTime - 3, Config.pkTotalIntervalTime - 1);
        Assert.False(Button(lobby, "PanelInfo/BeginGameButton").interactable);
        Player.RunSeconds(10f);
        Assert.Equal(left - 10, GameAlgorithm.pkUserHamsterData.intervalTime);
        Assert.Matches(@"^0:4:\d+$", Label(lobby, "PanelInfo/BeginGameButton/Text"));

        // every speed line is back in the pool, which gave out fewer lines than it showed
        PoolManager pool = PoolManager._instance;
        Assert.Equal(0, race.transform.Find("LineParent").childCount);
        Assert.Equal(pool.transform.childCount, pool.MDipachDir["PK_Line"]._tempOverallEntitys.Count);
        Assert.InRange(used.Count, 1, shown - 1);

        Click(Button(lobby, "PanelInfo/CloseButton"));
        Player.RunSeconds(0.5f);
        Assert.Equal(new Vector3(5000f, 5000f, 0f), lobby.transform.position);
        Assert.Equal(0, Config.windowsCount);
        Assert.Equal(0, Player.ErrorCount);
    }

    static PKRobotHamsterJsonData Row(int id, int level, int weight, int speed)
    {
        PKRobotHamsterJsonData row = new PKRobotHamsterJsonData();
        row.pk_ai_id = id;
        row.pk_ai_level = level;
        row.pk_ai_weight = weight;
        row.pk_ai_time_floor = row.pk_ai_time_ceil = 20f;
        row.pk_ai_speed_floor = row.pk_ai_speed_ceil = speed;
        return row;
    }

    [Fact]
    public void RivalsAreDrawnByWeightAndTheRefreshedOnesRunBesideAnEquallyFastPlayer()
    {
        StartWithPk(() => GameAlgorithm.pkUserHamsterData.hamsterName = "Hammy");
        // a robot table: a row of weight 0, a slow row and a fast top row
        GameAlgorithm.pkRobotHamsterJsonData = new List<PKRobotHamsterJsonData> { Row(7, 1, 0, 300), Row(8, 2, 1, 200), Row(9, 5, 1, 450) };
        OpenLobby();
        Assert.Equal(3, GameAlgorithm.pkRobotHamsterData.Count);
        Assert.DoesNotContain(GameAlgorithm.pkRobotHamsterData, r => r.hamsterID == 7);
        // each refresh (video) draws three rivals below the top level: never the row of weight 0
        for (int i = 1; i <= 3; i++)
        {
            Click(Button(Lobby, "PanelInfo/ReplaceRobotButton"));
            Assert.All(GameAlgorithm.pkRobotHamsterData, r => Assert.Equal(8, r.hamsterID));
            Assert.Equal(i, GameAlgorithm.pkUserHamsterData.dailyChangeRobotTimes);
        }
        Assert.Equal(GameAlgorithm.pkRobotHamsterData.Select(r => r.hamsterName), Lobby.GetComponentsInChildren<PK_RobotItem>().Select(c => Label(c, "NameText")));

        // without taps the player runs at the bar's MinSpeed, 200, as fast as the refreshed rivals:
        // once the floor scrolls at that speed they keep their place beside the player
        PK_HamsterMove[] runners = Object.FindObjectOfType<PKGamePanel>().GetComponentsInChildren<PK_HamsterMove>();
        PK_HamsterMove player = runners[GameAlgorithm.robotCount];
        int beside = 0;
        GameOverRewardPanel result = Race(false, () =>
        {
            if (!player.isStart || player.transform.localPosition.x < 0f) return;
            for (int i = 0; i < GameAlgorithm.robotCount; i++)
            {
                if (!runners[i].isStart) continue;
                Assert.Equal(200f, runners[i].robotSpeed);
                Assert.InRange(runners[i].transform.localPosition.x - player.transform.localPosition.x, -10f, 10f);
                beside++;
            }
        });
        Assert.True(beside > 1000);

        // the doubled reward (video) pays twice the place's diamonds
        int reward = GameAlgorithm.PkGameRewardInfoList[Rank(result)].pkDiamondNum;
        int diamonds = GameController.GainUserData_DiamondCount();
        Click(Button(result, "DoubleRewadButton"));
        Player.RunSeconds(1f);
        Assert.Equal(diamonds + 2 * reward, GameController.GainUserData_DiamondCount());
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void TheExtraAttemptNeedsAnAllowanceAndANewDayRestoresTheAttempts()
    {
        // today's two attempts used, one extra allowed, half a minute of the interval to go
        StartWithPk(() =>
        {
            GameAlgorithm.pkUserHamsterData.hamsterName = "Hammy";
            GameAlgorithm.pkUserHamsterData.dailyRemainPKTimes = 0;
            GameAlgorithm.pkUserHamsterData.dailyHadPKTimes = 2;
            GameAlgorithm.pkUserHamsterData.dailyChangeRobotTimes = 2;
            GameAlgorithm.pkUserHamsterData.dailyCanAddPKRemainTimes = 1;
            GameAlgorithm.pkUserHamsterData.intervalTime = 30;
        });
        OpenLobby();
        UIPKGamePanel lobby = Lobby;
        Button begin = Button(lobby, "PanelInfo/BeginGameButton");
        Button extra = Button(lobby, "PanelInfo/IncreasePKTimesButton");
        Assert.Equal("今日剩余PK次数：0/2", Label(lobby, "PanelInfo/DailyPKTimes"));
        Assert.False(begin.interactable);

        // the extra attempt (video) adds one and uses the allowance, which then greys the button
        Click(extra);
        Assert.Equal(1, GameAlgorithm.pkUserHamsterData.dailyRemainPKTimes);
        Assert.Equal(0, GameAlgorithm.pkUserHamsterData.dailyCanAddPKRemainTimes);
        Assert.Equal("今日剩余PK次数：1/2", Label(lobby, "PanelInfo/DailyPKTimes"));
        Player.RunSeconds(1.1f);
        Assert.False(extra.interactable);
        // Begin waits for the end of the interval
        Assert.False(begin.interactable);
        GameSession.RunUntil(() => GameAlgorithm.pkUserHamsterData.intervalTime == 0, 30f);
        Player.RunSeconds(1.1f);
        Assert.True(begin.interactable);
        Assert.Equal("开始比赛", Label(begin, "Text"));

        // the next start on another day restores the attempts and draws new rivals
        List<PKHamsterData> rivals = new List<PKHamsterData>(GameAlgorithm.pkRobotHamsterData);
        session.Restart(() =>
        {
            UserData save = GameController.GainUserData();
            save.PkGameTimeStr = "2000年01月01日";
            FileUtility.Save(save, "userData");
        });
        Player.RunSeconds(1f);
        PKHamsterData pk = GameAlgorithm.pkUserHamsterData;
        Assert.Equal(new[] { 2, 0, 0, 3 }, new[] { pk.dailyRemainPKTimes, pk.dailyHadPKTimes, pk.dailyChangeRobotTimes, pk.dailyCanAddPKRemainTimes });
        Assert.Equal(DateTime.Now.ToString("yyyy年MM月dd日"), GameController.GainUserData().PkGameTimeStr);
        Assert.Equal(3, GameAlgorithm.pkRobotHamsterData.Count);
        Assert.NotEqual(rivals.Select(r => r.hamsterName + r.personalRecordTime), GameAlgorithm.pkRobotHamsterData.Select(r => r.hamsterName + r.personalRecordTime));
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void OnANarrowerScreenARivalFinishingInViewGlidesOnAndTheAudienceStaysInViewNextRace()
    {
        StartWithPk(() => GameAlgorithm.pkUserHamsterData.hamsterName = "Hammy");
        // a screen 1000 wide; a 3000 track, on which the audience (at half the floor's speed)
        // wraps once, and 5 s between races; rivals a little faster than the untapped player
        // finish ahead of the player, in view
        Screen.SetResolution(1000, 1920, true);
        Config.pkTotalDistance = 3000f;
        Config.pkTotalIntervalTime = 5;
        GameAlgorithm.pkRobotHamsterJsonData = new List<PKRobotHamsterJsonData> { Row(8, 1, 1, 230) };
        OpenLobby();
        Click(Button(Lobby, "PanelInfo/ReplaceRobotButton"));
        PKGamePanel race = Object.FindObjectOfType<PKGamePanel>();
        PK_HamsterMove[] runners = race.GetComponentsInChildren<PK_HamsterMove>();
        Transform a0 = race.transform.Find("Audience0"), a1 = race.transform.Find("Audience1");
        Action audienceInView = () =>
        {
            float left = Math.Min(a0.localPosition.x, a1.localPosition.x);
            Assert.InRange(Math.Max(a0.localPosition.x, a1.localPosition.x) - left, 1079.5f, 1080.5f);
            Assert.InRange(left, -1080f, 0f);
        };
        GameOverRewardPanel result = Race(false, audienceInView);
        for (int i = 0; i < GameAlgorithm.robotCount; i++)
        {
            Assert.Same(race.transform.Find("HamaterRoot"), runners[i].transform.parent);
        }

        // the next race, once the interval is over
        Click(Button(result, "CloseButton"));
        Player.RunSeconds(7f);
        Race(false, audienceInView);
        Assert.Equal(0, Player.ErrorCount);
    }
}
