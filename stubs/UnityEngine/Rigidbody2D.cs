// Stand-in for the Unity engine (math/physics): UnityEngine.Rigidbody2D. It falls under
// gravity (Physics.gravity, which equals the 2D default) and moves by its velocity; the scripts
// use no 2D colliders, so it hits nothing.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }

        internal void Step(float dt)
        {
            velocity += (Vector2)Physics.gravity * dt;
            transform.position += (Vector3)(velocity * dt);
        }
    }
}
