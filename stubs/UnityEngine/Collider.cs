// Stand-in for the Unity engine (math/physics): UnityEngine.Collider. Every collider is an
// axis-aligned box in world space; rotation only moves its centre.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // The body this collider moves with: on its own object or the nearest parent, so child
        // colliders belong to the parent's body as in Unity.
        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                        return body;
                }
                return null;
            }
        }

        // Box in the object's local units; MeshCollider keeps the unit box, scaled with the object.
        internal virtual Vector3 BoxCenter { get { return Vector3.zero; } }
        internal virtual Vector3 BoxSize { get { return Vector3.one; } }

        internal void GetBox(out Vector3 min, out Vector3 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 size = BoxSize;
            Vector3 half = new Vector3(System.Math.Abs(size.x * scale.x), System.Math.Abs(size.y * scale.y), System.Math.Abs(size.z * scale.z)) * 0.5f;
            Vector3 center = transform.TransformPoint(BoxCenter);
            min = center - half;
            max = center + half;
        }

        internal bool IsLive
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }
}
