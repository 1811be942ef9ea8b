// Stand-in for Unity's UnityEngine.Event and EventType: the event that the current OnGUI pass handles.
// EngineLoop's GUI step makes a Layout event, one KeyDown event for each key pressed this frame (from Input),
// then a Repaint event. There are no mouse events. Outside OnGUI, Event.current is null.
namespace UnityEngine
{
    public enum EventType
    {
        KeyDown = 4,
        Repaint = 7,
        Layout = 8
    }

    public sealed class Event
    {
        public static Event current { get; internal set; }

        public EventType type { get; private set; }
        public KeyCode keyCode { get; private set; }
        public char character { get; private set; }
        public bool shift { get; private set; }
        public bool control { get; private set; }
        public bool alt { get; private set; }
        public bool command { get; private set; }
        public bool capsLock { get; private set; }
        public Vector2 mousePosition { get; private set; }
        public Vector2 delta { get; private set; }
        public int button { get; private set; }
        public int clickCount { get; private set; }
        public string commandName { get; private set; }

        public Event()
        {
            type = EventType.Layout;
            commandName = string.Empty;
        }

        public Event(Event other)
        {
            type = other.type;
            keyCode = other.keyCode;
            character = other.character;
            shift = other.shift;
            control = other.control;
            alt = other.alt;
            command = other.command;
            capsLock = other.capsLock;
            mousePosition = other.mousePosition;
            delta = other.delta;
            button = other.button;
            clickCount = other.clickCount;
            commandName = other.commandName;
        }

        /* An event of the given type with the modifier keys that Input holds now. */
        internal Event(EventType type, KeyCode key) : this()
        {
            this.type = type;
            keyCode = key;
            shift = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
            control = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
            alt = Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt) || Input.GetKey(KeyCode.AltGr);
            command = Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.RightCommand);
            capsLock = Input.GetKey(KeyCode.CapsLock);
            if (key >= KeyCode.Space && key <= KeyCode.Z)
            {
                character = shift || capsLock ? char.ToUpperInvariant((char)key) : (char)key;
            }
        }

        public EventType rawType { get { return type; } }
        public bool isKey { get { return type == EventType.KeyDown; } }
        public bool isMouse { get { return false; } }
        public bool numeric { get { return keyCode >= KeyCode.Keypad0 && keyCode <= KeyCode.KeypadEquals; } }
        public bool functionKey { get { return keyCode >= KeyCode.UpArrow && keyCode <= KeyCode.F12; } }
    }
}
