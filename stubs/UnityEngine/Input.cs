// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode (Unity engine): the start feeds key
// presses and touches between frames; scripts see them during the next frame only.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly List<KeyCode> pendingKeys = new List<KeyCode>();
        private static readonly List<Touch> pendingTouches = new List<Touch>();
        private static readonly List<KeyCode> keysDown = new List<KeyCode>();
        private static readonly List<Touch> touches = new List<Touch>();

        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        /// <summary>Presses a key: GetKeyDown answers true for it during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            pendingKeys.Add(key);
        }

        /// <summary>Adds a touch that the next frame reports.</summary>
        public static void AddTouch(Touch touch)
        {
            pendingTouches.Add(touch);
        }

        internal static void BeginFrame()
        {
            keysDown.AddRange(pendingKeys);
            touches.AddRange(pendingTouches);
            pendingKeys.Clear();
            pendingTouches.Clear();
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            touches.Clear();
        }

        internal static void Reset()
        {
            pendingKeys.Clear();
            pendingTouches.Clear();
            EndFrame();
        }
    }

    public struct Touch
    {
        private readonly Vector2 touchPosition;
        private readonly TouchPhase touchPhase;

        public Touch(Vector2 position, TouchPhase phase)
        {
            touchPosition = position;
            touchPhase = phase;
        }

        public Vector2 position { get { return touchPosition; } }

        public TouchPhase phase { get { return touchPhase; } }
    }

    public enum TouchPhase
    {
        Began,
        Ended
    }

    public enum KeyCode
    {
        P
    }
}
