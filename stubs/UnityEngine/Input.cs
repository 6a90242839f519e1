// Stand-in for UnityEngine.Input (engine not available here): key, button and axis state set by the host each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Input
    {
        static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        static readonly HashSet<string> s_Buttons = new HashSet<string>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static HashSet<KeyCode> s_KeysNow = new HashSet<KeyCode>(), s_KeysLast = new HashSet<KeyCode>();
        static HashSet<string> s_ButtonsNow = new HashSet<string>(), s_ButtonsLast = new HashSet<string>();
        static string[] s_Joysticks = new string[0];

        // Host side: the state holds until changed; Down/Up edges are seen on the next frame.
        public static void SetKey(KeyCode key, bool down) { if (down) s_Keys.Add(key); else s_Keys.Remove(key); }
        public static void SetButton(string button, bool down) { if (down) s_Buttons.Add(button); else s_Buttons.Remove(button); }
        public static void SetAxis(string axis, float value) { s_Axes[axis] = value; }
        public static void SetJoystickNames(params string[] names) { s_Joysticks = names ?? new string[0]; }

        internal static void NewFrame()
        {
            s_KeysLast = s_KeysNow; s_KeysNow = new HashSet<KeyCode>(s_Keys);
            s_ButtonsLast = s_ButtonsNow; s_ButtonsNow = new HashSet<string>(s_Buttons);
        }

        internal static void Reset()
        {
            s_Keys.Clear(); s_Buttons.Clear(); s_Axes.Clear();
            s_KeysNow = new HashSet<KeyCode>(); s_KeysLast = new HashSet<KeyCode>();
            s_ButtonsNow = new HashSet<string>(); s_ButtonsLast = new HashSet<string>();
            s_Joysticks = new string[0];
        }

        public static bool GetKey(KeyCode key) => s_KeysNow.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_KeysNow.Contains(key) && !s_KeysLast.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !s_KeysNow.Contains(key) && s_KeysLast.Contains(key);

        public static bool GetButtonDown(string name) => s_ButtonsNow.Contains(name) && !s_ButtonsLast.Contains(name);
        public static bool GetButtonUp(string name) => !s_ButtonsNow.Contains(name) && s_ButtonsLast.Contains(name);

        /// <summary>
        /// A name that was never set gives 0 in this stub, while Unity throws an ArgumentException
        /// for an axis its input manager lacks.
        /// </summary>
        public static float GetAxis(string name) { float v; return s_Axes.TryGetValue(name, out v) ? v : 0f; }
        /// <summary>
        /// Same value as GetAxis in this stub, while Unity's GetAxis smooths keyboard and joystick
        /// input and GetAxisRaw does not.
        /// </summary>
        public static float GetAxisRaw(string name) => GetAxis(name);

        public static string[] GetJoystickNames() => (string[])s_Joysticks.Clone();
    }
}
