// Stand-in for the Unity engine: AssetBundle and AssetBundleManifest. The bundles' contents are not here: a bundle
// hands back a named placeholder of the asked type (Placeholders.Blank: a GameObject is a placeholder prefab that
// carries the game's behaviour of that name), and a manifest knows no dependencies.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        AssetBundle() { }

        static AssetBundle open(string name)
        {
            AssetBundle b = new AssetBundle();
            b.name = name ?? string.Empty;
            loaded.Add(b);
            return b;
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return binary == null ? null : open("memory");
        }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

        /// <summary>The placeholder asset of that name and type, made once and then given again.</summary>
        public Object LoadAsset(string name, Type type)
        {
            if (destroyed) return null;
            string key = type.FullName + ":" + name;
            Object a;
            if (assets.TryGetValue(key, out a) && a) return a;
            a = Placeholders.Blank(type, name);
            if (a == null) return null;
            assets[key] = a;
            return a;
        }

        /// <summary>Unloads the bundle; with true the assets loaded from it are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (Object a in assets.Values) DestroyImmediate(a);
            assets.Clear();
            loaded.Remove(this);
            destroyed = true;
        }
    }

    public class AssetBundleManifest : Object
    {
        public string[] GetAllDependencies(string assetBundleName) { return new string[0]; }
    }
}
