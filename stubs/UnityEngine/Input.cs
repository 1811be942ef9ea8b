// Stand-in for Unity's UnityEngine.Input: keys, axes and joystick names are set by the host
// (SetKey, SetAxis, SetJoystickNames); GetKeyDown and GetKeyUp report the change since the last frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private const int JoystickCount = 4;
        private const int ButtonsPerJoystick = KeyCode.Joystick1Button0 - KeyCode.JoystickButton0;

        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> heldThisFrame = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static string[] joystickNames = new string[0];

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                held.Add(key);
            }
            else
            {
                held.Remove(key);
            }
        }

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        public static void SetJoystickNames(params string[] names) { joystickNames = names; }

        /* The mouse: set by the host. No touch screen. */
        public static Vector3 mousePosition;
        public static bool mousePresent = true;
        public static string inputString = string.Empty;
        public static int touchCount { get { return 0; } }

        public static bool anyKey { get { return heldThisFrame.Count > 0; } }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        /* A key by its name, as Unity names keys: "t", "u", "[" ... */
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }

        private static KeyCode KeyFromName(string name)
        {
            if (name.Length == 1 && char.IsLetter(name[0]))
            {
                return KeyCode.A + (char.ToLowerInvariant(name[0]) - 'a');
            }
            if (name.Length == 1 && char.IsDigit(name[0]))
            {
                return KeyCode.Alpha0 + (name[0] - '0');
            }
            switch (name)
            {
                case "[": return KeyCode.LeftBracket;
                case "]": return KeyCode.RightBracket;
                case "space": return KeyCode.Space;
                default: throw new System.ArgumentException("Input Key named: " + name + " is unknown");
            }
        }

        internal static void NextFrame()
        {
            heldLastFrame.Clear();
            heldLastFrame.UnionWith(heldThisFrame);
            heldThisFrame.Clear();
            heldThisFrame.UnionWith(held);
        }

        internal static void ResetState()
        {
            held.Clear();
            heldLastFrame.Clear();
            heldThisFrame.Clear();
            axes.Clear();
            joystickNames = new string[0];
            mousePosition = Vector3.zero;
            inputString = string.Empty;
        }

        /* An 'any joystick' button is down when that button is down on any joystick. */
        private static bool IsHeld(HashSet<KeyCode> keys, KeyCode key)
        {
            if (keys.Contains(key))
            {
                return true;
            }
            if (key >= KeyCode.JoystickButton0 && key < KeyCode.Joystick1Button0)
            {
                for (int j = 1; j <= JoystickCount; j++)
                {
                    if (keys.Contains(key + j * ButtonsPerJoystick))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static bool GetKey(KeyCode key) { return IsHeld(heldThisFrame, key); }
        public static bool GetKeyDown(KeyCode key) { return IsHeld(heldThisFrame, key) && !IsHeld(heldLastFrame, key); }
        public static bool GetKeyUp(KeyCode key) { return !IsHeld(heldThisFrame, key) && IsHeld(heldLastFrame, key); }

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static string[] GetJoystickNames() { return (string[])joystickNames.Clone(); }
    }
}
