// Stand-in for the Unity engine: blank placeholders for the game's missing art and prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Placeholders
    {
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        const int MaxDepth = 2;
        static Dictionary<string, Type> behaviours;
        static bool loaded;

        /// <summary>A placeholder GameObject at the root of the scene; one named like a MonoBehaviour class
        /// of the game (case aside) carries it, with its saved fields filled as its prefab's would be.</summary>
        public static GameObject Make(string name)
        {
            GameObject go = new GameObject(name, false);
            go.placeholder = true;
            Engine.Register(go);
            carry(go);
            string saved = Resources.find(name + ".prefab");
            if (saved != null) Saved(go, saved);
            return go;
        }

        /// <summary>A placeholder prefab held outside the scene (Resources): Instantiate copies it into the scene.</summary>
        internal static GameObject MakeAsset(string name)
        {
            GameObject go = new GameObject(name, false);
            go.placeholder = true;
            go.asset = true;
            carry(go);
            return go;
        }

        internal static Transform MakeChild(Transform parent, string name, bool carries = true)
        {
            GameObject go = new GameObject(name, false);
            go.placeholder = true;
            go.transform.parentT = parent;
            parent.children.Add(go.transform);
            go.layer = parent.gameObject.layer;
            if (carries) carry(go);
            return go.transform;
        }

        static void carry(GameObject go)
        {
            Type t = Behaviour(go.name);
            if (t != null) Add(go, t, 0);
        }

        /// <summary>Whether a placeholder's lookup may add this type: a concrete component class.</summary>
        internal static bool CanAdd(Type type)
        {
            return type != null && type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters
                && typeof(Component).IsAssignableFrom(type) && type != typeof(Transform);
        }

        /// <summary>Adds a component to a placeholder object with its null saved fields filled, then wakes it.</summary>
        internal static Component Add(GameObject go, Type type, int depth)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.attach(go);
            fill(c, go, depth);
            Engine.Attach(go, c);
            return c;
        }

        // Fills the game's null public or [SerializeField] fields of engine-object types, strings, arrays and
        // lists, as a prefab's saved fields would be: objects become placeholder children named after the field.
        static void fill(Component c, GameObject go, int depth)
        {
            for (Type t = c.GetType(); t != null && IsGame(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f) || f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    object v = null;
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                    else if (ft == typeof(GameObject)) v = child(go, f.Name).gameObject;
                    else if (ft == typeof(Transform)) v = child(go, f.Name);
                    else if (typeof(Component).IsAssignableFrom(ft))
                    {
                        if (!CanAdd(ft) || depth >= MaxDepth) continue;
                        GameObject g = child(go, f.Name).gameObject;
                        v = null;
                        foreach (Component k in g.components) if (!k.destroyed && ft.IsInstanceOfType(k)) { v = k; break; }
                        if (v == null) v = Add(g, ft, depth + 1);
                    }
                    else if (typeof(Object).IsAssignableFrom(ft) && ft != typeof(Object)) v = Blank(ft, f.Name);
                    // A plain [Serializable] class of the game or the engine (a curve): the prefab saves it, so it is never null.
                    else if (ft.IsClass && !ft.IsAbstract && (IsGame(ft) || ft.Assembly == typeof(Object).Assembly) && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null) v = Activator.CreateInstance(ft);
                    if (v != null) f.SetValue(c, v);
                }
            }
        }

        static Transform child(GameObject go, string name)
        {
            foreach (Transform t in go.transform.children) if (t.name == name) return t;
            return MakeChild(go.transform, name, false);
        }

        /// <summary>A class of the game's scripts (Unity's Assembly-CSharp), not of a stand-in.</summary>
        internal static bool IsGame(Type t) { return t.Assembly.GetName().Name == "Assembly-CSharp"; }

        /// <summary>A Unity-serialized field: public or [SerializeField], not static, readonly or [NonSerialized].</summary>
        internal static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
            Type ft = f.FieldType;
            if (typeof(Delegate).IsAssignableFrom(ft) || ft.IsPointer || ft.IsInterface) return false;
            return true;
        }

        /// <summary>A blank asset of an engine type (Texture2D, AudioClip, Material...), or a placeholder prefab.</summary>
        public static Object Blank(Type type, string name)
        {
            if (type == typeof(GameObject) || type == typeof(Object)) return MakeAsset(name);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (!CanAdd(type)) return null;
                GameObject go = MakeAsset(name);
                return Engine.GetComponent(go, type);
            }
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            Object o = null;
            ConstructorInfo best = null;
            foreach (ConstructorInfo c in type.GetConstructors(AnyInstance))
            {
                bool plain = true;
                foreach (ParameterInfo p in c.GetParameters())
                    if (!p.ParameterType.IsValueType && p.ParameterType != typeof(string)) plain = false;
                if (plain && (best == null || c.GetParameters().Length < best.GetParameters().Length)) best = c;
            }
            if (best != null)
            {
                ParameterInfo[] ps = best.GetParameters();
                object[] args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++) args[i] = ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : "";
                try { o = (Object)best.Invoke(args); } catch (TargetInvocationException) { }
            }
            if (o == null) o = (Object)RuntimeHelpers.GetUninitializedObject(type);
            o.name = name;
            return o;
        }

        /// <summary>Sets on a placeholder prefab the saved values that its code reads and cannot make up (a tag, a
        /// label's string id, where a field's object sits, a child it lacks), from a text file beside it in Resources
        /// (NAME.prefab): a line "path TAB Type TAB member=value..." each, the path from the prefab's root ("." is the
        /// root), Type GameObject or a component class of the game or the engine (found or added), or Transform with parent=PATH; an object's value is its path from the root
        /// (the placeholder child that stood for it goes) or @ and an asset's Resources path, an array's its elements' comma-separated; a list's its plain elements' comma-separated, each "field:value;..."; GameObject's member "absent" names children (a,b) that Find
        /// does not make, "placeholder=False" ends its lookups making what is missing (its file gave all its parts); a member "a.b" is the member b of the saved class in field a; a curve's keys "time:value" comma-separated; a path @ and a Resources path sets that asset (a material's texture); lines starting with # are notes.</summary>
        internal static void Saved(GameObject prefab, string file)
        {
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
                string[] cols = line.Split('\t');
                Type type = Behaviour(cols[1]) ?? typeof(Object).Assembly.GetType("UnityEngine." + cols[1]);
                Transform t = cols[0] == "." ? prefab.transform : cols[0].StartsWith("@") ? null : Engine.FindChild(prefab.transform, cols[0]);
                object target = t == null ? Resources.Load(cols[0].Substring(1), type) : cols[1] == "GameObject" ? t.gameObject : (object)Engine.GetComponent(t.gameObject, type);
                if (target == null) throw new InvalidDataException(file + ": no component " + cols[1]);
                for (int i = 2; i < cols.Length; i++)
                {
                    int eq = cols[i].IndexOf('=');
                    set(target, cols[i].Substring(0, eq), cols[i].Substring(eq + 1), prefab);
                }
            }
        }

        static void set(object target, string member, string text, GameObject prefab)
        {
            int dot = member.IndexOf('.');
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo saved = dot > 0 ? t.GetField(member.Substring(0, dot), AnyInstance | BindingFlags.DeclaredOnly) : null;
                if (saved != null) { set(saved.GetValue(target), member.Substring(dot + 1), text, prefab); return; }
                PropertyInfo p = t.GetProperty(member, AnyInstance | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) { p.SetValue(target, value(text, p.PropertyType, prefab)); return; }
                FieldInfo f = t.GetField(member, AnyInstance | BindingFlags.DeclaredOnly);
                if (f == null) continue;
                Transform was = f.GetValue(target) is Object o && o ? (o as GameObject)?.transform ?? (o as Component)?.transform : null;
                f.SetValue(target, value(text, f.FieldType, prefab));
                if (was != null && was.name == f.Name && was.gameObject.placeholder && was.parentT != null && was.parentT.gameObject == (target as Component)?.gameObject)
                {
                    was.parentT.children.Remove(was);
                    was.parentT = null;
                }
                return;
            }
            throw new MissingMemberException(target.GetType().Name, member);
        }

        static object value(string text, Type type, GameObject prefab)
        {
            if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()))
            {
                string[] parts = text.Length == 0 ? new string[0] : text.Split(',');
                Array a = Array.CreateInstance(type.GetElementType(), parts.Length);
                for (int i = 0; i < parts.Length; i++) a.SetValue(value(parts[i], type.GetElementType(), prefab), i);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (string part in text.Split(','))
                {
                    object o = Activator.CreateInstance(type.GetGenericArguments()[0]);
                    foreach (string kv in part.Split(';')) set(o, kv.Substring(0, kv.IndexOf(':')), kv.Substring(kv.IndexOf(':') + 1), prefab);
                    list.Add(o);
                }
                return list;
            }
            if (type == typeof(AnimationCurve))
                return new AnimationCurve(Array.ConvertAll(text.Split(','), k => new Keyframe(float.Parse(k.Split(':')[0], CultureInfo.InvariantCulture), float.Parse(k.Split(':')[1], CultureInfo.InvariantCulture))));
            if (!typeof(Object).IsAssignableFrom(type))
                return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            if (text.StartsWith("@")) return Resources.Load(text.Substring(1), type);
            Transform t = Engine.FindChild(prefab.transform, text);
            return type == typeof(GameObject) ? t.gameObject : type == typeof(Transform) ? t : (object)Engine.GetComponent(t.gameObject, type);
        }

        /// <summary>The game's MonoBehaviour class with this name (case aside), or null.</summary>
        internal static Type Behaviour(string name)
        {
            if (behaviours == null)
            {
                behaviours = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
                foreach (Assembly a in Assemblies())
                {
                    if (a == typeof(Object).Assembly) continue;
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (Type t in types)
                        if (t != null && !t.IsAbstract && !t.ContainsGenericParameters && typeof(MonoBehaviour).IsAssignableFrom(t) && !behaviours.ContainsKey(t.Name))
                            behaviours[t.Name] = t;
                }
            }
            behaviours.TryGetValue(name ?? "", out Type found);
            return found;
        }

        /// <summary>Every assembly of the program, with those of the output folder loaded (the game's is loaded
        /// only when first used otherwise).</summary>
        internal static Assembly[] Assemblies()
        {
            if (!loaded)
            {
                loaded = true;
                HashSet<string> have = new HashSet<string>();
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) have.Add(a.GetName().Name);
                foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    string n = Path.GetFileNameWithoutExtension(file);
                    if (have.Contains(n) || n.StartsWith("System.") || n.StartsWith("Microsoft.") || n.StartsWith("xunit") || n.StartsWith("testhost") || n.StartsWith("NuGet")) continue;
                    try { Assembly.Load(AssemblyName.GetAssemblyName(file)); } catch (Exception) { }
                }
            }
            return AppDomain.CurrentDomain.GetAssemblies();
        }
    }
}
