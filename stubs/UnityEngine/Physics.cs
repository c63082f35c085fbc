// Stand-in for the Unity engine (math/physics): UnityEngine.Physics and RaycastHit. A plain
// box world: Simulate (called by Engine.Step once per fixed step, not Unity API) moves the
// bodies, pushes moving bodies out of static colliders and sends OnCollisionEnter on first
// contact.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        // Boxes this close count as touching, so a body resting on the ground stays in contact.
        const float ContactOffset = 0.01f;

        // Pairs of colliders touching after the last step; a pair not in here is a first contact.
        static HashSet<(Collider, Collider)> mTouching = new HashSet<(Collider, Collider)>();

        public static void Simulate(float dt)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
                body.Step(dt);
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
                body.Step(dt);

            List<Collider> solids = new List<Collider>();
            foreach (Collider c in LiveColliders())
                if (!c.isTrigger)
                    solids.Add(c);
            int count = solids.Count;
            Rigidbody[] bodies = new Rigidbody[count];
            bool[] moving = new bool[count];
            Vector3[] mins = new Vector3[count], maxs = new Vector3[count];
            for (int i = 0; i < count; i++)
            {
                bodies[i] = solids[i].attachedRigidbody;
                moving[i] = bodies[i] != null && !bodies[i].isKinematic;
                if (!moving[i])
                    solids[i].GetBox(out mins[i], out maxs[i]);
            }

            // Moving bodies rest on (and are blocked by) colliders without a moving body. A moving
            // box is read just before, as pushing out an earlier collider may have moved its body.
            for (int i = 0; i < count; i++)
            {
                if (!moving[i])
                    continue;
                solids[i].GetBox(out mins[i], out maxs[i]);
                for (int j = 0; j < count; j++)
                    if (!moving[j])
                        PushOut(bodies[i], ref mins[i], ref maxs[i], mins[j], maxs[j]);
            }
            for (int i = 0; i < count; i++)
                if (moving[i])
                    solids[i].GetBox(out mins[i], out maxs[i]);

            // As in Unity, a contact needs a moving body on at least one side, and colliders of one
            // body do not touch each other.
            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
            List<(int, int)> entered = new List<(int, int)>();
            for (int i = 0; i < count; i++)
            {
                for (int j = i + 1; j < count; j++)
                {
                    if ((!moving[i] && !moving[j]) || (bodies[i] != null && bodies[i] == bodies[j]))
                        continue;
                    if (!Touching(mins[i], maxs[i], mins[j], maxs[j]))
                        continue;
                    touching.Add((solids[i], solids[j]));
                    if (!mTouching.Contains((solids[i], solids[j])) && !mTouching.Contains((solids[j], solids[i])))
                        entered.Add((i, j));
                }
            }
            mTouching = touching;

            foreach ((int i, int j) in entered)
            {
                SendCollisionEnter(solids[i], solids[j]);
                SendCollisionEnter(solids[j], solids[i]);
            }
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
        {
            Vector3 dir = direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in LiveColliders())
            {
                Vector3 min, max;
                c.GetBox(out min, out max);
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = Axis(origin, axis), d = Axis(dir, axis);
                    float lo = Axis(min, axis), hi = Axis(max, axis);
                    if (d == 0f)
                    {
                        if (o < lo || o > hi)
                            exit = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    enter = System.Math.Max(enter, System.Math.Min(t1, t2));
                    exit = System.Math.Min(exit, System.Math.Max(t1, t2));
                }
                // A ray starting inside a collider does not hit it, as in Unity.
                if (enter >= 0f && enter <= exit && enter <= distance)
                    hits.Add(new RaycastHit { collider = c, point = origin + dir * enter, distance = enter });
            }
            return hits.ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in LiveColliders())
            {
                Vector3 min, max;
                c.GetBox(out min, out max);
                float sqr = 0f;
                for (int axis = 0; axis < 3; axis++)
                {
                    float p = Axis(position, axis);
                    float d = p - System.Math.Clamp(p, Axis(min, axis), Axis(max, axis));
                    sqr += d * d;
                }
                if (sqr <= radius * radius)
                    found.Add(c);
            }
            return found.ToArray();
        }

        static List<Collider> LiveColliders()
        {
            List<Collider> live = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.IsLive)
                    live.Add(c);
            return live;
        }

        static float Axis(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : (axis == 1 ? v.y : v.z);
        }

        static Vector3 Unit(int axis, float length)
        {
            return axis == 0 ? new Vector3(length, 0f, 0f) : (axis == 1 ? new Vector3(0f, length, 0f) : new Vector3(0f, 0f, length));
        }

        // Moves the body out along the free axis of least overlap and stops its motion into the
        // other box.
        static void PushOut(Rigidbody body, ref Vector3 min, ref Vector3 max, Vector3 otherMin, Vector3 otherMax)
        {
            int best = -1;
            float bestDepth = float.PositiveInfinity, bestSign = 0f;
            for (int axis = 0; axis < 3; axis++)
            {
                float depth = System.Math.Min(Axis(max, axis), Axis(otherMax, axis)) - System.Math.Max(Axis(min, axis), Axis(otherMin, axis));
                if (depth <= 0f)
                    return;
                if (body.IsFrozen(axis) || depth >= bestDepth)
                    continue;
                best = axis;
                bestDepth = depth;
                bestSign = Axis(min, axis) + Axis(max, axis) >= Axis(otherMin, axis) + Axis(otherMax, axis) ? 1f : -1f;
            }
            if (best < 0)
                return;
            Vector3 shift = Unit(best, bestDepth * bestSign);
            body.transform.position += shift;
            min += shift;
            max += shift;
            Vector3 v = body.velocity;
            if (Axis(v, best) * bestSign < 0f)
                body.velocity = v - Unit(best, Axis(v, best));
        }

        static bool Touching(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax)
        {
            for (int axis = 0; axis < 3; axis++)
                if (System.Math.Min(Axis(aMax, axis), Axis(bMax, axis)) - System.Math.Max(Axis(aMin, axis), Axis(bMin, axis)) < -ContactOffset)
                    return false;
            return true;
        }

        // The receiver must still be live: an earlier handler of this step may have removed it.
        static void SendCollisionEnter(Collider receiver, Collider other)
        {
            if (!receiver.IsLive)
                return;
            Collision collision = new Collision(other);
            receiver.gameObject.SendMessage("OnCollisionEnter", collision, SendMessageOptions.DontRequireReceiver);
            Rigidbody body = receiver.attachedRigidbody;
            if (body != null && body.gameObject != receiver.gameObject)
                body.gameObject.SendMessage("OnCollisionEnter", collision, SendMessageOptions.DontRequireReceiver);
        }
    }
}
