using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Threading;
using TimeServer;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// A play session started the way the host starts one: a save folder, the web time server, the
/// host's two scenes registered and the first loaded, frames run until "Main" is up. Between
/// sessions it resets what a new process would start fresh: the player (Player.Reset) and the
/// static state of the game's own classes (the Singleton registry, the event buses, the tables).
/// </summary>
public sealed class GameSession : IDisposable
{
    public readonly string SaveFolder;
    WebTimeServer server;

    GameSession(string saveFolder, Func<DateTime> utcNow, bool bare = false)
    {
        SaveFolder = saveFolder;
        if (bare)
        {
            Player.Reset();
            Player.DataPath = saveFolder;
            return;
        }
        server = utcNow == null ? Host.StartTimeServer() : WebTimeServer.Start(Host.WebTimePort(), utcNow);
        Boot();
    }

    /// <summary>A new player: a fresh save folder; utcNow, when given, is the clock of the session's own web time server.</summary>
    public static GameSession Start(Func<DateTime> utcNow = null)
    {
        return new GameSession(Path.Combine(Path.GetTempPath(), "session-" + Guid.NewGuid().ToString("N")), utcNow);
    }

    /// <summary>A new player's save folder and nothing started, for a test that makes its own objects.</summary>
    public static GameSession Bare()
    {
        return new GameSession(Path.Combine(Path.GetTempPath(), "session-" + Guid.NewGuid().ToString("N")), null, true);
    }

    /// <summary>The web time server the session started, if it started one (a test may stop it early).</summary>
    public WebTimeServer TimeServer
    {
        get { return server; }
    }

    /// <summary>Quits (which saves), runs whileAway (for example an edit of the save), and starts again on the same save.</summary>
    public void Restart(Action whileAway = null)
    {
        Player.Quit();
        if (whileAway != null) whileAway();
        Boot();
    }

    /// <summary>Starts again as a player past the tutorial, whose save holds what edit writes.</summary>
    public void RestartPastTheTutorial(Action<UserData> edit)
    {
        Restart(() =>
        {
            UserData save = GameController.GainUserData();
            save.guide = (int)GuideType.FlowGuideComplete;
            save.guideStep = 4;
            edit(save);
            FileUtility.Save(save, "userData");
        });
    }

    /// <summary>
    /// The tutorial the way the player plays it: a tap on the finger once the first hamster is at
    /// its wheel, then, once the delivery hint shows, a swipe to the right on the top conveyor.
    /// </summary>
    public void PlayGuide()
    {
        Guide guide = Singleton.GetInstance<Guide>();
        RunUntil(() => guide.finger.activeInHierarchy, 30f);
        guide.finger.GetComponent<FingerAnimation>().OnPointerClick(Tap());
        RunUntil(() => Guide.Step == 2 && guide.finger.activeInHierarchy, 60f);
        Swipe(Object.FindObjectOfType<GestureDelivery>(), new Vector2(300f, 1500f), new Vector2(600f, 1500f));
    }

    /// <summary>Runs frames until done, for at most the given seconds of game time.</summary>
    public static void RunUntil(Func<bool> done, float seconds)
    {
        for (float t = 0f; !done() && t < seconds; t += Player.FrameTime)
        {
            Player.Step();
        }
        if (!done()) throw new TimeoutException("not reached in " + seconds + " s of game time");
    }

    // ---- what the player does and reads (the tests take these with `using static GameSession`) ----

    public static PointerEventData Tap()
    {
        return new PointerEventData(EventSystem.current);
    }

    public static ProductLine Line(int index)
    {
        return Array.Find(Object.FindObjectsOfType<ProductLine>(), l => l.index == index);
    }

    /// <summary>How far the task of the type has come.</summary>
    public static int Task(ETaskType type)
    {
        return GameAlgorithm.TaskPlayerDataIndex[type.ToString()].CurrtntInt_taskGoal;
    }

    /// <summary>A drag in screen coordinates, pressed on the given area (or on none).</summary>
    public static void Swipe(Component area, Vector2 from, Vector2 to)
    {
        if (area != null) ((IPointerDownHandler)area).OnPointerDown(Tap());
        Player.MouseDown(from);
        Player.MouseDrag(to);
        Player.MouseUp(to);
        if (area != null) ((IPointerUpHandler)area).OnPointerUp(Tap());
    }

    /// <summary>The line's upgrade button, which opens its upgrade panel.</summary>
    public static ProductLineUpgrade OpenUpgrade(int line)
    {
        Line(line).GetComponentInChildren<ProductLineUIEvent>().OnPointerClick(Tap());
        return ADS.Instance.lineUpgradePanel;
    }

    /// <summary>A short press on an upgrade button (a ProductLineUpgradeButton: held, it repeats).</summary>
    public static void Press(Button button)
    {
        ProductLineUpgradeButton press = button.GetComponent<ProductLineUpgradeButton>();
        press.OnPointerDown(Tap());
        press.OnPointerUp(Tap());
    }

    /// <summary>The player drags the lines until the list's top is y down, then a frame.</summary>
    public static void ScrollTo(float y)
    {
        ScrollRect scroll = Singleton.GetInstance<PowerStationManager>().scr;
        PointerEventData drag = Tap();
        drag.position = new Vector2(500f, 500f);
        scroll.OnBeginDrag(drag);
        drag.position = new Vector2(500f, 500f + y - scroll.content.anchoredPosition.y);
        scroll.OnDrag(drag);
        scroll.OnEndDrag(drag);
        Player.Step();
    }

    public static string Label(Component root, string path)
    {
        return root.transform.Find(path).GetComponent<Text>().text;
    }

    /// <summary>Runs frames until done, for at most 10 s of wall-clock time: while a request runs off the main thread.</summary>
    public static void RunUntilAnswered(Func<bool> done)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(10);
        while (!done() && DateTime.UtcNow < end)
        {
            Player.Step();
            Thread.Sleep(1);
        }
        if (!done()) throw new TimeoutException("no answer in 10 s");
    }

    public void Dispose()
    {
        Player.Reset();
        if (server != null) server.Stop();
        if (Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
    }

    void Boot()
    {
        Player.Reset();
        ResetGameStatics();
        Player.DataPath = SaveFolder;
        Scenes.Register();
        SceneManager.LoadScene(Scenes.First);
        // LoadingScreen loads "Main" the frame after it asks; ADS and GameController start within 0.1 s
        RunUntil(() => SceneManager.GetActiveScene().name == Scenes.Main, 1f);
        Player.RunSeconds(0.1f);
    }

    // Every static field of the game's own classes back to its first value: the fields are
    // cleared and the static initializers run again, as in a new process.
    internal static void ResetGameStatics()
    {
        foreach (Type t in typeof(GameController).Assembly.GetTypes())
        {
            if (!IsGameType(t) || t.ContainsGenericParameters || t.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
            ResetStatics(t);
            for (Type b = t.BaseType; b != null; b = b.BaseType)
            {
                if (b.IsGenericType && IsGameType(b)) ResetStatics(b);
            }
        }
    }

    // the game's code lives in the global namespace, CommonWorkFlow and DalmeRex; the stand-ins elsewhere
    static bool IsGameType(Type t)
    {
        return t.Namespace == null || t.Namespace.StartsWith("CommonWorkFlow", StringComparison.Ordinal) || t.Namespace.StartsWith("DalmeRex", StringComparison.Ordinal);
    }

    static void ResetStatics(Type t)
    {
        foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            if (f.IsLiteral || f.IsInitOnly) continue;
            f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        }
        if (t.TypeInitializer == null) return;
        // reflection will not run a type initializer twice; a call from emitted code does
        DynamicMethod rerun = new DynamicMethod("Rerun", null, Type.EmptyTypes, t.Module, true);
        ILGenerator il = rerun.GetILGenerator();
        il.Emit(OpCodes.Call, t.TypeInitializer);
        il.Emit(OpCodes.Ret);
        ((Action)rerun.CreateDelegate(typeof(Action)))();
    }
}
