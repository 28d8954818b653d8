// Stand-in for the Unity engine: GameObject, an object with a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        // Placeholder objects (missing art): lookups make what is missing. An asset is a prefab
        // held by Resources, outside the scene: never active in the hierarchy, so never awake.
        internal bool placeholder, asset;
        // A placeholder's children that its prefab lacks (names, comma-separated): Find does not make them.
        internal string absent = "";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            Transform t = new Transform();
            t.attach(this);
            components.Add(t);
            if (register) Engine.Register(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get
            {
                Transform t = transform;
                for (; t.parentT != null; t = t.parentT)
                    if (!t.gameObject.activeSelfFlag) return false;
                return t.gameObject.activeSelfFlag && !t.gameObject.asset && !destroyed;
            }
        }
        // Active up to its root, the asset flag aside: the components that lookups on a prefab find.
        internal bool activeChain
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentT)
                    if (!t.gameObject.activeSelfFlag) return false;
                return true;
            }
        }

        public void SetActive(bool value) { Engine.SetActive(this, value); }
        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return Engine.GetComponent(this, type); }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        /// <summary>On a placeholder with none, the component is added to the object itself.</summary>
        public Component GetComponentInChildren(Type type)
        {
            List<Component> found = Engine.Collect(this, type, false, true);
            if (found.Count == 0 && placeholder && Placeholders.CanAdd(type)) return Placeholders.Add(this, type, 0);
            return found.Count > 0 ? found[0] : null;
        }
        public T[] GetComponents<T>() { return Engine.Collect(this, typeof(T), true, false).ConvertAll(c => (T)(object)c).ToArray(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Engine.Collect(this, typeof(T), includeInactive, true).ConvertAll(c => (T)(object)c).ToArray(); }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, options == SendMessageOptions.RequireReceiver); }

        public static GameObject Find(string name) { return Engine.FindGameObject(name); }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
