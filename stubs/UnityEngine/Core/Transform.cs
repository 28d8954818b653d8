// Stand-in for the Unity engine: Transform, the hierarchy and the positions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform parentField;
        internal Transform parentT { get { return parentField; } set { parentField = value; changes++; } }
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lposField = Vector3.zero;
        Quaternion lrotField = Quaternion.identity;
        Vector3 lscaleField = Vector3.one;
        Vector3 lpos { get { return lposField; } set { lposField = value; changes++; } }
        Quaternion lrot { get { return lrotField; } set { lrotField = value; changes++; } }
        Vector3 lscale { get { return lscaleField; } set { lscaleField = value; changes++; } }

        // The world position, rotation and scale, worked out once and kept until any transform changes.
        static long changes;
        long worldAt = -1;
        Vector3 wpos, wscale;
        Quaternion wrot;
        /// <summary>
        /// Scales multiply per axis and ignore rotation, so non-uniform scale under a rotated
        /// parent gives other world values than Unity, whose matrices shear.
        /// </summary>
        void world()
        {
            if (worldAt == changes) return;
            if (parentField == null) { wpos = lposField; wrot = lrotField; wscale = lscaleField; }
            else
            {
                parentField.world();
                wpos = parentField.wpos + parentField.wrot * Vector3.Scale(parentField.wscale, lposField);
                wrot = parentField.wrot * lrotField;
                wscale = Vector3.Scale(parentField.wscale, lscaleField);
            }
            worldAt = changes;
        }

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount { get { return children.Count; } }

        /// <summary>On a placeholder, a child past the last is made (with those before it), as Find makes one.</summary>
        public Transform GetChild(int index)
        {
            if (gameObject.placeholder && !gameObject.destroyed)
                while (index >= children.Count && index < 1000) Placeholders.MakeChild(this, "Child" + children.Count);
            return children[index];
        }
        /// <summary>
        /// This walks a copy of the children taken at the start, so children added or moved away
        /// during a loop don't change it, unlike Unity's enumerator, which reads the live children
        /// by index.
        /// </summary>
        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentT != null) parentT.children.Remove(this); else Engine.Unroot(this);
            parentT = p;
            if (p != null) p.children.Add(this); else Engine.Root(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                lscale = new Vector3(div(ws.x, ps.x), div(ws.y, ps.y), div(ws.z, ps.z));
            }
            Engine.ActiveChanged(gameObject, wasActive);
        }
        static float div(float a, float b) { return b == 0f ? a : a / b; }

        public Transform Find(string n) { return Engine.FindChild(this, n); }

        public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
        public Quaternion localRotation { get { return lrot; } set { lrot = value; } }
        public Vector3 localScale { get { return lscale; } set { lscale = value; } }
        public Vector3 localEulerAngles { get { return lrot.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { world(); return wpos; }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { world(); return wrot; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { world(); return wscale; } }

        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(div(v.x, s.x), div(v.y, s.y), div(v.z, s.z));
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
    }
}
