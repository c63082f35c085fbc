// Stand-in for the Unity engine (math/physics): UnityEngine.BoxCollider.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>
        /// Unlike Unity's, this box never rotates.
        /// </summary>
        internal override Vector3 BoxCenter { get { return center; } }
        internal override Vector3 BoxSize { get { return size; } }
    }
}
