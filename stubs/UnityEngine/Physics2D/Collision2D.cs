// Stand-in for the Unity engine: Collision2D, ContactPoint2D and RaycastHit2D, the results of the plain 2D physics.
namespace UnityEngine
{
    public class Collision2D
    {
        internal ContactPoint2D[] points;

        /// <summary>The other object's collider.</summary>
        public Collider2D collider { get; internal set; }
        /// <summary>This object's collider.</summary>
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
        public Rigidbody2D otherRigidbody { get { return otherCollider == null ? null : otherCollider.attachedRigidbody; } }
        public GameObject gameObject { get { Rigidbody2D r = rigidbody; return r != null ? r.gameObject : collider == null ? null : collider.gameObject; } }
        public Transform transform { get { GameObject g = gameObject; return g == null ? null : g.transform; } }
        public Vector2 relativeVelocity { get; internal set; }
        public bool enabled { get; internal set; } = true;
        public ContactPoint2D[] contacts { get { return (ContactPoint2D[])points.Clone(); } }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float separation { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
        public Rigidbody2D otherRigidbody { get { return otherCollider == null ? null : otherCollider.attachedRigidbody; } }
        /// <summary>
        /// Always true in this stub; in Unity it can be false when the contact's collision response
        /// is turned off, as an effector does for one-way platforms.
        /// </summary>
        public bool enabled { get { return true; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public float fraction { get; internal set; }
        public Vector2 centroid { get; internal set; }
        public Rigidbody2D rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
        public Transform transform { get { Rigidbody2D r = rigidbody; return r != null ? r.transform : collider == null ? null : collider.transform; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }
}
