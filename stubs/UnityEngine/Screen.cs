// Stand-in for the Unity engine (part: Screen — its size is set by the host).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 960;
        public static int height { get; set; } = 640;
    }
}
