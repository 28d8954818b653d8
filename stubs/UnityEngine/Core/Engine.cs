// Stand-in for the Unity engine: the object registry and the frame loop (PLAN.md, the engine stand-in).
// Plain, single-threaded and deterministic: the Player (stubs/Player) calls Engine.Frame() once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static readonly List<Transform> roots = new List<Transform>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> timedDestroy = new List<KeyValuePair<float, Object>>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly HashSet<Object> keep = new HashSet<Object>();
        static readonly List<Action> actions = new List<Action>();

        /// <summary>The frames run so far.</summary>
        public static int FrameCount { get; private set; }

        /// <summary>Roots of the hierarchy, in creation order.</summary>
        public static IList<Transform> Roots { get { return roots.AsReadOnly(); } }

        /// <summary>Runs an action on the next frame (used by stand-ins that hand results back on the frame loop).</summary>
        public static void Post(Action a) { lock (actions) actions.Add(a); }

        // ---- registry ----
        internal static void Register(GameObject go) { roots.Add(go.transform); }
        internal static void Root(Transform t) { if (!roots.Contains(t)) roots.Add(t); }
        internal static void Unroot(Transform t) { roots.Remove(t); }
        internal static int RootIndex(Transform t) { return roots.IndexOf(t); }

        internal static IEnumerable<GameObject> All()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (Transform r in roots.ToArray()) walk(r, list);
            return list;
        }
        static void walk(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform c in t.children.ToArray()) walk(c, list);
        }

        internal static Type FindType(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(name, false);
                if (t != null) return t;
            }
            return null;
        }

        // ---- components ----
        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || type.IsAbstract) return null;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.attach(go);
            go.components.Add(c);
            if (go.activeInHierarchy) awake(c);
            return c;
        }

        internal static Component GetComponent(GameObject go, Type type)
        {
            if (type == null) return null;
            foreach (Component c in go.components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        internal static List<Component> Collect(GameObject go, Type type, bool includeInactive, bool down, bool up)
        {
            List<Component> found = new List<Component>();
            if (type == null) return found;
            if (up)
            {
                for (Transform t = go.transform; t != null; t = t.parentT)
                    if (includeInactive || t.gameObject.activeInHierarchy) add(t.gameObject, type, found);
                return found;
            }
            if (!down) { add(go, type, found); return found; }
            collectDown(go.transform, type, includeInactive, found);
            return found;
        }
        static void collectDown(Transform t, Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            add(t.gameObject, type, found);
            foreach (Transform c in t.children.ToArray()) collectDown(c, type, includeInactive, found);
        }
        static void add(GameObject go, Type type, List<Component> found)
        {
            foreach (Component c in go.components)
                if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
        }

        // ---- active and enabled ----
        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeSelfFlag == value) return;
            bool was = go.activeInHierarchy;
            go.activeSelfFlag = value;
            ActiveChanged(go, was);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now) return;
            List<GameObject> tree = new List<GameObject>();
            walk(go.transform, tree);
            foreach (GameObject g in tree)
            {
                if (now && !g.activeInHierarchy) continue;
                if (!now && !g.activeSelfFlag && g != go) continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (now) awake(c);
                    Behaviour b = c as Behaviour;
                    if (b != null && b.enabledFlag) call(c, now ? "OnEnable" : "OnDisable");
                }
            }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.enabledFlag == value) return;
            b.enabledFlag = value;
            if (b.gameObject != null && b.gameObject.activeInHierarchy) call(b, value ? "OnEnable" : "OnDisable");
        }

        static void awake(Component c)
        {
            MonoBehaviour m = c as MonoBehaviour;
            if (m == null) return;
            if (awoken.Add(m))
            {
                call(m, "Awake");
                if (m.enabledFlag && m.gameObject.activeInHierarchy && !m.destroyed) call(m, "OnEnable");
            }
        }

        // ---- destroy ----
        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            if (t > 0f) timedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
            else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform c in go.transform.children.ToArray()) DestroyNow(c.gameObject);
                foreach (Component c in go.components.ToArray()) destroyComponent(c);
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform); else roots.Remove(go.transform);
                go.destroyed = true;
                keep.Remove(go);
                return;
            }
            Component comp = obj as Component;
            if (comp != null) { destroyComponent(comp); comp.go.components.Remove(comp); return; }
            obj.destroyed = true;
        }

        static void destroyComponent(Component c)
        {
            if (c.destroyed) return;
            MonoBehaviour m = c as MonoBehaviour;
            if (m != null)
            {
                if (m.enabledFlag && m.gameObject.activeInHierarchy && awoken.Contains(m)) call(m, "OnDisable");
                if (awoken.Contains(m)) call(m, "OnDestroy");
                StopAllCoroutines(m);
                CancelInvoke(m, null);
                awoken.Remove(m); started.Remove(m);
            }
            c.destroyed = true;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) keep.Add(go.transform.root.gameObject);
        }

        /// <summary>Destroys every root not kept with DontDestroyOnLoad (a scene load).</summary>
        public static void UnloadScene()
        {
            foreach (Transform r in roots.ToArray())
                if (!keep.Contains(r.gameObject)) DestroyNow(r.gameObject);
        }

        // ---- instantiate ----
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            return Cloner.Clone(original, parent, worldPositionStays);
        }

        internal static void Place(Object copy, Vector3 position, Quaternion rotation)
        {
            Transform t = copy is GameObject ? ((GameObject)copy).transform : (copy as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
        }

        // ---- finding ----
        internal static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in All())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).enabledFlag)) found.Add(c);
            }
            return found.ToArray();
        }

        internal static GameObject FindGameObject(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string p = path.TrimStart('/');
            int slash = p.IndexOf('/');
            string first = slash < 0 ? p : p.Substring(0, slash);
            foreach (Transform r in roots.ToArray())
            {
                if (!r.gameObject.activeInHierarchy) continue;
                if (slash < 0)
                {
                    GameObject g = findByName(r, first);
                    if (g != null && (path.StartsWith("/") ? g.transform.parentT == null : true)) return g;
                }
                else if (r.name == first)
                {
                    Transform t = r.Find(p.Substring(slash + 1));
                    if (t != null) return t.gameObject;
                }
            }
            return null;
        }
        static GameObject findByName(Transform t, string name)
        {
            if (!t.gameObject.activeInHierarchy) return null;
            if (t.name == name) return t.gameObject;
            foreach (Transform c in t.children.ToArray()) { GameObject g = findByName(c, name); if (g != null) return g; }
            return null;
        }

        internal static Transform FindChild(Transform t, string path)
        {
            Transform cur = t;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                if (part == "..") next = cur.parentT;
                else foreach (Transform c in cur.children) if (c.name == part) { next = c; break; }
                if (next == null && cur.gameObject.placeholder) next = Placeholders.MakeChild(cur, part);
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }

        internal static GameObject FindWithTag(string tag)
        {
            foreach (GameObject g in All()) if (g.activeInHierarchy && g.tag == tag) return g;
            return null;
        }
        internal static GameObject[] FindAllWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject g in All()) if (g.activeInHierarchy && g.tag == tag) list.Add(g);
            return list.ToArray();
        }

        // ---- messages ----
        internal static void SendMessage(GameObject go, string method, object value, bool broadcast)
        {
            List<GameObject> targets = new List<GameObject>();
            if (broadcast) walk(go.transform, targets); else targets.Add(go);
            foreach (GameObject g in targets)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour) call(c, method, value);
        }

        /// <summary>Calls a method by name on a component, with no argument or one; returns what it returns.</summary>
        public static object call(object target, string method, object arg = null)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != method) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) return m.Invoke(target, null);
                    if (ps.Length == 1 && (arg == null || ps[0].ParameterType.IsInstanceOfType(arg))) return m.Invoke(target, new object[] { arg });
                }
            }
            return null;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            Coroutine c = new Coroutine { routine = routine, owner = owner };
            c.stack.Push(routine);
            if (!step(c, null)) c.done = true; else coroutines.Add(c);
            return c;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, string method, object value)
        {
            return StartCoroutine(owner, call(owner, method, value) as IEnumerator);
        }

        internal static void StopCoroutine(MonoBehaviour owner, object key)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner != owner) continue;
                if (ReferenceEquals(key, c) || ReferenceEquals(key, c.routine) || (key is string && c.methodName == (string)key))
                { c.done = true; coroutines.Remove(c); }
            }
        }
        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.ToArray()) if (c.owner == owner) { c.done = true; coroutines.Remove(c); }
        }

        // Advances a coroutine until it yields something that waits; false when it has finished.
        static bool step(Coroutine c, string phase)
        {
            while (c.stack.Count > 0)
            {
                if (c.wait != null && !ready(c, phase)) return true;
                c.wait = null;
                IEnumerator top = c.stack.Peek();
                if (!top.MoveNext()) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator && !(y is CustomYieldInstruction)) { c.stack.Push((IEnumerator)y); continue; }
                if (y is WaitForSeconds) c.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
                c.wait = y ?? waitFrame;
                c.waitFrame = FrameCount;
                return true;
            }
            return false;
        }
        static readonly object waitFrame = new object();

        static bool ready(Coroutine c, string phase)
        {
            object w = c.wait;
            if (w is WaitForEndOfFrame) return phase == "end";
            if (phase == "end") return false;
            if (w is WaitForFixedUpdate) return phase == "fixed";
            if (phase == "fixed") return false;
            if (w is WaitForSeconds) return Time.time >= c.waitUntil;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return c.waitFrame < FrameCount;
        }

        static void runCoroutines(string phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner == null || c.owner.destroyed) { c.done = true; coroutines.Remove(c); continue; }
                if (!c.owner.gameObject.activeInHierarchy) continue;
                if (!step(c, phase)) { c.done = true; coroutines.Remove(c); }
            }
        }

        // ---- invoke ----
        sealed class Invocation { public MonoBehaviour owner; public string method; public float at; public float repeat; }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invocations.Add(new Invocation { owner = owner, method = method, at = Time.time + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invocations.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invocations.Exists(i => i.owner == owner && (method == null || i.method == method));
        }

        // ---- the frame ----
        /// <summary>Hooks that systems outside the component loop (physics, tweens) run each fixed step.</summary>
        public static event Action FixedStep;

        /// <summary>Runs one frame: Start, FixedUpdate (and physics), Update, coroutines, Invoke, LateUpdate, end of frame, destroys.</summary>
        public static void Frame()
        {
            FrameCount++;
            Time.advance();
            List<MonoBehaviour> live = behaviours();
            foreach (MonoBehaviour m in live)
                if (started.Add(m)) call(m, "Start");
            live = behaviours();
            foreach (MonoBehaviour m in live) call(m, "FixedUpdate");
            FixedStep?.Invoke();
            runCoroutines("fixed");
            foreach (MonoBehaviour m in behaviours()) call(m, "Update");
            Action[] posted;
            lock (actions) { posted = actions.ToArray(); actions.Clear(); }
            foreach (Action a in posted) a();
            runCoroutines(null);
            foreach (Invocation i in invocations.ToArray())
            {
                if (Time.time < i.at || !invocations.Contains(i)) continue;
                if (i.repeat > 0f) i.at += i.repeat; else invocations.Remove(i);
                if (i.owner != null && !i.owner.destroyed) call(i.owner, i.method);
            }
            foreach (MonoBehaviour m in behaviours()) call(m, "LateUpdate");
            foreach (MonoBehaviour m in behaviours()) call(m, "OnGUI");
            runCoroutines("end");
            foreach (KeyValuePair<float, Object> d in timedDestroy.ToArray())
                if (Time.time >= d.Key) { timedDestroy.Remove(d); pendingDestroy.Add(d.Value); }
            foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
            pendingDestroy.Clear();
        }

        static List<MonoBehaviour> behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in All())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour m = c as MonoBehaviour;
                    if (m != null && m.enabledFlag && !m.destroyed) list.Add(m);
                }
            }
            return list;
        }
    }
}
