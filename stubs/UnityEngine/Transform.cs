// Stand-in for the Unity engine (part: Transform — the parent/child hierarchy and local/world
// position, rotation and scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public class Transform : Component, IEnumerable
    {
        Vector3 mLocalPosition = Vector3.zero;
        Quaternion mLocalRotation = Quaternion.identity;
        Vector3 mLocalScale = Vector3.one;
        Transform mParent;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        #region Hierarchy
        /// <summary>
        /// Setting the parent keeps the world position, rotation and scale, as in the engine; the
        /// scripts then set local values.
        /// </summary>
        public Transform parent
        {
            get { return mParent; }
            set
            {
                if (value == mParent) return;
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                Vector3 worldScale = lossyScale;
                bool wasActive = gameObject.activeInHierarchy;

                if (mParent != null) mParent.children.Remove(this);
                mParent = value;
                if (mParent != null) mParent.children.Add(this);

                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = mParent != null ? mParent.lossyScale : Vector3.one;
                mLocalScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);

                if (wasActive != gameObject.activeInHierarchy) gameObject.RefreshHierarchy();
            }
        }

        public Transform root
        {
            get { return mParent == null ? this : mParent.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here, where Unity
        /// throws its own out-of-bounds exception.
        /// </summary>
        public Transform GetChild(int index)
        {
            return children[index];
        }

        // Enumerates a snapshot, so children may be moved or destroyed while looping.
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        // Used by Instantiate: same local values, under the copy's parent.
        internal void CopyLocalFrom(Transform source, Transform newParent)
        {
            mLocalPosition = source.mLocalPosition;
            mLocalRotation = source.mLocalRotation;
            mLocalScale = source.mLocalScale;
            mParent = newParent;
            if (newParent != null) newParent.children.Add(this);
        }
        #endregion

        #region Position, rotation, scale
        public Vector3 localPosition
        {
            get { return mLocalPosition; }
            set { mLocalPosition = value; }
        }

        public Vector3 position
        {
            get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
            set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }

        public Quaternion localRotation
        {
            get { return mLocalRotation; }
            set { mLocalRotation = value; }
        }

        public Quaternion rotation
        {
            get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
            set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            get { return mLocalRotation.eulerAngles; }
            set { mLocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localScale
        {
            get { return mLocalScale; }
            set { mLocalScale = value; }
        }

        // Product of the scales up the hierarchy (rotation ignored, as the engine's approximation).
        public Vector3 lossyScale
        {
            get
            {
                if (mParent == null) return mLocalScale;
                Vector3 p = mParent.lossyScale;
                return new Vector3(p.x * mLocalScale.x, p.y * mLocalScale.y, p.z * mLocalScale.z);
            }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 scaled = new Vector3(point.x * mLocalScale.x, point.y * mLocalScale.y, point.z * mLocalScale.z);
            Vector3 local = mLocalPosition + mLocalRotation * scaled;
            return mParent == null ? local : mParent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = mParent == null ? point : mParent.InverseTransformPoint(point);
            Vector3 v = Quaternion.Inverse(mLocalRotation) * (inParent - mLocalPosition);
            return new Vector3(v.x / mLocalScale.x, v.y / mLocalScale.y, v.z / mLocalScale.z);
        }

        public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self)
        {
            Quaternion turn = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self) mLocalRotation = mLocalRotation * turn;
            else rotation = turn * rotation;
        }

        // Turns by angle degrees about the axis, in local space.
        public void Rotate(Vector3 axis, float angle)
        {
            Vector3 n = axis.normalized;
            float half = angle * Mathf.Deg2Rad * 0.5f;
            float sin = (float)System.Math.Sin(half);
            mLocalRotation = mLocalRotation * new Quaternion(n.x * sin, n.y * sin, n.z * sin, (float)System.Math.Cos(half));
        }
        #endregion
    }
}
