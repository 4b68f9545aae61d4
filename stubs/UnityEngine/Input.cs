// Stand-in for the game engine: touch, mouse and keyboard input, set by the host between frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Space = 32
    }

    /// <summary>
    /// One finger: a press is a touch (touchCount 1, GetTouch(0)) and also mouse button 0. "Down" flags
    /// (and key presses) are seen by the next frame only.
    /// </summary>
    public static class Input
    {
        static bool pressed, down;
        static Vector2 pos, lastFramePos;
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        // ---- host / test control ----
        public static void Press(Vector2 screenPixels)
        {
            pressed = true;
            down = true;
            pos = lastFramePos = screenPixels;
        }

        public static void Move(Vector2 screenPixels) { pos = screenPixels; }

        public static void Release()
        {
            pressed = false;
        }

        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        internal static void EndFrame()
        {
            down = false;
            lastFramePos = pos;
            keysDown.Clear();
        }

        internal static void Reset()
        {
            pressed = down = false;
            pos = lastFramePos = Vector2.zero;
            keysDown.Clear();
        }

        // ---- what scripts read ----
        public static int touchCount { get { return pressed ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            if (!pressed || index != 0) throw new System.ArgumentException("Index out of bounds.");
            TouchPhase phase = down ? TouchPhase.Began : pos != lastFramePos ? TouchPhase.Moved : TouchPhase.Stationary;
            return new Touch { position = pos, phase = phase };
        }

        public static Vector3 mousePosition { get { return new Vector3(pos.x, pos.y, 0f); } }

        public static bool GetMouseButton(int button) { return button == 0 && pressed; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }
}
