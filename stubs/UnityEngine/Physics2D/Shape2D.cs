// Stand-in for the Unity engine: the geometry behind the 2D colliders (a rounded point, polyline or polygon in world space).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A collider's shape in world space: points (one for a circle), closed or open, grown by a radius.</summary>
    internal sealed class Shape2D
    {
        public Vector2[] pts;
        public bool closed;
        public float radius;

        public Shape2D(Vector2[] pts, bool closed, float radius) { this.pts = pts; this.closed = closed; this.radius = radius; }

        int segCount { get { return pts.Length < 2 ? 1 : (closed ? pts.Length : pts.Length - 1); } }
        void seg(int i, out Vector2 a, out Vector2 b) { a = pts[i]; b = pts.Length < 2 ? pts[0] : pts[(i + 1) % pts.Length]; }

        public Vector2 centroid
        {
            get { float x = 0f, y = 0f; foreach (Vector2 p in pts) { x += p.x; y += p.y; } return new Vector2(x / pts.Length, y / pts.Length); }
        }

        static float dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }
        static float cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }
        static float len(Vector2 a) { return (float)Math.Sqrt(a.x * a.x + a.y * a.y); }

        internal static Vector2 closestOnSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float l2 = dot(ab, ab);
            if (l2 <= 0f) return a;
            float t = Math.Max(0f, Math.Min(1f, dot(p - a, ab) / l2));
            return a + ab * t;
        }

        // Distance between two segments and their closest points (0 where they cross).
        static float segSeg(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2, out Vector2 pa, out Vector2 pb)
        {
            Vector2 r = a2 - a1, s = b2 - b1;
            float den = cross(r, s);
            if (den != 0f)
            {
                float t = cross(b1 - a1, s) / den, u = cross(b1 - a1, r) / den;
                if (t >= 0f && t <= 1f && u >= 0f && u <= 1f) { pa = pb = a1 + r * t; return 0f; }
            }
            float best = float.MaxValue; pa = a1; pb = b1;
            Vector2 c;
            c = closestOnSegment(a1, b1, b2); if (len(c - a1) < best) { best = len(c - a1); pa = a1; pb = c; }
            c = closestOnSegment(a2, b1, b2); if (len(c - a2) < best) { best = len(c - a2); pa = a2; pb = c; }
            c = closestOnSegment(b1, a1, a2); if (len(c - b1) < best) { best = len(c - b1); pa = c; pb = b1; }
            c = closestOnSegment(b2, a1, a2); if (len(c - b2) < best) { best = len(c - b2); pa = c; pb = b2; }
            return best;
        }

        /// <summary>Whether a point lies inside the closed core (the polygon without its radius).</summary>
        public bool insideCore(Vector2 p)
        {
            if (!closed || pts.Length < 3) return false;
            bool inside = false;
            for (int i = 0, j = pts.Length - 1; i < pts.Length; j = i++)
            {
                Vector2 a = pts[i], b = pts[j];
                if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
            }
            return inside;
        }

        /// <summary>Distance from a point to the core's outline, with the nearest outline point.</summary>
        public float outline(Vector2 p, out Vector2 nearest)
        {
            float best = float.MaxValue; nearest = pts[0];
            for (int i = 0; i < segCount; i++)
            {
                seg(i, out Vector2 a, out Vector2 b);
                Vector2 c = closestOnSegment(p, a, b);
                float d = len(p - c);
                if (d < best) { best = d; nearest = c; }
            }
            return best;
        }

        public bool contains(Vector2 p)
        {
            return insideCore(p) || outline(p, out Vector2 n) <= radius;
        }

        /// <summary>Whether two shapes overlap; normal is the way to push `a` out of `b`, depth how far, point where they meet.</summary>
        public static bool overlap(Shape2D a, Shape2D b, out Vector2 normal, out float depth, out Vector2 point)
        {
            float d = float.MaxValue; Vector2 pa = a.pts[0], pb = b.pts[0];
            for (int i = 0; i < a.segCount; i++)
                for (int j = 0; j < b.segCount; j++)
                {
                    a.seg(i, out Vector2 a1, out Vector2 a2); b.seg(j, out Vector2 b1, out Vector2 b2);
                    float dd = segSeg(a1, a2, b1, b2, out Vector2 qa, out Vector2 qb);
                    if (dd < d) { d = dd; pa = qa; pb = qb; }
                }
            float r = a.radius + b.radius;
            normal = new Vector2(0f, 1f); depth = 0f; point = pa;
            bool deep = d <= 1e-6f;
            if (!deep)
            {
                foreach (Vector2 v in a.pts) if (b.insideCore(v)) { deep = true; break; }
                if (!deep) foreach (Vector2 v in b.pts) if (a.insideCore(v)) { deep = true; break; }
            }
            if (!deep)
            {
                if (d >= r) return false;
                normal = (pa - pb) * (1f / d);
                depth = r - d;
                point = (pa - normal * a.radius + pb + normal * b.radius) * 0.5f;
                return true;
            }
            // The cores cross: push by the deepest point of one inside the other.
            bool found = false;
            foreach (Vector2 v in a.pts)
            {
                if (!b.insideCore(v)) continue;
                float e = b.outline(v, out Vector2 c);
                if (e <= 1e-6f) continue;
                if (!found || e + r > depth) { found = true; depth = e + r; normal = (c - v) * (1f / e); point = v; }
            }
            foreach (Vector2 v in b.pts)
            {
                if (!a.insideCore(v)) continue;
                float e = a.outline(v, out Vector2 c);
                if (e <= 1e-6f) continue;
                if (!found || e + r > depth) { found = true; depth = e + r; normal = (v - c) * (1f / e); point = v; }
            }
            if (!found)
            {
                Vector2 dir = a.centroid - b.centroid;
                float l = len(dir);
                normal = l > 1e-6f ? dir * (1f / l) : new Vector2(0f, 1f);
                depth = Math.Max(r, 0.01f);
            }
            return true;
        }

        /// <summary>The first hit of a ray (unit direction) within maxDistance: its distance and outward normal.</summary>
        public bool raycast(Vector2 o, Vector2 u, float maxDistance, out float t, out Vector2 normal)
        {
            t = float.MaxValue; normal = -u;
            if (contains(o)) { t = 0f; return true; }
            for (int i = 0; i < segCount; i++)
            {
                seg(i, out Vector2 a, out Vector2 b);
                if (radius > 0f || pts.Length == 1)
                {
                    hitCircle(o, u, a, radius, ref t, ref normal);
                    hitCircle(o, u, b, radius, ref t, ref normal);
                }
                Vector2 ab = b - a;
                float l = len(ab);
                if (l <= 0f) continue;
                Vector2 n = new Vector2(-ab.y / l, ab.x / l);
                if (radius > 0f)
                {
                    hitSegment(o, u, a + n * radius, b + n * radius, n, ref t, ref normal);
                    hitSegment(o, u, a - n * radius, b - n * radius, -n, ref t, ref normal);
                }
                else hitSegment(o, u, a, b, n, ref t, ref normal);
            }
            return t <= maxDistance;
        }

        static void hitCircle(Vector2 o, Vector2 u, Vector2 c, float r, ref float t, ref Vector2 normal)
        {
            Vector2 m = o - c;
            float bq = dot(m, u), cq = dot(m, m) - r * r;
            float disc = bq * bq - cq;
            if (disc < 0f) return;
            float s = -bq - (float)Math.Sqrt(disc);
            if (s < 0f || s >= t) return;
            t = s;
            Vector2 hn = o + u * s - c;
            float l = len(hn);
            normal = l > 0f ? hn * (1f / l) : -u;
        }

        static void hitSegment(Vector2 o, Vector2 u, Vector2 a, Vector2 b, Vector2 n, ref float t, ref Vector2 normal)
        {
            Vector2 s = b - a;
            float den = cross(u, s);
            if (den == 0f) return;
            float h = cross(a - o, s) / den, k = cross(a - o, u) / den;
            if (h < 0f || h >= t || k < 0f || k > 1f) return;
            t = h;
            normal = dot(n, u) > 0f ? -n : n;
        }

        public void grow(ref float minX, ref float minY, ref float maxX, ref float maxY)
        {
            foreach (Vector2 p in pts)
            {
                minX = Math.Min(minX, p.x - radius); minY = Math.Min(minY, p.y - radius);
                maxX = Math.Max(maxX, p.x + radius); maxY = Math.Max(maxY, p.y + radius);
            }
        }
    }
}
