// Stand-in for the Unity engine: the object registry and the frame loop.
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
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly HashSet<Object> keep = new HashSet<Object>();
        static readonly List<Action> actions = new List<Action>();
        static readonly List<Action> endOfFrame = new List<Action>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        public static int FrameCount { get; private set; }

        /// <summary>Roots of the scene's hierarchy, in creation order (prefab assets are not among them).</summary>
        public static IList<Transform> Roots { get { return roots.AsReadOnly(); } }

        /// <summary>Runs an action on the next frame, after Update (stand-ins hand results back on the frame loop).</summary>
        public static void Post(Action a) { lock (actions) actions.Add(a); }

        /// <summary>Runs an action at the end of this frame, after the destroys (a scene load).</summary>
        internal static void AtEndOfFrame(Action a) { endOfFrame.Add(a); }

        // ---- registry ----
        internal static void Register(GameObject go) { roots.Add(go.transform); }
        internal static void Root(Transform t) { if (!roots.Contains(t)) roots.Add(t); }
        internal static void Unroot(Transform t) { roots.Remove(t); }

        // The walks below run no game code, so they go over the lists themselves, not copies.
        static int objectCount = 16;
        internal static List<GameObject> All()
        {
            List<GameObject> list = new List<GameObject>(objectCount);
            foreach (Transform r in roots) walk(r, list);
            objectCount = Math.Max(16, list.Count);
            return list;
        }
        internal static void walk(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform c in t.children) walk(c, list);
        }

        // ---- every component by its class ----
        // FindObjectsOfType asks these first: when at most one component of the scene answers, it is the answer
        // (order cannot differ); otherwise the scene is walked in its order.
        static readonly Dictionary<Type, List<Component>> byClass = new Dictionary<Type, List<Component>>();
        static readonly Dictionary<Type, List<Type>> classesOf = new Dictionary<Type, List<Type>>();
        static readonly Dictionary<Type, int> purgeAt = new Dictionary<Type, int>();

        internal static void Track(Component c)
        {
            if (c.tracked || c is Transform) return;
            c.tracked = true;
            Type k = c.GetType();
            if (!byClass.TryGetValue(k, out List<Component> list))
            {
                byClass[k] = list = new List<Component>();
                purgeAt[k] = 64;
                foreach (KeyValuePair<Type, List<Type>> q in classesOf) if (q.Key.IsAssignableFrom(k)) q.Value.Add(k);
            }
            list.Add(c);
            if (list.Count >= purgeAt[k])
            {
                list.RemoveAll(x => x.destroyed);
                purgeAt[k] = Math.Max(64, list.Count * 2);
            }
        }

        /// <summary>The components of that type that a walk of the scene would find, in no set order.</summary>
        internal static List<Component> Live(Type type, bool includeInactive)
        {
            if (!classesOf.TryGetValue(type, out List<Type> classes))
            {
                classesOf[type] = classes = new List<Type>();
                foreach (Type k in byClass.Keys) if (type.IsAssignableFrom(k)) classes.Add(k);
            }
            List<Component> found = new List<Component>();
            foreach (Type k in classes)
                foreach (Component c in byClass[k])
                {
                    if (c.destroyed || c.go == null) continue;
                    GameObject g = c.go;
                    if (includeInactive ? !inScene(g) : !g.activeInHierarchy || !inScene(g)) continue;
                    if (includeInactive || !(c is Behaviour) || ((Behaviour)c).enabledFlag) found.Add(c);
                }
            return found;
        }

        static bool inScene(GameObject g)
        {
            if (g.destroyed) return false;
            Transform t = g.transform;
            while (t.parentT != null) t = t.parentT;
            return !t.gameObject.destroyed && roots.Contains(t);
        }

        // ---- components ----
        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || type.IsAbstract || go.destroyed || !typeof(Component).IsAssignableFrom(type)) return null;
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            return c;
        }

        /// <summary>Puts a made component on its object and wakes it if the object is active.</summary>
        internal static void Attach(GameObject go, Component c)
        {
            foreach (RequireComponent r in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && findOn(go, r.m_Type0) == null) AddComponent(go, r.m_Type0);
            c.attach(go);
            go.components.Add(c);
            Track(c);
            MonoBehaviour m = c as MonoBehaviour;
            if (m != null) refresh(m);
        }

        static Component findOn(GameObject go, Type type)
        {
            foreach (Component c in go.components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        internal static Component GetComponent(GameObject go, Type type)
        {
            if (type == null) return null;
            Component found = findOn(go, type);
            if (found != null) return found;
            // On a placeholder, a missing component of a type that Placeholders.CanAdd accepts is
            // made and added on the spot, whereas Unity's GetComponent never adds a component and
            // gives null.
            if (go.placeholder && !go.destroyed && Placeholders.CanAdd(type)) return Placeholders.Add(go, type, 0);
            return null;
        }

        internal static List<Component> Collect(GameObject go, Type type, bool includeInactive, bool down)
        {
            List<Component> found = new List<Component>();
            if (type == null) return found;
            if (!down) { add(go, type, found); return found; }
            collectDown(go.transform, type, includeInactive, found);
            return found;
        }
        static void collectDown(Transform t, Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !t.gameObject.activeChain) return;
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

        /// <summary>After an object's activeInHierarchy may have changed: Awake, OnEnable or OnDisable down its tree.</summary>
        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (was == go.activeInHierarchy) return;
            List<GameObject> tree = new List<GameObject>();
            walk(go.transform, tree);
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour m = c as MonoBehaviour;
                    if (m == null) continue;
                    refresh(m);
                    if (!g.activeInHierarchy) StopAllCoroutines(m);
                }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.enabledFlag == value) return;
            b.enabledFlag = value;
            MonoBehaviour m = b as MonoBehaviour;
            if (m != null) refresh(m);
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object and enabled flag.
        static void refresh(MonoBehaviour m)
        {
            bool active = !m.destroyed && m.go != null && !m.go.destroyed && m.go.activeInHierarchy;
            if (active && !m.awoken)
            {
                m.awoken = true;
                call(m, "Awake");
                active = !m.destroyed && m.go.activeInHierarchy;
            }
            bool want = active && m.enabledFlag;
            if (want && !m.live) { m.live = true; call(m, "OnEnable"); }
            else if (!want && m.live) { m.live = false; call(m, "OnDisable"); }
        }

        // ---- destroy ----
        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (t > 0f) timedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
            else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.activeSelfFlag && go.activeInHierarchy)
                {
                    // OnDisable down the tree first, as when the object goes inactive.
                    go.activeSelfFlag = false;
                    ActiveChanged(go, true);
                }
                foreach (Transform c in go.transform.children.ToArray()) DestroyNow(c.gameObject);
                foreach (Component c in go.components.ToArray()) destroyComponent(c);
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform); else roots.Remove(go.transform);
                go.destroyed = true;
                keep.Remove(go);
                return;
            }
            Component comp = obj as Component;
            if (comp is Transform) { Debug.LogError("Can't destroy Transform component of " + comp.name); return; }
            if (comp != null) { destroyComponent(comp); comp.go?.components.Remove(comp); return; }
            obj.destroyed = true;
        }

        static void destroyComponent(Component c)
        {
            if (c.destroyed) return;
            MonoBehaviour m = c as MonoBehaviour;
            if (m != null)
            {
                if (m.live) { m.live = false; call(m, "OnDisable"); }
                if (m.awoken) call(m, "OnDestroy");
                StopAllCoroutines(m);
                CancelInvoke(m, null);
            }
            c.destroyed = true;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Given a child or one of its components, this keeps the child's whole root tree.
            // Unity instead only warns that DontDestroyOnLoad works on root objects and lets a
            // child be unloaded with its scene.
            if (go != null) keep.Add(go.transform.root.gameObject);
        }

        /// <summary>Destroys every root not kept with DontDestroyOnLoad (a scene load).</summary>
        public static void UnloadScene()
        {
            foreach (Transform r in roots.ToArray())
                if (!keep.Contains(r.gameObject)) DestroyNow(r.gameObject);
        }

        // ---- instantiate ----
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            return Cloner.Clone(original, parent, worldPositionStays, position, rotation);
        }

        // ---- finding ----
        internal static Object[] FindObjectsOfType(Type type, bool includeInactive = false)
        {
            // Unity does not promise any order for FindObjectsOfType. Here a result of one match
            // or none comes straight from the byClass index, and a larger result comes from a walk
            // of the roots, so it follows root creation order and then child order.
            if (typeof(Component).IsAssignableFrom(type) && !type.IsAssignableFrom(typeof(Transform)))
            {
                List<Component> live = Live(type, includeInactive);
                if (live.Count <= 1) return live.ToArray();
            }
            List<Object> found = new List<Object>();
            foreach (GameObject go in All())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c) && (includeInactive || !(c is Behaviour) || ((Behaviour)c).enabledFlag)) found.Add(c);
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
                    GameObject g = path.StartsWith("/") ? (r.name == first ? r.gameObject : null) : findByName(r, first);
                    if (g != null) return g;
                }
                else if (r.name == first)
                {
                    Transform t = r.Find(p.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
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
                else foreach (Transform c in cur.children) if (c.name == part && !c.gameObject.destroyed) { next = c; break; }
                // A placeholder makes a missing child on request unless that name is listed in
                // absent, whereas Unity's Transform.Find never creates objects and returns null
                // for a name it does not find.
                if (next == null && cur.gameObject.placeholder && part != ".." && Array.IndexOf(cur.gameObject.absent.Split(','), part) < 0) next = Placeholders.MakeChild(cur, part);
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }

        // ---- messages ----
        internal static void SendMessage(GameObject go, string method, object value, bool require)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed && find(c.GetType(), method).Length > 0) { received = true; call(c, method, value); }
            if (require && !received) Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        static MethodInfo[] find(Type type, string method)
        {
            if (!methods.TryGetValue(type, out Dictionary<string, MethodInfo[]> byName))
                methods[type] = byName = new Dictionary<string, MethodInfo[]>();
            if (byName.TryGetValue(method, out MethodInfo[] found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly))
                    if (m.Name == method && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters && (m.GetParameters().Length == 0 || !m.GetParameters()[0].ParameterType.IsByRef)) list.Add(m);
            return byName[method] = list.ToArray();
        }

        /// <summary>Calls a method by name on a component, with no argument or one, as Unity's messages do;
        /// returns what it returns. An exception in it is logged, as Unity does, and the caller goes on.</summary>
        public static object call(object target, string method, object arg = null)
        {
            if (target == null) return null;
            MethodInfo[] ms = find(target.GetType(), method);
            if (ms.Length == 0) return null;
            MethodInfo best = null;
            object[] args = null;
            foreach (MethodInfo m in ms)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType || ps[0].HasDefaultValue : ps[0].ParameterType.IsInstanceOfType(arg)))
                {
                    if (arg != null || best == null) { best = m; args = new object[] { arg ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) }; }
                    if (arg != null) break;
                }
                else if (ps.Length == 0 && (best == null || (arg == null && args != null))) { best = m; args = null; }
            }
            if (best == null) return null;
            try { return best.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.go == null || !owner.go.activeInHierarchy || owner.destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { routine = routine, owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            if (!step(c, null)) finish(c);
            return c;
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.ToArray()) if (c.owner == owner) finish(c);
        }
        static void finish(Coroutine c) { c.done = true; coroutines.Remove(c); }

        // Advances a coroutine until it yields something that waits; false when it has finished.
        static bool step(Coroutine c, string phase)
        {
            while (c.stack.Count > 0 && !c.done)
            {
                if (c.wait != null && !ready(c, phase)) return true;
                c.wait = null;
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); return false; }
                if (c.done) return false;
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator && !(y is CustomYieldInstruction)) { c.stack.Push((IEnumerator)y); continue; }
                if (y is WaitForSeconds) c.waitUntil = Time.time + ((WaitForSeconds)y).seconds - 1e-4f;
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
                if (c.owner == null || c.owner.destroyed || !c.owner.go.activeInHierarchy) { finish(c); continue; }
                if (!step(c, phase)) { finish(c); resumeWaiters(c, phase); }
            }
        }

        // A coroutine that waited for one that has just finished goes on in the same phase, as in Unity.
        static void resumeWaiters(Coroutine done, string phase)
        {
            foreach (Coroutine w in coroutines.ToArray())
                if (ReferenceEquals(w.wait, done) && !w.done && !step(w, phase)) { finish(w); resumeWaiters(w, phase); }
        }

        // ---- invoke ----
        sealed class Invocation { public MonoBehaviour owner; public string method; public float at; public float repeat; }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            // A name that matches no method is accepted here and later does nothing, because call
            // finds no method for it, whereas Unity logs an error when Invoke is given such a
            // name.
            invocations.Add(new Invocation { owner = owner, method = method, at = Time.time + time - 1e-4f, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invocations.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }
        static void runInvokes()
        {
            foreach (Invocation i in invocations.ToArray())
            {
                if (Time.time < i.at || !invocations.Contains(i)) continue;
                if (i.owner == null || i.owner.destroyed) { invocations.Remove(i); continue; }
                if (i.repeat >= 0f) i.at += Math.Max(i.repeat, Time.FrameSeconds / 2f); else invocations.Remove(i);
                call(i.owner, i.method);
            }
        }

        // ---- the frame ----
        /// <summary>Hooks that systems outside the component loop (physics, tweens) run each fixed step, after FixedUpdate.</summary>
        public static event Action FixedStep;

        /// <summary>Runs one frame: Start, fixed steps (FixedUpdate and physics), Update, posted actions,
        /// coroutines, Invoke, LateUpdate, OnGUI, end of frame, destroys, a scene load.</summary>
        public static void Frame()
        {
            FrameCount++;
            Time.advance();
            for (int pass = 0; pass < 4; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour m in behaviours())
                {
                    if (m.started || !m.live) continue;
                    m.started = any = true;
                    IEnumerator r = call(m, "Start") as IEnumerator;
                    if (r != null) StartCoroutine(m, r);
                }
                if (!any) break;
            }
            while (Time.fixedStep())
            {
                message("FixedUpdate");
                try { FixedStep?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
            }
            Time.fixedDone();
            message("Update");
            Action[] posted;
            lock (actions) { posted = actions.ToArray(); actions.Clear(); }
            run(posted);
            runInvokes();
            runCoroutines(null);
            message("LateUpdate");
            // OnGUI runs once a frame here, with no GUI events or layout pass, whereas Unity can
            // call it several times a frame, once for each GUI event.
            message("OnGUI");
            runCoroutines("end");
            foreach (KeyValuePair<float, Object> d in timedDestroy.ToArray())
                if (Time.time >= d.Key) { timedDestroy.Remove(d); if (!pendingDestroy.Contains(d.Value)) pendingDestroy.Add(d.Value); }
            Object[] doomed = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (Object o in doomed) DestroyNow(o);
            Action[] last = endOfFrame.ToArray();
            endOfFrame.Clear();
            run(last);
        }

        static void run(Action[] list)
        {
            foreach (Action a in list)
            {
                try { a(); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        static void message(string method)
        {
            foreach (MonoBehaviour m in behaviours())
                if (m.started && m.live && !m.destroyed) call(m, method);
        }

        // The live behaviours of the active objects, in the scene's order (an inactive object's subtree is skipped).
        static int behaviourCount = 16;
        static List<MonoBehaviour> behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>(behaviourCount);
            foreach (Transform r in roots)
                if (!r.gameObject.asset) activeBehaviours(r, list);
            behaviourCount = Math.Max(16, list.Count);
            return list;
        }
        static void activeBehaviours(Transform t, List<MonoBehaviour> list)
        {
            GameObject go = t.gameObject;
            if (!go.activeSelfFlag) return;
            if (!go.destroyed)
                foreach (Component c in go.components)
                {
                    MonoBehaviour m = c as MonoBehaviour;
                    if (m != null && m.live && !m.destroyed) list.Add(m);
                }
            foreach (Transform c in t.children) activeBehaviours(c, list);
        }
    }
}
