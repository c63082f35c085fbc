// Stand-in for the Unity engine (math/physics): UnityEngine.MeshCollider. There are no meshes
// here; it is the unit box scaled with its object.
namespace UnityEngine
{
    public class MeshCollider : Collider
    {
    }
}
