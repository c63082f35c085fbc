// Stand-in for the Unity engine (math/physics): UnityEngine.Animator. There are no animation
// clips here, so playing a state does nothing.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void Play(string stateName)
        {
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
        }
    }
}
