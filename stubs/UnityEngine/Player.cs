// Stand-in for the Unity player itself (not a Unity name): the API the host and tests drive (scenes, frames, pause, quit, pointer input) and the frame loop on a simulated clock.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Player
    {
        /// <summary>
        /// Every frame advances the unscaled clock by exactly 0.02 s, while Unity's deltaTime
        /// follows real elapsed time.
        /// </summary>
        public const float FrameTime = 0.02f;
        const double FrameStep = 0.02;

        // errors and exceptions logged since the last Reset
        public static int ErrorCount;
        public static Exception LastException;
        // true: Debug.Log/LogWarning stay silent (errors still print)
        public static bool Quiet;
        public static bool HasQuit;
        public static readonly List<string> OpenedUrls = new List<string>();

        public static event Action FixedStep;
        public static event Action FrameUpdate;

        static string s_DataPath;
        static bool s_InFrame;
        static bool s_QuitRequested;
        static readonly List<Event> s_Events = new List<Event>();

        public static string DataPath
        {
            get
            {
                if (s_DataPath == null) DataPath = Path.Combine(Path.GetTempPath(), "unity-player-data");
                return s_DataPath;
            }
            set
            {
                s_DataPath = value;
                Directory.CreateDirectory(value);
            }
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !HasQuit; i++)
            {
                Frame();
            }
        }

        // game time (scaled), by whole frames; on unscaled time while the game is stopped (timeScale 0)
        public static void RunSeconds(float seconds)
        {
            double start = Time.s_Time, startReal = Time.s_UnscaledTime;
            while (!HasQuit)
            {
                double passed = Time.timeScale > 0f ? Time.s_Time - start : Time.s_UnscaledTime - startReal;
                if (passed >= seconds - 1e-6) break;
                Frame();
            }
        }

        public static void Pause(bool paused)
        {
            SendToAll("OnApplicationPause", paused);
            SendToAll("OnApplicationFocus", !paused);
        }

        public static void Quit()
        {
            if (HasQuit) return;
            if (s_InFrame)
            {
                s_QuitRequested = true;
                return;
            }
            SendToAll("OnApplicationQuit", null);
            DestroyAll();
            HasQuit = true;
        }

        // for tests: a fresh player (event subscriptions of stand-ins are kept)
        public static void Reset()
        {
            DestroyAll();
            s_Objects.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroy.Clear();
            s_DelayedDestroy.Clear();
            s_Scenes.Clear();
            s_SceneNames.Clear();
            s_AsyncLoads.Clear();
            s_PendingLoad = null;
            s_Events.Clear();
            s_InFrame = false;
            s_QuitRequested = false;
            s_DeferDepth = 0;
            Time.s_Time = Time.s_UnscaledTime = Time.s_DeltaTime = Time.s_UnscaledDeltaTime = Time.s_FixedTime = 0;
            Time.s_FrameCount = 0;
            Time.s_InFixedStep = false;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            Input.s_Down = false;
            Screen.s_Width = 1080;
            Screen.s_Height = 1920;
            Event.s_Current = null;
            PlayerPrefs.Forget();
            Resources.Forget();
            Random.Reseed(1);
            OpenedUrls.Clear();
            HasQuit = false;
            ErrorCount = 0;
            LastException = null;
        }

        // pointer input, in screen coordinates (y up, as Input.mousePosition): each runs one frame
        public static void MouseDown(Vector2 pos)
        {
            Input.s_Down = true;
            Input.s_Position = pos;
            GUI.s_PressedAt = ToGui(pos);
            PointerFrame(EventType.MouseDown, pos);
        }

        public static void MouseDrag(Vector2 pos)
        {
            Input.s_Position = pos;
            PointerFrame(EventType.MouseDrag, pos);
        }

        public static void MouseUp(Vector2 pos)
        {
            Input.s_Position = pos;
            PointerFrame(EventType.MouseUp, pos);
        }

        static Vector2 ToGui(Vector2 pos) { return new Vector2(pos.x, Screen.height - pos.y); }

        static void PointerFrame(EventType type, Vector2 pos)
        {
            Event e = new Event();
            e.type = type;
            e.mousePosition = ToGui(pos);
            // Every pointer event counts as a single click, while Unity reports 2 for a double
            // click.
            e.clickCount = 1;
            s_Events.Add(e);
            Frame();
            Input.s_Down = false;
        }

        static void Frame()
        {
            s_InFrame = true;
            Time.s_FrameCount++;
            Time.s_UnscaledDeltaTime = FrameStep;
            Time.s_DeltaTime = FrameStep * Time.timeScale;
            Time.s_UnscaledTime += FrameStep;
            Time.s_Time += Time.s_DeltaTime;

            RunAsyncLoads();
            // the components with per-frame messages; those made later in the frame start next frame
            List<Component> frame = FrameComponents();
            RunStarts(frame);

            // No cap like Unity's Time.maximumDeltaTime applies: at timeScale 10 a frame adds 0.2
            // s, so ten 0.02 s fixed steps run.
            while (Time.fixedDeltaTime > 0f && Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 1e-6)
            {
                Time.s_FixedTime += Time.fixedDeltaTime;
                Time.s_InFixedStep = true;
                SendToStarted(frame, Message.FixedUpdate);
                Raise(FixedStep);
                Time.s_InFixedStep = false;
            }

            SendToStarted(frame, Message.Update);
            RunInvokes();
            RunDelayedDestroys();
            RunCoroutines();
            Raise(FrameUpdate);
            SendToStarted(frame, Message.LateUpdate);
            RunGUI(frame);
            RunPendingDestroys();
            s_Events.Clear();
            s_InFrame = false;

            if (s_PendingLoad != null)
            {
                string name = s_PendingLoad;
                s_PendingLoad = null;
                LoadNow(name);
            }
            if (s_QuitRequested)
            {
                s_QuitRequested = false;
                Quit();
            }
        }

        static void Raise(Action handlers)
        {
            if (handlers == null) return;
            foreach (Action a in handlers.GetInvocationList())
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        static void RunStarts(List<Component> frame)
        {
            foreach (Component c in frame)
            {
                if (!c.m_Started && c.m_Awoken && Object.IsAlive(c) && c.Receives)
                {
                    c.m_Started = true;
                    Call0(c, c.Messages.Get(Message.Start));
                }
            }
        }

        static void SendToStarted(List<Component> frame, Message message)
        {
            foreach (Component c in frame)
            {
                MethodInfo m = c.Messages.Get(message);
                if (m != null && c.m_Started && Object.IsAlive(c) && c.Receives) Call0(c, m);
            }
        }

        static void SendToAll(string message, object arg)
        {
            foreach (Component c in Snapshot())
            {
                if (Object.IsAlive(c) && c.Receives) Send(c, message, arg, arg != null);
            }
        }

        static void RunGUI(List<Component> frame)
        {
            List<Component> receivers = new List<Component>();
            foreach (Component c in frame)
            {
                if (c.m_Started && c.Messages.Get(Message.OnGUI) != null) receivers.Add(c);
            }
            if (receivers.Count == 0) return;
            // No Layout events are sent: each OnGUI runs once per queued pointer event and once
            // for the Repaint, while Unity precedes each event with a Layout pass.
            List<Event> events = new List<Event>(s_Events);
            Event repaint = new Event();
            repaint.type = EventType.Repaint;
            repaint.mousePosition = ToGui(Input.s_Position);
            events.Add(repaint);
            foreach (Event e in events)
            {
                foreach (Component c in receivers)
                {
                    if (!Object.IsAlive(c) || !c.Receives) continue;
                    Event.s_Current = new Event(e);
                    Call0(c, c.Messages.Get(Message.OnGUI));
                }
            }
            Event.s_Current = null;
        }
    }
}
