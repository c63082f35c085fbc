// Stand-in for the Unity engine (part: Input, Touch, TouchPhase, KeyCode). The host sets the keys
// held and the touches before each Engine.Step.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        A = 97,
        D = 100,
        S = 115,
        W = 119
    }

    public enum TouchPhase
    {
        Began = 0,
        Ended = 3
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        // Key held -> the frame in which it went down.
        static readonly Dictionary<KeyCode, int> mHeld = new Dictionary<KeyCode, int>();
        static Touch[] mTouches = new Touch[0];

        #region Host side (not engine API)
        /// <summary>Holds or releases a key; GetKeyDown is true in the next frame after it goes down.</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (!held) mHeld.Remove(key);
            else if (!mHeld.ContainsKey(key)) mHeld[key] = Time.frameCount + 1;
        }

        /// <summary>The touches the scripts see from now on, until the next call.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            mTouches = touches;
        }

        internal static void Reset()
        {
            mHeld.Clear();
            mTouches = new Touch[0];
        }
        #endregion

        public static bool GetKey(KeyCode key)
        {
            return mHeld.ContainsKey(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            int frame;
            return mHeld.TryGetValue(key, out frame) && frame == Time.frameCount;
        }

        public static int touchCount
        {
            get { return mTouches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return mTouches[index];
        }
    }
}
