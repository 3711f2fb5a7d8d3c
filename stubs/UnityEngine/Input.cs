// Stand-in for Unity's UnityEngine.Input, Event, EventType and GUI: pointer input fed by Player.MouseDown/MouseDrag/MouseUp (screen coordinates, y up).

namespace UnityEngine
{
    public static class Input
    {
        internal static bool s_Down;
        internal static Vector2 s_Position;

        public static bool multiTouchEnabled = true;

        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
    }

    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        MouseDrag = 3,
        Repaint = 7,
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

        public void Use()
        {
            type = EventType.Used;
        }
    }

    public static class GUI
    {
        internal static Vector2 s_PressedAt;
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
    }
}
