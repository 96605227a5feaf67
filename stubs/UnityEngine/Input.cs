// Stand-in for Unity: Input, fed by StandIn's setters; a press is "down" only in its first frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        /// <summary>
        /// Numbered from zero up in this stub, whereas each Unity KeyCode has its own fixed value
        /// (Return is 13), so casts to int differ.
        /// </summary>
        None, Return, Escape, A, Alpha1, Alpha2, Alpha3, Alpha4,
        LeftShift, RightShift, LeftControl, RightControl, LeftCommand, RightCommand
    }

    public enum EventType { MouseDown, MouseUp, KeyDown, KeyUp }

    public static class Input
    {
        internal static readonly HashSet<object> keys = new HashSet<object>(), keysDown = new HashSet<object>();
        internal static readonly HashSet<object> buttons = new HashSet<object>(), buttonsDown = new HashSet<object>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetMouseButton(int button) { return buttons.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }

        internal static void Set(HashSet<object> held, HashSet<object> down, object key, bool isDown)
        {
            if (isDown && held.Add(key)) down.Add(key);
            if (!isDown) held.Remove(key);
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            buttonsDown.Clear();
        }
    }
}
