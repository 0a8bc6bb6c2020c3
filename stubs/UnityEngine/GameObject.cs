// Stand-in for the Unity engine (UnityEngine): GameObject, a named, tagged holder of components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        Transform tr;
        internal bool isActive = true;

        public string tag = "Untagged";
        internal int layer;

        public GameObject(string name)
        {
            objectName = name;
            UnityPlayer.Register(this);
            tr = new Transform();
            UnityPlayer.Attach(this, tr);
        }

        // false = inactive template: not found, no messages, no Awake until active
        internal bool active
        {
            get { return isActive; }
            set { isActive = value; if (value) UnityPlayer.AwakeTree(this); }
        }

        internal bool activeInHierarchy
        {
            get { return isActive && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); }
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        public Collider collider { get { return GetComponent<Collider>(); } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return tr;
            Component c = (Component)Activator.CreateInstance(type, true);
            UnityPlayer.Attach(this, c);
            if (!UnityPlayer.Building && activeInHierarchy) UnityPlayer.Awake(c);
            return c;
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public T GetComponentInChildren<T>() where T : Component
        {
            List<T> found = new List<T>();
            Collect(this, found, true);
            return found.Count > 0 ? found[0] : null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> found = new List<T>();
            Collect(this, found, false);
            return found.ToArray();
        }

        // the object itself, then its active children, depth first
        static bool Collect<T>(GameObject g, List<T> found, bool first) where T : Component
        {
            // The object's own components are taken even when it is inactive, and only each
            // child's own flag is checked before it is entered; Unity's GetComponentInChildren and
            // GetComponentsInChildren, without includeInactive, skip every inactive object, the
            // first one included.
            foreach (Component c in g.components)
                if (c is T && !c.destroyed) { found.Add((T)c); if (first) return true; }
            foreach (Transform child in g.tr.children)
                if (child.gameObject.isActive && Collect(child.gameObject, found, first)) return true;
            return false;
        }

        internal void SendMessage(string methodName) { UnityPlayer.Send(this, methodName, null, false); }

        internal void SendMessage(string methodName, object value) { UnityPlayer.Send(this, methodName, value, true); }

        // by name, or by path "a/b" of child names
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject g in UnityPlayer.FindAll(typeof(GameObject)))
            {
                if (g.objectName != parts[0]) continue;
                if (parts.Length == 1) return g;
                Transform t = g.tr.Find(string.Join("/", parts, 1, parts.Length - 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined just matches nothing in this stub, giving null here or an
            // empty array below; Unity throws a UnityException for such a tag.
            foreach (GameObject g in UnityPlayer.FindAll(typeof(GameObject)))
                if (g.tag == tag) return g;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject g in UnityPlayer.FindAll(typeof(GameObject)))
                if (g.tag == tag) found.Add(g);
            return found.ToArray();
        }
    }
}
