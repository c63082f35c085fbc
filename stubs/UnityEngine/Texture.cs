// Stand-in for the Unity engine (math/physics): UnityEngine.Texture, a size without pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }
}
