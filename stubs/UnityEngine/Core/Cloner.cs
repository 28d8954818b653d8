// Stand-in for the Unity engine: Instantiate's copy of an object tree (PLAN.md).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null) return (Object)original.GetType().GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = copyTree(go, map);
            copy.name = go.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) copyFields((Component)pair.Key, (Component)pair.Value, map);
            if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
            bool was = false;
            Engine.ActiveChanged(copy, was);
            if (original is Component) return map[original];
            return copy;
        }

        static GameObject copyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name, false);
            dst.activeSelfFlag = false;
            dst.tag = src.tag; dst.layer = src.layer; dst.placeholder = src.placeholder;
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
                map[c] = n;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = copyTree(child.gameObject, map);
                cc.transform.parentT = dst.transform;
                dst.transform.children.Add(cc.transform);
            }
            dst.activeSelfFlag = src.activeSelfFlag;
            return dst;
        }

        static void copyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && t.Assembly == typeof(Object).Assembly) continue;
                    object v = f.GetValue(src);
                    Object o = v as Object;
                    if (!ReferenceEquals(o, null) && map.TryGetValue(o, out Object mapped)) v = mapped;
                    f.SetValue(dst, v);
                }
            }
        }
    }
}
