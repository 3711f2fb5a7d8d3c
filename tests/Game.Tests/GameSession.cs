using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using TimeServer;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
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

    GameSession(string saveFolder, Func<DateTime> utcNow)
    {
        SaveFolder = saveFolder;
        server = utcNow == null ? Host.StartTimeServer() : WebTimeServer.Start(Host.WebTimePort(), utcNow);
        Boot();
    }

    /// <summary>A new player: a fresh save folder; utcNow, when given, is the clock of the session's own web time server.</summary>
    public static GameSession Start(Func<DateTime> utcNow = null)
    {
        return new GameSession(Path.Combine(Path.GetTempPath(), "session-" + Guid.NewGuid().ToString("N")), utcNow);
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

    /// <summary>
    /// The tutorial the way the player plays it: a tap on the finger once the first hamster is at
    /// its wheel, then, once the delivery hint shows, a swipe to the right on the top conveyor.
    /// </summary>
    public void PlayGuide()
    {
        Guide guide = Singleton.GetInstance<Guide>();
        RunUntil(() => guide.finger.activeInHierarchy, 30f);
        guide.finger.GetComponent<FingerAnimation>().OnPointerClick(new PointerEventData(EventSystem.current));
        RunUntil(() => Guide.Step == 2 && guide.finger.activeInHierarchy, 60f);
        GestureDelivery delivery = Object.FindObjectOfType<GestureDelivery>();
        delivery.OnPointerDown(new PointerEventData(EventSystem.current));
        Player.MouseDown(new Vector2(300f, 1500f));
        Player.MouseDrag(new Vector2(600f, 1500f));
        Player.MouseUp(new Vector2(600f, 1500f));
        delivery.OnPointerUp(new PointerEventData(EventSystem.current));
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
    static void ResetGameStatics()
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
