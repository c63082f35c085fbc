// Stand-in for the Unity engine (math/physics): UnityEngine.ParticleSystem. Nothing is drawn
// here, so playing and stopping do nothing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public void Play() { }

        public void Stop() { }
    }
}
