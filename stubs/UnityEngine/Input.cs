// Stand-in for Unity's UnityEngine.Input, KeyCode, Touch and TouchPhase (engine host program; not rebuilt, plain working replacement).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Escape = 27
    }

    public enum TouchPhase { Began, Ended }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// A mouse, fed by Host.PointerDown/PointerMove/PointerUp/KeyDown: each queued event
    /// takes effect at the start of the next frame, at most one button change per frame (a press
    /// and a release queued together span two frames). No touches.
    /// </summary>
    public static class Input
    {
        internal enum Kind { Down, Move, Up, Key, Scroll }
        internal struct Event { internal Kind kind; internal Vector2 pos; internal KeyCode key; internal float delta; }
        internal static readonly Queue<Event> queue = new Queue<Event>();

        static Vector3 mouse;
        static bool held, down, up;
        static float scroll;
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        internal static void Reset()
        {
            queue.Clear();
            mouse = Vector3.zero;
            held = down = up = false;
            scroll = 0;
            keysDown.Clear();
        }

        internal static void BeginFrame()
        {
            down = up = false;
            scroll = 0;
            keysDown.Clear();
            while (queue.Count > 0)
            {
                Event e = queue.Peek();
                bool button = e.kind == Kind.Down || e.kind == Kind.Up;
                if (button && (down || up)) break;       // one button change per frame
                queue.Dequeue();
                if (e.kind != Kind.Key && e.kind != Kind.Scroll) mouse = new Vector3(e.pos.x, e.pos.y, 0);
                if (e.kind == Kind.Down && !held) { held = true; down = true; }
                if (e.kind == Kind.Up && held) { held = false; up = true; }
                if (e.kind == Kind.Key) keysDown.Add(e.key);
                if (e.kind == Kind.Scroll) scroll += e.delta;
            }
        }

        public static Vector3 mousePosition { get { return mouse; } }
        public static bool mousePresent { get { return true; } }
        public static Vector2 mouseScrollDelta { get { return new Vector2(0, scroll); } }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        /// <summary>"Fire1" is the left mouse button; "Cancel" is Escape.</summary>
        public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" ? down : buttonName == "Cancel" && GetKeyDown(KeyCode.Escape); }
        public static bool GetButtonUp(string buttonName) { return buttonName == "Fire1" && up; }

        /// <summary>A key pressed with Host.KeyDown is down (and held) for exactly one frame.</summary>
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        /// <summary>"Mouse ScrollWheel" is the queued scroll delta; every other axis is 0.</summary>
        public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? scroll : 0f; }
    }
}
