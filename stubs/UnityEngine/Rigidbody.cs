// Stand-in for the Unity engine (math/physics): UnityEngine.Rigidbody, ForceMode,
// RigidbodyConstraints and RigidbodyInterpolation. Physics.Simulate moves the bodies.
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        VelocityChange = 2
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public enum RigidbodyInterpolation
    {
        None = 0,
        Interpolate = 1
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        // Kept for the scripts; nothing here turns bodies by it.
        public Vector3 angularVelocity { get; set; }
        public Vector3 centerOfMass { get; set; }
        public float drag { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }

        // Forces in Force mode wait for the next physics step; bodies weigh 1, Unity's default mass.
        Vector3 mForce;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (mode == ForceMode.VelocityChange)
                velocity += force;
            else
                mForce += force;
        }

        // The force falls off linearly to 0 at the radius. The direction is taken from a point
        // upwardsModifier below the explosion, which throws bodies upward.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            Vector3 position = transform.position;
            float distance = Vector3.Distance(position, explosionPosition);
            if (explosionRadius > 0f && distance > explosionRadius)
                return;
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            Vector3 direction = (position - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
            AddForce(direction * explosionForce * falloff, ForceMode.Force);
        }

        internal bool IsFrozen(int axis)
        {
            return (constraints & (RigidbodyConstraints)(2 << axis)) != 0;
        }

        // Gravity, pending forces and drag, then the move; frozen axes neither gain speed nor move.
        internal void Step(float dt)
        {
            Vector3 force = mForce;
            mForce = Vector3.zero;
            if (isKinematic)
                return;
            Vector3 v = velocity + force * dt;
            if (useGravity)
                v += Physics.gravity * dt;
            v *= Mathf.Clamp01(1f - drag * dt);
            if (IsFrozen(0)) v.x = 0f;
            if (IsFrozen(1)) v.y = 0f;
            if (IsFrozen(2)) v.z = 0f;
            velocity = v;
            transform.position += v * dt;
        }
    }
}
