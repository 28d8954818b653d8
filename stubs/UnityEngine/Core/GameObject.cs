// Stand-in for the Unity engine: GameObject, an object with a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        /// <summary>Set on placeholder objects (missing art): lookups make what is missing (PLAN.md).</summary>
        internal bool placeholder;
        internal int sceneIndex;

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
        public bool isStatic { get; set; }
        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (!t.gameObject.activeSelfFlag) return false;
                return !destroyed;
            }
        }

        public void SetActive(bool value) { Engine.SetActive(this, value); }
        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return Engine.GetComponent(this, type); }
        public Component GetComponent(string type) { return Engine.GetComponent(this, Engine.FindType(type)); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> found = Engine.Collect(this, type, includeInactive, true, false);
            return found.Count > 0 ? found[0] : null;
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            List<Component> found = Engine.Collect(this, type, true, false, true);
            return found.Count > 0 ? found[0] : null;
        }
        public T[] GetComponents<T>() { return Engine.Collect(this, typeof(T), true, false, false).ConvertAll(c => (T)(object)c).ToArray(); }
        public Component[] GetComponents(Type type) { return Engine.Collect(this, type, true, false, false).ToArray(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Engine.Collect(this, typeof(T), includeInactive, true, false).ConvertAll(c => (T)(object)c).ToArray(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return Engine.Collect(this, type, includeInactive, true, false).ToArray(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return Engine.Collect(this, typeof(T), includeInactive, false, true).ConvertAll(c => (T)(object)c).ToArray(); }

        public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false); }
        public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, false); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, false); }
        public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, false); }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { Engine.SendMessage(this, methodName, parameter, true); }

        public static GameObject Find(string name) { return Engine.FindGameObject(name); }
        public static GameObject FindWithTag(string tag) { return Engine.FindWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.FindWithTag(tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.FindAllWithTag(tag); }
        public static GameObject CreatePrimitive(PrimitiveType type) { return new GameObject(type.ToString()); }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
}
