// Stand-in for the Unity engine: Resources. Text files under the output's Resources/ (copied from
// src/Resources) load as TextAssets; any other asset, being missing art, loads as a blank placeholder of the
// asked type, held outside the scene: a GameObject is a placeholder prefab that Instantiate copies, with the saved
// values that a NAME.prefab text file beside it gives (Placeholders.Saved).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, List<Object>> loaded = new Dictionary<string, List<Object>>(StringComparer.OrdinalIgnoreCase);
        static readonly string[] textExtensions = { ".txt", ".bytes", ".json", "" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path) || type == null) return null;
            string key = path.Replace('\\', '/').Trim('/');
            if (!loaded.TryGetValue(key, out List<Object> assets)) loaded[key] = assets = new List<Object>();
            assets.RemoveAll(a => !a);
            foreach (Object a in assets)
            {
                if (type.IsInstanceOfType(a)) return a;
                if (a is GameObject && typeof(Component).IsAssignableFrom(type)) return ((GameObject)a).GetComponent(type);
            }
            Object o = null;
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                string file = find(key);
                if (file != null) o = new TextAsset(File.ReadAllBytes(file));
                else if (type == typeof(TextAsset)) return null;
            }
            string name = key.Substring(key.LastIndexOf('/') + 1);
            if (o == null) o = Placeholders.Blank(type == typeof(Object) ? guess(key) : type, name);
            if (o == null) return null;
            o.name = name;
            GameObject prefab = o as GameObject ?? (o as Component)?.gameObject;
            string saved = prefab == null ? null : find(key + ".prefab");
            if (saved != null) Placeholders.Saved(prefab, saved);
            assets.Add(prefab ?? o);
            return o;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object o in Engine.FindObjectsOfType(typeof(T), true)) found.Add((T)o);
            foreach (List<Object> assets in loaded.Values)
                foreach (Object a in assets) if (a is T && a) found.Add((T)a);
            return found.ToArray();
        }

        internal static string find(string key)
        {
            string root = Path.Combine(Application.dataPath, "Resources");
            foreach (string ext in textExtensions)
            {
                string f = Path.Combine(root, key + ext);
                if (File.Exists(f)) return f;
            }
            return null;
        }

        // The kind of a missing asset asked for without a type, from its folder (e.g. Texture/..., Sound/...).
        static Type guess(string key)
        {
            string k = key.ToLowerInvariant();
            string kind = k.Contains("texture") ? "Texture2D" : k.StartsWith("sound/") || k.StartsWith("audio/") || k.StartsWith("music/") ? "AudioClip"
                : k.Contains("material") ? "Material" : null;
            Type t = kind == null ? null : typeof(Object).Assembly.GetType("UnityEngine." + kind);
            return t ?? typeof(GameObject);
        }
    }
}
