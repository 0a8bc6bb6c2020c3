// Stand-in for the Unity engine (UnityEngine): the player itself, scene table, object registry and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class UnityPlayer
    {
        /// <summary>
        /// Every frame lasts exactly this long, so deltaTime is always one thirtieth of a second
        /// times timeScale, unlike Unity, where it follows the real time each frame took.
        /// </summary>
        internal const float FrameTime = 1f / 30f;

        // what OnGUI drew: Kind "texture" (Text = resource path) or "label" (Text = the text); Rect on screen, origin top left
        internal struct Drawn
        {
            public string Kind;
            public string Text;
            public Rect Rect;
        }

        internal static Action<string> Log = Console.WriteLine;
        internal static List<Drawn> LastFrame = new List<Drawn>();
        internal static string PrefsPath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        internal static string ResourcesPath = AppContext.BaseDirectory + "Resources";

        internal static readonly List<Object> Objects = new List<Object>();  // GameObjects and components, in creation order
        internal static bool Building;     // a scene build is running: Awake waits for its end
        internal static int LoadedLevel = -1;
        internal static bool HasQuit;      // the game has quit: no frame runs any more

        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), Message> methods = new Dictionary<(Type, string, int), Message>();
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
        static readonly HashSet<string> reported = new HashSet<string>();
        static string pendingLoad;

        // ---- scenes

        internal static void AddScene(string name, Action build)
        {
            int i = SceneIndex(name);
            if (i >= 0) scenes[i] = new KeyValuePair<string, Action>(name, build);
            else scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        internal static void ClearScenes() { scenes.Clear(); }

        static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }

        internal static string SceneName(int index) { return index >= 0 && index < scenes.Count ? scenes[index].Key : null; }

        internal static void RequestLoad(string name) { pendingLoad = name; }

        internal static void Load(string name)
        {
            int index = SceneIndex(name);
            if (index < 0) throw new ArgumentException("No scene named " + name);
            // Every object is destroyed on a load; unlike Unity, no object survives through
            // DontDestroyOnLoad.
            DestroyAll();
            LoadedLevel = index;
            Log("loaded scene " + name);
            Building = true;
            try { scenes[index].Value(); }
            finally { Building = false; }
            foreach (Object o in Objects.ToArray())
            {
                Component c = o as Component;
                if (c != null && !c.destroyed && c.owner.activeInHierarchy) Awake(c);
            }
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.destroyed && mb.owner.activeInHierarchy) Call(mb, "OnLevelWasLoaded", index);
        }

        internal static void Reset()
        {
            DestroyAll();
            Building = false;
            reported.Clear();
            LoadedLevel = -1;
            HasQuit = false;
            pendingLoad = null;
            Time.Clear();
            Input.Clear();
            PlayerPrefs.Reload();
            GUI.BeginCall();
            LastFrame = new List<Drawn>();
        }

        // ---- the frame

        internal static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds * 30.0, MidpointRounding.AwayFromZero);
            for (int i = 0; i < n; i++) Frame();
        }

        /// <summary>
        /// FixedUpdate, OnEnable and OnDisable are never sent by this loop, unlike Unity, which
        /// sends them.
        /// </summary>
        internal static void Frame()
        {
            if (HasQuit) return;
            Time.Advance();
            Input.NextFrame();
            // components added during the frame are not started yet: they start next frame
            List<MonoBehaviour> list = Behaviours();
            foreach (MonoBehaviour mb in list)
                if (!mb.started && Runs(mb)) { mb.started = true; Call(mb, "Start"); }
            foreach (MonoBehaviour mb in list)
                if (mb.started && Runs(mb)) Call(mb, "Update");
            StepCoroutines();
            foreach (MonoBehaviour mb in list)
                if (mb.started && Runs(mb)) Call(mb, "LateUpdate");
            Physics.UpdateTriggers();
            LastFrame = new List<Drawn>();
            // OnGUI runs once per behaviour per frame with a Repaint event only; Unity also sends
            // Layout and input events, so OnGUI runs more than once per frame there.
            Event.current.type = EventType.Repaint;
            foreach (MonoBehaviour mb in list)
                if (mb.started && Runs(mb)) { GUI.BeginCall(); Call(mb, "OnGUI"); }
            GUI.BeginCall();
            FlushDestroys();
            if (pendingLoad != null)
            {
                string name = pendingLoad;
                pendingLoad = null;
                if (SceneIndex(name) < 0) Log("Level '" + name + "' couldn't be loaded");
                else Load(name);
            }
        }

        static bool Runs(MonoBehaviour mb) { return mb.awoken && mb.enabled && !mb.destroyed && mb.owner.activeInHierarchy; }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Object o in Objects)
            {
                MonoBehaviour mb = o as MonoBehaviour;
                if (mb != null) list.Add(mb);
            }
            return list;
        }

        internal static void SetMouse(float x, float y, bool held, int fingers = 1) { Input.Set(x, y, held, fingers); }

        internal static void PressKey(KeyCode key) { Input.Press(key); }

        // ---- registry

        internal static void Register(GameObject g) { Objects.Add(g); }

        internal static void Attach(GameObject g, Component c)
        {
            c.owner = g;
            g.components.Add(c);
            Objects.Add(c);
        }

        // active scene objects of a type (components, or GameObjects)
        internal static IEnumerable<Object> FindAll(Type type)
        {
            for (int i = 0; i < Objects.Count; i++)
            {
                Object o = Objects[i];
                if (o.destroyed || !type.IsInstanceOfType(o)) continue;
                GameObject g = o as GameObject ?? ((Component)o).owner;
                if (g.activeInHierarchy) yield return o;
            }
        }

        internal static void Awake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            if (c is MonoBehaviour) Call(c, "Awake");
        }

        internal static void AwakeTree(GameObject g)
        {
            if (Building || g.destroyed || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray())
                if (!c.destroyed) Awake(c);
            foreach (Transform child in g.transform.children.ToArray())
                AwakeTree(child.gameObject);
        }

        // ---- destroy

        internal static void MarkDestroy(Object obj)
        {
            if (obj == null || obj.destroyPending || obj is Transform) return;
            obj.destroyPending = true;
            pendingDestroy.Add(obj);
        }

        static void FlushDestroys()
        {
            if (pendingDestroy.Count == 0) return;
            Object[] list = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (Object o in list) DestroyNow(o);
            Objects.RemoveAll(o => o.destroyed);
            foreach (Coroutine co in coroutines)
                if (co.owner.destroyed) co.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>
        /// No OnDestroy message is sent here, unlike Unity, which calls OnDestroy on each destroyed
        /// MonoBehaviour.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject g = o as GameObject;
            Component c = o as Component;
            if (g != null)
            {
                foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component gc in g.components) gc.destroyed = true;
                g.transform.SetParentKeepLocal(null);
            }
            else if (c != null && c.owner != null) c.owner.components.Remove(c);
            o.destroyed = true;
        }

        static void DestroyAll()
        {
            foreach (Object o in Objects) o.destroyed = true;
            Objects.Clear();
            pendingDestroy.Clear();
            foreach (Coroutine co in coroutines) co.done = true;
            coroutines.Clear();
        }

        // ---- messages

        sealed class Message
        {
            internal MethodInfo method;
            internal bool hasParameter;
        }

        // the method Unity would call: by name on the class or a base class, public or private, with that many parameters (-1: 0 or 1)
        static Message FindMethod(Type type, string name, int parameters)
        {
            (Type, string, int) key = (type, name, parameters);
            Message found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name != name || m.IsGenericMethodDefinition || !(n == parameters || parameters < 0 && n <= 1)) continue;
                    found = new Message();
                    found.method = m;
                    found.hasParameter = n == 1;
                    break;
                }
            methods[key] = found;
            return found;
        }

        // a message of the player loop: no parameter
        internal static object Call(Component c, string name) { return Invoke(c, FindMethod(c.GetType(), name, 0), null, false); }

        // a message with a value (OnLevelWasLoaded, OnTriggerEnter/Exit)
        internal static object Call(Component c, string name, object arg) { return Invoke(c, FindMethod(c.GetType(), name, 1), arg, true); }

        static object Invoke(Component c, Message m, object arg, bool hasArg)
        {
            if (m == null) return null;
            object[] args = m.hasParameter ? new object[] { hasArg ? arg : null } : null;
            try
            {
                object result = m.method.Invoke(c, args);
                IEnumerator routine = result as IEnumerator;
                if (routine != null) StartCoroutine((MonoBehaviour)c, routine);
                return result;
            }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            catch (ArgumentException e) { Report(e); }
            return null;
        }

        // an exception in game code is logged (once, up to the engine's own frames) and the frame goes on, as in Unity
        internal static void Report(Exception e)
        {
            List<string> lines = new List<string>();
            foreach (string line in e.ToString().Split('\n'))
            {
                string l = line.TrimEnd('\r');
                if (l.StartsWith("   at System.Reflection.") || l.StartsWith("   at InvokeStub_") || l.StartsWith("   at UnityEngine.UnityPlayer.")) break;
                lines.Add(l);
            }
            string text = string.Join("\n", lines);
            // An identical text is logged only the first time, unlike Unity, which logs each
            // occurrence.
            if (reported.Add(text)) Log(text);
        }

        internal static void Send(GameObject g, string name, object arg, bool hasArg)
        {
            if (g.destroyed || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed)
                    Invoke(c, FindMethod(c.GetType(), name, hasArg ? 1 : 0) ?? FindMethod(c.GetType(), name, -1), arg, hasArg);
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.routine = routine;
            if (routine == null) { co.done = true; return co; }
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            co.waitFor = null;
            co.resumeAt = 0;
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e) { Report(e); co.done = true; return; }
            object y = co.routine.Current;
            co.waitFor = y as Coroutine;
            WaitForSeconds w = y as WaitForSeconds;
            if (w != null) co.resumeAt = Time.gameTime + w.seconds;
        }

        static void StepCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner == null) { co.done = true; continue; }
                // A coroutine whose GameObject is inactive is only paused and resumes when the
                // GameObject is active again; in Unity, deactivating the GameObject stops its
                // coroutines.
                if (co.lastFrame == Time.frameCount || co.owner.owner != null && !co.owner.owner.activeInHierarchy) continue;
                if (co.waitFor != null && !co.waitFor.done) continue;
                if (Time.gameTime < co.resumeAt - 1e-4) continue;
                Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- Instantiate

        internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject;
            if (source == null && original is Component) source = ((Component)original).owner;
            if (source == null)
            {
                // an asset: a copy of its fields
                Object copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
                copy.id = Object.NextId();
                CopyFields(original, copy, typeof(Object), map);
                copy.objectName = original.objectName + "(Clone)";
                copy.path = original.path;
                return copy;
            }
            List<Component> sources = new List<Component>();
            GameObject root = CloneTree(source, null, map, sources);
            root.objectName = source.objectName + "(Clone)";
            Transform t = root.transform, st = source.transform;
            t.localPosition = place ? position : st.position;
            t.localRotation = place ? rotation : st.rotation;
            t.localScale = st.lossyScale;
            foreach (Component c in sources) CopyFields(c, map[c], typeof(Component), map);
            // The clone's root is always made active, unlike Unity, where a clone keeps the
            // original's active state.
            root.active = true;
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> sources)
        {
            GameObject g = new GameObject(source.objectName);
            g.isActive = parent != null && source.isActive;
            g.tag = source.tag;
            g.layer = source.layer;
            map[source] = g;
            map[source.transform] = g.transform;
            Transform st = source.transform;
            g.transform.localPosition = st.localPosition;
            g.transform.localRotation = st.localRotation;
            g.transform.localScale = st.localScale;
            if (parent != null) g.transform.SetParentKeepLocal(parent);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(g, copy);
                map[c] = copy;
                sources.Add(c);
            }
            foreach (Transform child in st.children) CloneTree(child.gameObject, g.transform, map, sources);
            return g;
        }

        // every field of the class and its bases below stopAt
        static void CopyFields(object from, object to, Type stopAt, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != stopAt; t = t.BaseType)
                foreach (FieldInfo f in Fields(t))
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static FieldInfo[] Fields(Type t)
        {
            FieldInfo[] list;
            if (!fields.TryGetValue(t, out list))
                fields[t] = list = t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return list;
        }

        // objects of the cloned tree become their clones; arrays, lists, dictionaries and the engine's own
        // plain classes are copied; anything else is shared
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v is Delegate) return v;
            Type t = v.GetType();
            if (t.IsValueType) return v;
            object copy;
            if (map.TryGetValue(v, out copy)) return copy;
            if (v is Object) return v;
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                Array a = (Array)v;
                Array c = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = c;
                for (int i = 0; i < a.Length; i++) c.SetValue(CopyValue(a.GetValue(i), map), i);
                return c;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList c = (IList)Activator.CreateInstance(t);
                map[v] = c;
                foreach (object x in (IList)v) c.Add(CopyValue(x, map));
                return c;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary c = (IDictionary)Activator.CreateInstance(t);
                map[v] = c;
                foreach (DictionaryEntry e in (IDictionary)v) c[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
                return c;
            }
            if (t.Assembly == typeof(Object).Assembly && t.IsClass)
            {
                copy = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = copy;
                CopyFields(v, copy, null, map);
                return copy;
            }
            return v;
        }
    }
}
