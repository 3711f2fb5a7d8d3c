// Stand-in for Unity's UnityEngine.Input, Event, EventType, GUI and KeyCode: pointer input fed by Player.MouseDown/MouseDrag/MouseUp (screen coordinates, y up).
using System;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        Space = 32,
        Mouse0 = 323
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }

    public static class Input
    {
        internal static bool s_Down;
        internal static bool s_Held;
        internal static bool s_Up;
        internal static Vector2 s_Position;

        public static bool multiTouchEnabled = true;

        public static Vector3 mousePosition { get { return new Vector3(s_Position.x, s_Position.y, 0f); } }
        public static bool anyKey { get { return s_Held; } }
        public static bool anyKeyDown { get { return s_Down; } }
        public static bool touchSupported { get { return true; } }
        public static int touchCount { get { return s_Held || s_Up ? 1 : 0; } }

        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }

        public static Touch GetTouch(int index)
        {
            Touch t = new Touch();
            t.position = s_Position;
            t.phase = s_Down ? TouchPhase.Began : s_Up ? TouchPhase.Ended : TouchPhase.Moved;
            t.tapCount = 1;
            return t;
        }

        public static bool GetKey(KeyCode key) { return key == KeyCode.Mouse0 && s_Held; }
        public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Mouse0 && s_Down; }
        public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Mouse0 && s_Up; }
        public static float GetAxis(string axisName) { return 0f; }
    }

    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        MouseMove = 2,
        MouseDrag = 3,
        KeyDown = 4,
        KeyUp = 5,
        ScrollWheel = 6,
        Repaint = 7,
        Layout = 8,
        Ignore = 11,
        Used = 12
    }

    public class Event
    {
        internal static Event s_Current;

        public EventType type;
        public Vector2 mousePosition;
        public Vector2 delta;
        public int button;
        public int clickCount;

        public Event()
        {
        }

        public Event(Event other)
        {
            type = other.type;
            mousePosition = other.mousePosition;
            delta = other.delta;
            button = other.button;
            clickCount = other.clickCount;
        }

        // set only while OnGUI runs
        public static Event current
        {
            get { return s_Current; }
            set { s_Current = value; }
        }

        public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseDrag || type == EventType.MouseMove; } }

        public void Use()
        {
            type = EventType.Used;
        }
    }

    public static class GUI
    {
        internal static Vector2 s_PressedAt;

        public static Color color = Color.white;
        public static Color backgroundColor = Color.white;
        public static bool enabled = true;

        // true on the mouse-up that ends a press begun inside the same rect (GUI coordinates, y down)
        public static bool Button(Rect position, string text)
        {
            Event e = Event.current;
            if (e == null || !enabled || e.type != EventType.MouseUp) return false;
            if (!position.Contains(e.mousePosition) || !position.Contains(s_PressedAt)) return false;
            e.Use();
            return true;
        }

        public static void Label(Rect position, string text)
        {
        }
    }
}
