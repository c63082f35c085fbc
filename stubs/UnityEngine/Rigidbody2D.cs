// Stand-in for the Unity engine (math/physics): UnityEngine.Rigidbody2D. It falls under the 2D
// gravity and moves by its velocity; the scripts use no 2D colliders, so it hits nothing.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        // Unity's default 2D gravity, apart from Physics.gravity; the scripts never change it.
        static readonly Vector2 Gravity = new Vector2(0f, -9.81f);

        public Vector2 velocity { get; set; }

        internal void Step(float dt)
        {
            velocity += Gravity * dt;
            transform.position += (Vector3)(velocity * dt);
        }
    }
}
