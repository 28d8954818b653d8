// Stand-in for the Unity engine: Collider2D and its shapes (circle, box, polygon, edge), kept in world space by the transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;

        internal override void attach(GameObject owner) { base.attach(owner); World2D.add(this); }
        // Engine calls it when the collider or its object goes off.
        void OnDisable() { World2D.drop(this); }

        public Rigidbody2D attachedRigidbody { get { return World2D.bodyOf(go, true); } }

        /// <summary>The world-space shapes of this collider.</summary>
        internal abstract List<Shape2D> shapes();

        // Local point (offset included) to world, and the scale that a radius takes.
        internal Vector2 world(Vector2 local)
        {
            Vector3 p = transform.TransformPoint(new Vector3(local.x + offset.x, local.y + offset.y, 0f));
            return new Vector2(p.x, p.y);
        }
        internal float worldRadius(float r)
        {
            Vector3 s = transform.lossyScale;
            return r * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        }
        internal Vector2[] world(Vector2[] local)
        {
            Vector2[] w = new Vector2[local.Length];
            for (int i = 0; i < local.Length; i++) w[i] = world(local[i]);
            return w;
        }

        internal bool live { get { return !destroyed && go != null && enabledFlag && go.activeInHierarchy; } }

        public Bounds bounds
        {
            get
            {
                float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
                foreach (Shape2D s in shapes()) s.grow(ref minX, ref minY, ref maxX, ref maxY);
                if (minX > maxX) return new Bounds(transform.position, Vector3.zero);
                return new Bounds(new Vector3((minX + maxX) / 2f, (minY + maxY) / 2f, transform.position.z), new Vector3(maxX - minX, maxY - minY, 0f));
            }
        }

        public bool OverlapPoint(Vector2 point)
        {
            foreach (Shape2D s in shapes()) if (s.contains(point)) return true;
            return false;
        }

        public bool IsTouching(Collider2D collider) { return World2D.touching(this, collider); }
        public bool IsTouchingLayers() { return IsTouchingLayers(Physics2D.AllLayers); }
        public bool IsTouchingLayers(int layerMask) { return World2D.touchingLayers(this, layerMask); }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override List<Shape2D> shapes()
        {
            return new List<Shape2D> { new Shape2D(new[] { world(Vector2.zero) }, false, worldRadius(radius)) };
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public float edgeRadius;

        internal override List<Shape2D> shapes()
        {
            float x = size.x / 2f, y = size.y / 2f;
            Vector2[] c = { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) };
            return new List<Shape2D> { new Shape2D(world(c), true, worldRadius(edgeRadius)) };
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        // Paths are replaced, never changed in place, so copies made by Instantiate stay apart.
        Vector2[][] paths = { new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) } };

        public Vector2[] points
        {
            get { return (Vector2[])paths[0].Clone(); }
            set { SetPath(0, value); }
        }
        public void SetPath(int index, Vector2[] points)
        {
            Vector2[][] n = (Vector2[][])paths.Clone();
            if (index >= n.Length) Array.Resize(ref n, index + 1);
            for (int i = 0; i < n.Length; i++) if (n[i] == null) n[i] = new Vector2[0];
            n[index] = points == null ? new Vector2[0] : (Vector2[])points.Clone();
            paths = n;
        }

        internal override List<Shape2D> shapes()
        {
            List<Shape2D> list = new List<Shape2D>();
            foreach (Vector2[] p in paths) if (p.Length > 0) list.Add(new Shape2D(world(p), true, 0f));
            return list;
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        Vector2[] pts = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
        public float edgeRadius;

        public Vector2[] points
        {
            get { return (Vector2[])pts.Clone(); }
            set { pts = value == null || value.Length < 2 ? pts : (Vector2[])value.Clone(); }
        }
        public void Reset() { pts = new[] { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) }; }

        internal override List<Shape2D> shapes()
        {
            return new List<Shape2D> { new Shape2D(world(pts), false, worldRadius(edgeRadius)) };
        }
    }

    public sealed class PhysicsMaterial2D : Object
    {
        public float bounciness;
        public PhysicsMaterial2D() { }
        public PhysicsMaterial2D(string name) { this.name = name; }
    }
}
