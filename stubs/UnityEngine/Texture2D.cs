// Stand-in for the Unity engine (math/physics): UnityEngine.Texture2D.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
