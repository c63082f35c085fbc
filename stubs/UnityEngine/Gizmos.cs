// Stand-in for the Unity engine (math/physics): UnityEngine.Gizmos. Gizmos are drawn only in
// the editor's scene view, so drawing does nothing here.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
