// Stand-in for the Unity engine's player loop, the host side of the engine stand-in: the scene
// registry, messages by name, coroutines, Invoke, Destroy, level loading, Instantiate's copy, and
// the one frame-loop entry (Frame, Run) that the host example and the tests drive. Every effect
// prints one tagged line through Print and is kept in Log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done;
    }

    public static class Engine
    {
        /// <summary>
        /// Each Frame advances time by exactly this step and runs one FixedUpdate pass, unlike
        /// Unity, whose frame time varies and whose FixedUpdate runs zero or more times per frame
        /// on its own timestep.
        /// </summary>
        public const float Step = 1f / 60f;
        internal static double now;
        internal static int frameCount;
        internal static bool loading;
        internal static int? pendingLevel;
        internal static string typed;
        internal static List<GameObject> objects = new List<GameObject>();
        static List<Behaviour> behaviours = new List<Behaviour>();
        static List<Coroutine> routines = new List<Coroutine>();
        static List<KeyValuePair<MonoBehaviour, KeyValuePair<string, double>>> invokes = new List<KeyValuePair<MonoBehaviour, KeyValuePair<string, double>>>();
        static List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Every printed line, in order.</summary>
        public static List<string> Log = new List<string>();
        public static Action<string> Output = Console.WriteLine;
        public static void Print(string line) { Log.Add(line); Output(line); }

        /// <summary>The objects of the running scene, in creation order.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

        // ---- host API ----
        public static void RegisterScene(int index, Action build) { scenes[index] = build; }
        public static void RegisterAsset(string path, Object asset) { assets[path] = asset; }

        /// <summary>Takes a root object out of the scene: it becomes an asset that Instantiate copies.</summary>
        public static GameObject MakePrefab(GameObject root)
        {
            foreach (GameObject go in Tree(root))
            {
                go.inScene = false;
                objects.Remove(go);
                foreach (Component c in go.components) if (c is Behaviour b) behaviours.Remove(b);
            }
            return root;
        }

        public static void LoadScene(int index)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keep) DestroyNow(go);
            int first = objects.Count;
            loading = true;
            try { scenes[index](); }
            finally { loading = false; }
            Wake(objects.GetRange(first, objects.Count - first));
        }

        public static void Key(KeyCode key, bool pressed) { Input.SetKey(key, pressed); }
        public static void Mouse(Vector3 position, bool pressed) { Input.SetMouse(position, pressed); }
        public static void Touches(Touch[] touches) { Input.touchList = touches; }
        public static void Type(string text) { typed = text; }

        /// <summary>Runs the given seconds of 1/60 s frames.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Step); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            now += Step;
            frameCount++;
            foreach (Behaviour b in LiveBehaviours())
                if (!b.started && b.enabled && Alive(b)) { b.started = true; Send(b, "Start"); }
            Phase("FixedUpdate");
            Phase("Update");
            foreach (var call in invokes.ToArray())
                if (now >= call.Value.Value - 1e-6 && invokes.Remove(call) && !call.Key.destroyed) Send(call.Key, call.Value.Key);
            Resume(false);
            Phase("LateUpdate");
            GUI.BeginFrame();
            Phase("OnGUI");
            GUI.EndFrame();
            Resume(true);
            foreach (var d in doomed.ToArray())
                if (now >= d.Value - 1e-6 && doomed.Remove(d)) DestroyNow(d.Key);
            routines.RemoveAll(r => r.done);
            typed = null;
            Input.EndFrame();
            if (pendingLevel.HasValue)
            {
                int level = pendingLevel.Value;
                pendingLevel = null;
                LoadScene(level);
            }
        }

        static void Phase(string message)
        {
            foreach (Behaviour b in LiveBehaviours())
                if (b.started && b.enabled && Alive(b)) Send(b, message);
        }

        static Behaviour[] LiveBehaviours() { return behaviours.FindAll(Alive).ToArray(); }
        static bool Alive(Behaviour b) { return !b.destroyed && b.awoken && b.owner.inScene && b.owner.activeInHierarchy; }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
                foreach (GameObject go in Tree(child.gameObject)) yield return go;
        }

        /// <summary>The root and its descendants that are active in themselves.</summary>
        static List<GameObject> ActiveTree(GameObject root)
        {
            List<GameObject> list = new List<GameObject> { root };
            foreach (Transform child in root.transform.children.ToArray())
                if (child.gameObject.active) list.AddRange(ActiveTree(child.gameObject));
            return list;
        }

        // ---- scene membership ----
        internal static void Register(GameObject go)
        {
            go.inScene = true;
            objects.Add(go);
        }

        internal static void Added(Component c)
        {
            if (!(c is Behaviour b)) return;
            behaviours.Add(b);
            if (!loading && c.owner.activeInHierarchy) WakeOne(b);
        }

        static void Wake(List<GameObject> list)
        {
            foreach (GameObject go in list)
                if (go.inScene && !go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is Behaviour b && !b.awoken && !b.destroyed && go.activeInHierarchy) WakeOne(b);
        }

        static void WakeOne(Behaviour b)
        {
            b.awoken = true;
            Send(b, "Awake");
            if (b.enabled && !b.destroyed && b.owner.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (loading) return;
            foreach (GameObject g in ActiveTree(go))
                foreach (Component c in g.components.ToArray())
                {
                    if (!(c is Behaviour b) || b.destroyed) continue;
                    if (active)
                    {
                        if (!g.activeInHierarchy) continue;
                        if (!b.awoken) WakeOne(b);
                        else if (b.enabled) Send(b, "OnEnable");
                    }
                    else if (b.awoken)
                    {
                        routines.ForEach(r => { if (r.owner == b) r.done = true; });
                        if (b.enabled) Send(b, "OnDisable");
                    }
                }
        }

        // ---- messages ----
        static MethodInfo Method(Type type, string name, int args)
        {
            string key = type.FullName + ":" + name + ":" + args;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == args) { found = m; break; }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls the named method, any access level, with no argument or with the one given.</summary>
        internal static bool Send(Component target, string name, object arg = null)
        {
            MethodInfo m = (arg != null ? Method(target.GetType(), name, 1) : null) ?? Method(target.GetType(), name, 0);
            if (m == null) return false;
            try { m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return true;
        }

        internal static object Call(Component target, string name)
        {
            MethodInfo m = Method(target.GetType(), name, 0);
            try { return m.Invoke(target, null); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        static void Report(Exception e) { Print("ERROR: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
            routines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { c.done = true; return; }
            c.wait = c.routine.Current;
            c.frame = frameCount;
            if (c.wait is WaitForSeconds w) c.until = now + w.seconds;
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.owner.activeInHierarchy) { c.done = true; continue; }
                bool ready;
                // A yielded Coroutine falls through to the last case and resumes on the next
                // frame, unlike Unity, which holds the caller until that coroutine finishes.
                if (c.wait is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame) ready = false;
                else if (c.wait is WaitForSeconds) ready = now >= c.until - 1e-6;
                else if (c.wait is WWW www) ready = www.isDone;
                else ready = c.frame < frameCount;
                if (ready) Advance(c);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            routines.ForEach(r => { if (r.owner == owner && r.name == name) r.done = true; });
        }

        internal static void Invoke(MonoBehaviour owner, string name, float time)
        {
            invokes.Add(new KeyValuePair<MonoBehaviour, KeyValuePair<string, double>>(owner, new KeyValuePair<string, double>(name, now + time)));
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.Key, owner) && i.Value.Key == name);
        }

        // ---- Destroy and Instantiate ----
        internal static void Destroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null)) doomed.Add(new KeyValuePair<Object, double>(obj, now + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) ActiveChanged(go, false);
                foreach (GameObject g in Tree(go))
                {
                    foreach (Component c in g.components.ToArray()) Drop(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.SetParentKeepLocal(null);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.awoken && b.enabled && c.owner.activeInHierarchy) Send(b, "OnDisable");
                Drop(c);
                c.owner.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Drop(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.awoken) Send(b, "OnDestroy");
                behaviours.Remove(b);
                routines.ForEach(r => { if (r.owner == b) r.done = true; });
                invokes.RemoveAll(i => ReferenceEquals(i.Key, b));
            }
            c.destroyed = true;
        }

        /// <summary>
        /// Copies a game object with its children and components: field values are copied, and
        /// references to objects inside the copied hierarchy point at the copies.
        /// </summary>
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return original.CloneFields();
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            // Only the position is taken in world space; rotation stays the source's local angles,
            // so a copy of a child under a rotated parent differs from Unity, which gives the
            // clone the source's world rotation.
            copy.transform.localPosition = source.transform.position;
            foreach (Object o in map.Values) if (o is Component c && !(c is Transform)) Remap(c, map);
            List<GameObject> added = new List<GameObject>(Tree(copy));
            foreach (GameObject g in added)
            {
                Register(g);
                foreach (Component c in g.components) if (c is Behaviour b) behaviours.Add(b);
            }
            if (!loading) Wake(added);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, false) { active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.SetParentKeepLocal(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component k = (Component)c.CloneFields();
                k.owner = copy;
                if (k is Behaviour b) { b.awoken = false; b.started = false; }
                copy.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    // Only direct Object fields and Object arrays are redirected to the copies;
                    // references held in a List or in a nested serializable class keep pointing at
                    // the originals, unlike Unity, which remaps those too.
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                    else if (value is Array array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        Array fresh = (Array)array.Clone();
                        for (int i = 0; i < fresh.Length; i++)
                            if (fresh.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) fresh.SetValue(m, i);
                        f.SetValue(c, fresh);
                    }
                }
        }
    }

    public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitForEndOfFrame { }
}
