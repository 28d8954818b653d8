// Stand-in for the Unity engine: Instantiate's copy of an object tree. The game's components get
// their saved (serialized) fields copied, as Unity copies a prefab; the stand-ins' components copy all their
// fields of values, engine objects, arrays, lists and [Serializable] classes. Arrays, lists and those classes
// are copied, not shared; references into the copied tree are re-pointed to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Builds the copy in two passes that share one map from each source object to its copy:
    /// copyTree first creates every GameObject, Transform and component so that the map is
    /// complete, and only then does copyFields fill in component fields, so references to any
    /// object in the tree, even one copied later, resolve to its copy. The copy is then parented or
    /// made a root; it keeps the source's world pose unless it is given a parent without
    /// worldPositionStays.
    /// </summary>
    static class Cloner
    {
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly object skip = new object();

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
            {
                // Any other object is copied with MemberwiseClone, so arrays, lists and class
                // instances it holds stay shared with the original; Unity's Instantiate instead
                // copies a ScriptableObject's serialized fields into a new instance.
                Object o = (Object)original.GetType().GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                o.name = original.name + "(Clone)";
                return o;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = copyTree(go, map);
            copy.name = go.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) copyFields((Component)pair.Key, (Component)pair.Value, map);
            Transform src = go.transform, dst = copy.transform;
            Vector3 wp = src.position;
            Quaternion wr = src.rotation;
            if (parent != null)
            {
                dst.parentT = parent;
                parent.children.Add(dst);
            }
            else Engine.Root(dst);
            if (parent == null || worldPositionStays) { dst.position = wp; dst.rotation = wr; }
            if (position.HasValue) { dst.position = position.Value; dst.rotation = rotation.Value; }
            Engine.ActiveChanged(copy, false);
            if (original is Component) return map[original];
            return copy;
        }

        static GameObject copyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name, false);
            dst.tag = src.tag; dst.layer = src.layer; dst.placeholder = src.placeholder; dst.absent = src.absent;
            dst.activeSelfFlag = src.activeSelfFlag;
            map[src] = dst; map[src.transform] = dst.transform;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.attach(dst);
                if (n is Behaviour) ((Behaviour)n).enabledFlag = ((Behaviour)c).enabledFlag;
                dst.components.Add(n);
                Engine.Track(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children)
            {
                if (child.gameObject.destroyed) continue;
                GameObject cc = copyTree(child.gameObject, map);
                cc.transform.parentT = dst.transform;
                dst.transform.children.Add(cc.transform);
            }
            return dst;
        }

        static void copyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool game = Placeholders.IsGame(t);
                foreach (FieldInfo f in t.GetFields(AnyInstance))
                {
                    if (f.IsInitOnly || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (game && !Placeholders.Serialized(f)) continue;
                    object v = copy(f.GetValue(src), map, 0);
                    if (v != skip) f.SetValue(dst, v);
                }
            }
        }

        static object copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            Object o = v as Object;
            if (!ReferenceEquals(o, null)) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = v.GetType();
            if (t.IsArray)
            {
                Array a = (Array)((Array)v).Clone();
                for (int i = 0; i < a.Length; i++) { object e = copy(a.GetValue(i), map, depth + 1); if (e != skip) a.SetValue(e, i); }
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) { object c = copy(e, map, depth + 1); list.Add(c == skip ? e : c); }
                return list;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false) || typeof(Delegate).IsAssignableFrom(t) || depth > 4) return skip;
            object clone = t.GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
            for (Type k = t; k != null && k != typeof(object); k = k.BaseType)
                foreach (FieldInfo f in k.GetFields(AnyInstance))
                {
                    object fv = f.GetValue(clone);
                    if (fv == null || fv is string || fv.GetType().IsValueType) continue;
                    object nv = copy(fv, map, depth + 1);
                    if (nv != skip && !ReferenceEquals(nv, fv)) f.SetValue(clone, nv);
                }
            return clone;
        }
    }
}
