// Stand-in for the Unity engine: blank placeholders for the game's missing art (PLAN.md).
using System;
using System.Reflection;

namespace UnityEngine
{
    public static class Placeholders
    {
        /// <summary>A placeholder GameObject; one named like a MonoBehaviour class of the game carries it.</summary>
        public static GameObject Make(string name)
        {
            GameObject go = new GameObject(name, false);
            go.placeholder = true;
            Type t = findBehaviour(name);
            if (t != null) Engine.AddComponent(go, t);
            return go;
        }

        internal static Transform MakeChild(Transform parent, string name)
        {
            GameObject go = new GameObject(name, false);
            go.placeholder = true;
            go.transform.parentT = parent;
            parent.children.Add(go.transform);
            return go.transform;
        }

        static Type findBehaviour(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a == typeof(Object).Assembly) continue;
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                    if (t != null && !t.IsAbstract && typeof(MonoBehaviour).IsAssignableFrom(t) && string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase)) return t;
            }
            return null;
        }
    }
}
