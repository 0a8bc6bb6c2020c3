// Stand-in for the Unity engine (UnityEngine): Transform, position, rotation and scale in a hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Transform, this one cannot be used in foreach to walk its children; only
    /// childCount and Find reach them.
    /// </summary>
    public sealed class Transform : Component
    {
        /// <summary>
        /// localPosition and localRotation are internal fields here, whereas Unity exposes them as
        /// public properties.
        /// </summary>
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.Identity;
        Vector3 scale = Vector3.One;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localScale
        {
            get { return scale; }
            set { scale = value; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : Quaternion.Multiply(parentTransform.rotation, localRotation); }
            set
            {
                value = Quaternion.Normalized(value);
                localRotation = parentTransform == null ? value : Quaternion.Multiply(Quaternion.Inverse(parentTransform.rotation), value);
            }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward { get { return Quaternion.Rotate(rotation, new Vector3(0, 0, 1)); } }
        public Vector3 up { get { return Quaternion.Rotate(rotation, new Vector3(0, 1, 0)); } }

        public Vector3 TransformDirection(Vector3 direction) { return Quaternion.Rotate(rotation, direction); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position = position + (relativeTo == Space.World ? translation : TransformDirection(translation));
        }

        // local point -> world point
        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = localPosition + Quaternion.Rotate(localRotation, Vector3.Scale(scale, p));
            return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
        }

        // world point -> local point
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
            Vector3 v = Quaternion.Rotate(Quaternion.Inverse(localRotation), inParent - localPosition);
            return new Vector3(Divide(v.x, scale.x), Divide(v.y, scale.y), Divide(v.z, scale.z));
        }

        static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }

        // setting the parent keeps the world position, rotation and scale
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                SetParentKeepLocal(value);
                position = p;
                rotation = r;
                Vector3 ps = parentTransform == null ? Vector3.One : parentTransform.lossyScale;
                scale = new Vector3(Divide(s.x, ps.x), Divide(s.y, ps.y), Divide(s.z, ps.z));
            }
        }

        internal void SetParentKeepLocal(Transform value)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = value;
            if (value != null) value.children.Add(this);
        }

        public int childCount { get { return children.Count; } }

        // by child names, "a/b" goes down a level per name
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.children)
                    if (child.name == part) { next = child; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
    }
}
