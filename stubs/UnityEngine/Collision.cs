// Stand-in for the Unity engine (math/physics): UnityEngine.Collision, what OnCollisionEnter
// receives about the other collider.
namespace UnityEngine
{
    public class Collision
    {
        Collider mCollider;

        internal Collision(Collider other)
        {
            mCollider = other;
        }

        // As in Unity: the other body's object, or the collider's when it has no body.
        public GameObject gameObject
        {
            get
            {
                Rigidbody body = mCollider.attachedRigidbody;
                return body != null ? body.gameObject : mCollider.gameObject;
            }
        }

        public Transform transform { get { return gameObject.transform; } }
    }
}
