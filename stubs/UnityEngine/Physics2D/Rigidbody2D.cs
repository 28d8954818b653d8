// Stand-in for the Unity engine: Rigidbody2D, a body that the plain 2D physics (World2D) moves each fixed step.
using System;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    public sealed class Rigidbody2D : Component
    {
        /// <summary>The motion, which Instantiate does not copy (readonly fields of the engine are left out of copies).</summary>
        internal sealed class Motion
        {
            public Vector2 v, force, movePosition;
            public float w, torque, moveRotation;
            public bool sleeping, hasMovePosition, hasMoveRotation;
            // Where the last step left the body, to tell when a script has moved it since.
            public Vector2 at;
            public bool known, teleported;
        }
        internal readonly Motion s = new Motion();
        float m = 1f;
        float inertiaSet = -1f;

        public float gravityScale = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public RigidbodyType2D bodyType;
        public bool simulated = true;
        public bool useFullKinematicContacts;
        public RigidbodyConstraints2D constraints;
        public PhysicsMaterial2D sharedMaterial;

        internal override void attach(GameObject owner) { base.attach(owner); World2D.add(this); }

        public Vector2 velocity { get { return s.v; } set { s.v = value; s.sleeping = false; } }
        public float angularVelocity { get { return s.w; } set { s.w = value; s.sleeping = false; } }
        /// <summary>Clamped as the engine does: at least 0.0001.</summary>
        public float mass { get { return m; } set { m = Math.Max(0.0001f, Math.Min(1000000f, value)); } }
        public bool isKinematic { get { return bodyType == RigidbodyType2D.Kinematic; } set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }

        public Vector2 position
        {
            // In this stub, position reads and writes the transform at once. In Unity, it is the
            // physics body's pose, and the transform follows it only when physics syncs them.
            get { Vector3 p = transform.position; return new Vector2(p.x, p.y); }
            set { Vector3 p = transform.position; transform.position = new Vector3(value.x, value.y, p.z); }
        }
        public float rotation
        {
            // Read from eulerAngles.z, so it wraps into 0 to 360, unlike Unity, where rotation
            // keeps accumulated angles such as 450 or -90.
            get { return transform.eulerAngles.z; }
            set { Vector3 e = transform.eulerAngles; transform.rotation = Quaternion.Euler(new Vector3(e.x, e.y, value)); }
        }

        /// <summary>Rotational inertia: set, or that of a uniform box over the body's colliders.</summary>
        public float inertia
        {
            get
            {
                if (inertiaSet >= 0f) return inertiaSet;
                float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
                foreach (Collider2D c in World2D.collidersOf(this))
                    foreach (Shape2D s in c.shapes()) s.grow(ref minX, ref minY, ref maxX, ref maxY);
                // Unless set, the body counts as a uniform box over its colliders' world bounds,
                // m(w²+h²)/12. Mass 3 with bounds 2 by 1 gives 1.25, and no colliders gives m/6.
                // Unity uses each collider's actual shape.
                float wd = minX > maxX ? 1f : maxX - minX, ht = minX > maxX ? 1f : maxY - minY;
                return Math.Max(1e-4f, m * (wd * wd + ht * ht) / 12f);
            }
            set { inertiaSet = Math.Max(0f, value); }
        }

        internal bool dynamic { get { return bodyType == RigidbodyType2D.Dynamic; } }
        internal bool live { get { return !destroyed && go != null && simulated && go.activeInHierarchy; } }

        public void AddForce(Vector2 f) { AddForce(f, ForceMode2D.Force); }
        public void AddForce(Vector2 f, ForceMode2D mode)
        {
            if (!dynamic) return;
            if (mode == ForceMode2D.Impulse) s.v += f * (1f / m); else s.force += f;
            s.sleeping = false;
        }

        public bool IsTouching(Collider2D collider)
        {
            foreach (Collider2D c in World2D.collidersOf(this)) if (c.IsTouching(collider)) return true;
            return false;
        }
        public bool IsTouchingLayers(int layerMask = Physics2D.AllLayers)
        {
            foreach (Collider2D c in World2D.collidersOf(this)) if (c.IsTouchingLayers(layerMask)) return true;
            return false;
        }
        public bool OverlapPoint(Vector2 point)
        {
            foreach (Collider2D c in World2D.collidersOf(this)) if (c.OverlapPoint(point)) return true;
            return false;
        }
    }
}
