// Stand-in for the Unity engine (UnityEngine): Object, the base of scene objects and assets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int id;
        internal string objectName;
        internal bool destroyed;       // gone: compares equal to null
        internal bool destroyPending;  // goes at the end of the frame
        internal string path;          // resource path of a loaded asset

        protected Object() { id = NextId(); }

        internal static int NextId() { return ++nextId; }

        public string name
        {
            get { return NameHolder().objectName; }
            set { NameHolder().objectName = value; }
        }

        // Components share the name of their GameObject
        internal virtual Object NameHolder() { return this; }

        public int GetInstanceID() { return id; }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object o)
        {
            if (o == null) return destroyed;
            return o is Object && this == (Object)o;
        }

        public override int GetHashCode() { return id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { UnityPlayer.MarkDestroy(obj); }

        public static Object Instantiate(Object original) { return UnityPlayer.Clone(original, false, default(Vector3), default(Quaternion)); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return UnityPlayer.Clone(original, true, position, rotation); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in UnityPlayer.FindAll(type)) return o;
            return null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>(UnityPlayer.FindAll(type));
            Object[] result = typeof(Object).IsAssignableFrom(type) ? (Object[])Array.CreateInstance(type, found.Count) : new Object[found.Count];
            for (int i = 0; i < found.Count; i++) result[i] = found[i];
            return result;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
