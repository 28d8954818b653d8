// Stand-in for the Unity engine: the 3D Physics that src and the UI need: Collider/BoxCollider and Physics.Raycast
// against the boxes (the game's UI layer). No 3D bodies.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class Collider : Component
    {
        bool on = true;
        public bool isTrigger;

        internal override void attach(GameObject owner) { base.attach(owner); Physics.colliders.Add(this); }

        public bool enabled { get { return on; } set { on = value; } }
        internal bool live { get { return on && !destroyed && go != null && go.activeInHierarchy; } }

        /// <summary>
        /// In this stub, a Collider that is not a BoxCollider has zero-size bounds at its position
        /// and is never hit by rays. In Unity, sphere, capsule and mesh colliders have real bounds
        /// and are hit by rays.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        internal virtual bool hit(Ray ray, float maxDistance, out RaycastHit hit) { hit = new RaycastHit(); return false; }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return hit(ray, maxDistance, out hitInfo); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            // Computed from the box even when the collider is disabled or its object is inactive,
            // unlike Unity, which then gives an empty box.
            get
            {
                Vector3 mn = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), mx = new Vector3(float.MinValue, float.MinValue, float.MinValue);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 c = transform.TransformPoint(center + Vector3.Scale(size, new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f)));
                    mn = new Vector3(Math.Min(mn.x, c.x), Math.Min(mn.y, c.y), Math.Min(mn.z, c.z));
                    mx = new Vector3(Math.Max(mx.x, c.x), Math.Max(mx.y, c.y), Math.Max(mx.z, c.z));
                }
                return new Bounds((mn + mx) * 0.5f, mx - mn);
            }
        }

        // The ray in the box's own space, then the slab test over the three axes.
        internal override bool hit(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 e = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            float[] oo = { o.x, o.y, o.z }, dd = { e.x, e.y, e.z }, lo = new float[3], hi = new float[3];
            float[] c = { center.x, center.y, center.z }, s = { Math.Abs(size.x) / 2f, Math.Abs(size.y) / 2f, Math.Abs(size.z) / 2f };
            float tmin = 0f, tmax = float.MaxValue;
            int axis = -1; float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                lo[i] = c[i] - s[i]; hi[i] = c[i] + s[i];
                if (Math.Abs(dd[i]) < 1e-12f) { if (oo[i] < lo[i] || oo[i] > hi[i]) return false; continue; }
                float t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
                float sg = -1f;
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; sg = 1f; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = sg; }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            // t is measured along the unit world ray, since e is that ray's step in local space.
            if (axis < 0 || tmin > maxDistance) return false;
            Vector3 n = transform.TransformDirection(new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f));
            hit = new RaycastHit { collider = this, point = ray.GetPoint(tmin), normal = n, distance = tmin };
            return true;
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        internal static readonly List<Collider> colliders = new List<Collider>();

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(ray, maxDistance, layerMask).Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        /// <summary>Every hit, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            colliders.RemoveAll(c => c.destroyed);
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in colliders)
            {
                if (!c.live || (c.isTrigger && !queriesHitTriggers) || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.hit(ray, maxDistance, out RaycastHit h)) hits.Add(h);
            }
            // Sorted nearest first, with ties kept in the order the colliders were added. Unity's
            // RaycastAll returns hits in no set order.
            RaycastHit[] a = hits.ToArray();
            int[] order = new int[a.Length];
            for (int i = 0; i < order.Length; i++) order[i] = i;
            Array.Sort(order, (x, y) => a[x].distance != a[y].distance ? a[x].distance.CompareTo(a[y].distance) : x.CompareTo(y));
            return Array.ConvertAll(order, i => a[i]);
        }
    }
}
