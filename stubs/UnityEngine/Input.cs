// Stand-in for the Unity engine (UnityEngine): Input (mouse button 0 as the touch, of one finger or two, keys) and Screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static Vector3 mouse;
        static bool wantHeld, held, down, up;
        static int fingers = 1;
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return mouse; } }
        public static bool multiTouchEnabled { get; internal set; } = true;

        /// <summary>
        /// Only button 0 is ever down in this stub; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        // the fingers on the screen while the mouse is held, also on the frame it goes up; they move together
        public static int touchCount { get { return held || up ? fingers : 0; } }

        public static Touch GetTouch(int index)
        {
            // The index is ignored: every finger reports the mouse position and nothing else,
            // unlike Unity, whose touches each have their own position, phase and fingerId.
            Touch t = new Touch();
            t.position = new Vector2(mouse.x, mouse.y);
            return t;
        }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        internal static void Set(float x, float y, bool isHeld, int fingerCount)
        {
            mouse = new Vector3(x, y, 0);
            wantHeld = isHeld;
            fingers = fingerCount;
        }

        internal static void Press(KeyCode key) { pressed.Add(key); }

        // edges of this frame
        internal static void NextFrame()
        {
            down = wantHeld && !held;
            up = !wantHeld && held;
            held = wantHeld;
            keysDown.Clear();
            keysDown.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void Clear()
        {
            mouse = new Vector3(0, 0, 0);
            wantHeld = held = down = up = false;
            fingers = 1;
            pressed.Clear();
            keysDown.Clear();
            multiTouchEnabled = true;
        }
    }

    public struct Touch
    {
        public Vector2 position { get; internal set; }
    }

    public enum KeyCode
    {
        Escape = 27,
        C = 99,
        Z = 122
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 960;
        public static int height { get; internal set; } = 640;
    }
}
