// Stand-in for the Unity engine (part: Time — advanced by Engine.Step).
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Length of this frame in scaled time (fixedDeltaTime inside FixedUpdate).</summary>
        public static float deltaTime { get; internal set; }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        /// <summary>Scaled time since the start; stands still while timeScale is 0.</summary>
        public static float time { get; internal set; }

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; internal set; }
    }
}
