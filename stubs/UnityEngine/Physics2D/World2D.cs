// Stand-in for the Unity engine: the plain 2D physics behind Physics2D. Once a frame, after FixedUpdate
// (Engine.FixedStep), bodies move by velocity, gravity times gravityScale, forces and drag; hinge and fixed
// joints keep their anchors; overlapping colliders raise the trigger and collision messages, and solid ones
// push dynamic bodies apart. Deterministic: everything runs in the order the objects were made.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class World2D
    {
        internal struct Pair : IEquatable<Pair>
        {
            readonly Object a, b;
            public Pair(Object a, Object b) { this.a = a; this.b = b; }
            public bool Equals(Pair o) { return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a)); }
            public override bool Equals(object o) { return o is Pair && Equals((Pair)o); }
            public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }
            public bool dead { get { return a.destroyed || b.destroyed; } }
        }

        sealed class Contact
        {
            public Collider2D a, b;
            public bool trigger, gone;
            public Vector2 normal, point, relative;
            public float depth;
        }

        sealed class Entry
        {
            public Collider2D c;
            public Rigidbody2D rb;
            public List<Shape2D> shapes;
            public int layer;
            public bool contacts;
            public float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
        }

        static readonly List<Collider2D> colliders = new List<Collider2D>();
        static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        static readonly List<Joint2D> joints = new List<Joint2D>();
        static List<Contact> contacts = new List<Contact>();
        static Dictionary<Pair, Contact> byPair = new Dictionary<Pair, Contact>();
        internal static readonly HashSet<Pair> ignored = new HashSet<Pair>();
        internal static readonly int[] layerMatrix = newMatrix();

        static int[] newMatrix() { int[] m = new int[32]; for (int i = 0; i < 32; i++) m[i] = -1; return m; }

        static World2D() { Engine.FixedStep += step; }

        internal static void add(Collider2D c) { colliders.Add(c); }
        internal static void add(Rigidbody2D b) { bodies.Add(b); }
        internal static void add(Joint2D j) { joints.Add(j); }

        static bool makesContacts(Rigidbody2D rb)
        {
            return rb != null && (rb.dynamic || (rb.bodyType == RigidbodyType2D.Kinematic && rb.useFullKinematicContacts));
        }

        static bool collidesLayers(int l1, int l2) { return (layerMatrix[l1 & 31] & (1 << (l2 & 31))) != 0; }

        // ---- queries ----
        internal static List<Collider2D> candidates(int layerMask, float minDepth, float maxDepth)
        {
            List<Collider2D> list = new List<Collider2D>();
            colliders.RemoveAll(c => c.destroyed);
            foreach (Collider2D c in colliders)
            {
                if (!c.live || (c.isTrigger && !Physics2D.queriesHitTriggers)) continue;
                Rigidbody2D rb = c.attachedRigidbody;
                if (rb != null && !rb.live) continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float z = c.transform.position.z;
                if (z < minDepth || z > maxDepth) continue;
                list.Add(c);
            }
            return list;
        }

        internal static Collider2D[] overlap(Shape2D probe, int layerMask, float minDepth, float maxDepth)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (Collider2D c in candidates(layerMask, minDepth, maxDepth))
                foreach (Shape2D s in c.shapes())
                    if (Shape2D.overlap(probe, s, out Vector2 n, out float d, out Vector2 p)) { found.Add(c); break; }
            return found.ToArray();
        }

        internal static RaycastHit2D[] raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            float l = direction.magnitude;
            if (l <= 0f || distance < 0f) return hits.ToArray();
            Vector2 u = direction * (1f / l);
            foreach (Collider2D c in candidates(layerMask, minDepth, maxDepth))
            {
                float best = float.MaxValue; Vector2 normal = Vector2.zero;
                foreach (Shape2D s in c.shapes())
                    if (s.raycast(origin, u, distance, out float t, out Vector2 n) && t < best) { best = t; normal = n; }
                if (best == float.MaxValue || (best == 0f && !Physics2D.queriesStartInColliders)) continue;
                Vector2 p = origin + u * best;
                hits.Add(new RaycastHit2D { collider = c, point = p, centroid = p, normal = normal, distance = best, fraction = float.IsInfinity(distance) ? 0f : best / distance });
            }
            return sortByDistance(hits);
        }

        internal static RaycastHit2D[] rayIntersection(Ray ray, float distance, int layerMask)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            Vector3 o = ray.origin, d = ray.direction;
            if (Math.Abs(d.z) < 1e-6f) return raycast(new Vector2(o.x, o.y), new Vector2(d.x, d.y), distance, layerMask, float.NegativeInfinity, float.PositiveInfinity);
            foreach (Collider2D c in candidates(layerMask, float.NegativeInfinity, float.PositiveInfinity))
            {
                float t = (c.transform.position.z - o.z) / d.z;
                if (t < 0f || t > distance) continue;
                Vector2 p = new Vector2(o.x + d.x * t, o.y + d.y * t);
                if (!c.OverlapPoint(p)) continue;
                hits.Add(new RaycastHit2D { collider = c, point = p, centroid = p, normal = Vector2.zero, distance = t, fraction = float.IsInfinity(distance) ? 0f : t / distance });
            }
            return sortByDistance(hits);
        }

        static RaycastHit2D[] sortByDistance(List<RaycastHit2D> hits)
        {
            RaycastHit2D[] a = hits.ToArray();
            int[] order = new int[a.Length];
            for (int i = 0; i < order.Length; i++) order[i] = i;
            Array.Sort(order, (x, y) => a[x].distance != a[y].distance ? a[x].distance.CompareTo(a[y].distance) : x.CompareTo(y));
            return Array.ConvertAll(order, i => a[i]);
        }

        internal static bool touching(Collider2D a, Collider2D b) { return byPair.ContainsKey(new Pair(a, b)); }

        internal static bool touchingLayers(Collider2D c, int layerMask)
        {
            foreach (Contact k in contacts)
            {
                Collider2D other = k.a == (object)c ? k.b : k.b == (object)c ? k.a : null;
                if (!ReferenceEquals(other, null) && !other.destroyed && (layerMask & (1 << other.gameObject.layer)) != 0) return true;
            }
            return false;
        }

        internal static List<Collider2D> collidersOf(Rigidbody2D rb)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Collider2D c in colliders) if (c.live && c.attachedRigidbody == rb) list.Add(c);
            return list;
        }

        // ---- the step ----
        static void step()
        {
            float dt = Time.deltaTime;
            if (dt <= 0f) return;
            colliders.RemoveAll(c => c.destroyed);
            bodies.RemoveAll(b => b.destroyed);
            joints.RemoveAll(j => j.destroyed);
            ignored.RemoveWhere(p => p.dead);
            foreach (Rigidbody2D b in bodies)
            {
                Vector2 p = b.position;
                b.s.teleported = b.s.known && (p.x != b.s.at.x || p.y != b.s.at.y);
            }
            move(dt);
            pin();
            collide();
            foreach (Rigidbody2D b in bodies) { b.s.at = b.position; b.s.known = true; }
        }

        static int depth(Transform t) { int d = 0; for (Transform p = t.parent; p != null; p = p.parent) d++; return d; }

        static void move(float dt)
        {
            List<Rigidbody2D> moved = new List<Rigidbody2D>();
            List<Vector2> to = new List<Vector2>();
            List<float> turn = new List<float>();
            List<bool> turns = new List<bool>();
            foreach (Rigidbody2D b in bodies)
            {
                if (!b.live || b.s.sleeping || b.bodyType == RigidbodyType2D.Static) { b.s.force = Vector2.zero; b.s.torque = 0f; continue; }
                // A body that nothing moves stays where it is (the common case: the kinematic tree pieces).
                if (!b.dynamic && !b.s.hasMovePosition && !b.s.hasMoveRotation && b.s.v.x == 0f && b.s.v.y == 0f && b.s.w == 0f) { b.s.force = Vector2.zero; b.s.torque = 0f; continue; }
                if (b.dynamic)
                {
                    b.s.v += (Physics2D.gravity * b.gravityScale + b.s.force * (1f / b.mass)) * dt;
                    b.s.v *= 1f / (1f + dt * b.drag);
                    if (b.s.torque != 0f) b.s.w += b.s.torque / b.inertia * Mathf.Rad2Deg * dt;
                    b.s.w *= 1f / (1f + dt * b.angularDrag);
                    if ((b.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) b.s.v.x = 0f;
                    if ((b.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) b.s.v.y = 0f;
                    if ((b.constraints & RigidbodyConstraints2D.FreezeRotation) != 0) b.s.w = 0f;
                }
                b.s.force = Vector2.zero; b.s.torque = 0f;
                Vector2 p = b.s.hasMovePosition ? b.s.movePosition : b.position + b.s.v * dt;
                bool rotate = b.s.hasMoveRotation || b.s.w != 0f;
                moved.Add(b); to.Add(p); turns.Add(rotate);
                turn.Add(!rotate ? 0f : b.s.hasMoveRotation ? b.s.moveRotation : b.rotation + b.s.w * dt);
                b.s.hasMovePosition = b.s.hasMoveRotation = false;
            }
            // Parents first, so that a child's world position is written after its parent has moved.
            int[] order = new int[moved.Count];
            int[] depths = new int[moved.Count];
            for (int i = 0; i < order.Length; i++) { order[i] = i; depths[i] = depth(moved[i].transform); }
            Array.Sort(order, (x, y) => depths[x] != depths[y] ? depths[x].CompareTo(depths[y]) : x.CompareTo(y));
            foreach (int i in order)
            {
                Rigidbody2D b = moved[i];
                if (turns[i]) b.rotation = turn[i];
                Vector2 at = b.position;
                if (at.x != to[i].x || at.y != to[i].y) b.position = to[i];
            }
        }

        static void pin()
        {
            foreach (Joint2D j in joints)
            {
                AnchoredJoint2D aj = j as AnchoredJoint2D;
                // Only HingeJoint2D and FixedJoint2D are held in place; every other joint type is
                // skipped in this stub, while Unity's solver drives the other 2D joints too.
                if (aj == null || !j.live || !(j is HingeJoint2D || j is FixedJoint2D)) continue;
                Rigidbody2D body = j.attachedRigidbody, other = j.connectedBody;
                // A script that moved the body places the joint anew there (as the editor would), instead of pulling it back.
                if (aj.autoConfigureConnectedAnchor && body != null && body.s.teleported) aj.setup.configured = false;
                aj.configure();
                if (body == null || !body.live || !body.dynamic || (other != null && !other.live)) continue;
                if (j is FixedJoint2D)
                {
                    body.rotation = (other != null ? other.rotation : 0f) + aj.refAngle;
                    body.s.w = other != null ? other.s.w : 0f;
                }
                // Both joint kinds here snap the anchor exactly and copy the connected body's
                // velocity, so they are perfectly rigid; Unity's HingeJoint2D also applies its
                // motor and angle limits, and its FixedJoint2D also applies its frequency and
                // damping, neither of which happens in this stub.
                Vector2 delta = aj.worldConnectedAnchor() - aj.worldAnchor();
                if (delta.x != 0f || delta.y != 0f) body.position = body.position + delta;
                body.s.v = other != null ? other.s.v : Vector2.zero;
            }
        }

        static void collide()
        {
            List<Entry> live = new List<Entry>(colliders.Count);
            foreach (Collider2D c in colliders)
            {
                if (!c.live) continue;
                Rigidbody2D rb = c.attachedRigidbody;
                if (rb != null && !rb.live) continue;
                Entry e = new Entry { c = c, rb = rb, shapes = c.shapes(), layer = c.gameObject.layer, contacts = makesContacts(rb) };
                foreach (Shape2D s in e.shapes) s.grow(ref e.minX, ref e.minY, ref e.maxX, ref e.maxY);
                live.Add(e);
            }
            HashSet<Pair> joined = new HashSet<Pair>(joints.Count);
            foreach (Joint2D j in joints)
                if (j.live && !j.enableCollision && j.attachedRigidbody != null && j.connectedBody != null) joined.Add(new Pair(j.attachedRigidbody, j.connectedBody));

            // A pair needs a body that makes contacts: an entry without one is paired only with those that have one
            // (the same pairs in the same order as pairing every two).
            List<int> active = new List<int>();
            for (int i = 0; i < live.Count; i++) if (live[i].contacts) active.Add(i);
            List<Contact> now = new List<Contact>();
            Dictionary<Pair, Contact> nowByPair = new Dictionary<Pair, Contact>();
            for (int i = 0; i < live.Count; i++)
            {
                bool all = live[i].contacts;
                int first = all ? i + 1 : active.BinarySearch(i + 1), end = all ? live.Count : active.Count;
                if (first < 0) first = ~first;
                for (int at = first; at < end; at++)
                {
                    int k = all ? at : active[at];
                    Entry A = live[i], B = live[k];
                    if (A.minX > B.maxX || B.minX > A.maxX || A.minY > B.maxY || B.minY > A.maxY) continue;
                    if (A.rb != null && A.rb == B.rb) continue;
                    if (!collidesLayers(A.layer, B.layer)) continue;
                    bool trigger = A.c.isTrigger || B.c.isTrigger;
                    // As in the engine, a pair needs a dynamic body, or a kinematic one with useFullKinematicContacts.
                    if (!makesContacts(A.rb) && !makesContacts(B.rb)) continue;
                    Pair key = new Pair(A.c, B.c);
                    if (ignored.Contains(key)) continue;
                    if (A.rb != null && B.rb != null && joined.Contains(new Pair(A.rb, B.rb))) continue;
                    Contact best = null;
                    foreach (Shape2D sa in A.shapes)
                        foreach (Shape2D sb in B.shapes)
                            if (Shape2D.overlap(sa, sb, out Vector2 n, out float d, out Vector2 p) && (best == null || d > best.depth))
                                best = new Contact { a = A.c, b = B.c, trigger = trigger, normal = n, depth = d, point = p };
                    if (best == null) continue;
                    best.relative = (B.rb != null ? B.rb.s.v : Vector2.zero) - (A.rb != null ? A.rb.s.v : Vector2.zero);
                    if (!trigger) separate(A.rb, B.rb, best, A.c, B.c);
                    now.Add(best);
                    nowByPair[key] = best;
                }
            }

            List<Contact> old = contacts;
            Dictionary<Pair, Contact> oldByPair = byPair;
            contacts = now; byPair = nowByPair;
            List<Contact> ended = old.FindAll(c => !nowByPair.ContainsKey(new Pair(c.a, c.b)));
            foreach (Contact c in now.ToArray())
            {
                if (c.gone) continue;
                oldByPair.TryGetValue(new Pair(c.a, c.b), out Contact was);
                if (was != null && was.trigger != c.trigger) { raise(was, "Exit"); was = null; }
                raise(c, was == null ? "Enter" : "Stay");
            }
            foreach (Contact c in ended) raise(c, "Exit");
        }

        /// <summary>A collider that gets disabled leaves its contacts at once, with their Exit messages.</summary>
        internal static void drop(Collider2D c)
        {
            foreach (Contact k in contacts.ToArray())
            {
                if (!ReferenceEquals(k.a, c) && !ReferenceEquals(k.b, c)) continue;
                k.gone = true;
                contacts.Remove(k);
                byPair.Remove(new Pair(k.a, k.b));
                raise(k, "Exit");
            }
        }

        // Pushes the dynamic bodies apart along the contact normal and takes out the velocity into the contact.
        static void separate(Rigidbody2D ra, Rigidbody2D rb, Contact c, Collider2D ca, Collider2D cb)
        {
            float ia = ra != null && ra.dynamic ? 1f / ra.mass : 0f, ib = rb != null && rb.dynamic ? 1f / rb.mass : 0f;
            if (ia + ib <= 0f) return;
            Vector2 n = c.normal;
            if (ia > 0f) shift(ra, n * (c.depth * ia / (ia + ib)));
            if (ib > 0f) shift(rb, n * (-c.depth * ib / (ia + ib)));
            Vector2 va = ra != null ? ra.s.v : Vector2.zero, vb = rb != null ? rb.s.v : Vector2.zero;
            float vn = Vector2.Dot(va - vb, n);
            if (vn >= 0f) return;
            // Only bounciness from the material is used here; friction is never applied, unlike
            // Unity, whose contacts also apply friction.
            float e = Math.Max(bounce(ca, ra), bounce(cb, rb));
            float j = -(1f + e) * vn / (ia + ib);
            if (ia > 0f) ra.s.v += n * (j * ia);
            if (ib > 0f) rb.s.v -= n * (j * ib);
        }

        static float bounce(Collider2D c, Rigidbody2D rb)
        {
            PhysicsMaterial2D m = c.sharedMaterial ?? (rb != null ? rb.sharedMaterial : null);
            return m != null ? m.bounciness : 0f;
        }

        static void shift(Rigidbody2D b, Vector2 d)
        {
            if ((b.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) d.x = 0f;
            if ((b.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) d.y = 0f;
            b.position = b.position + d;
        }

        static void raise(Contact c, string phase)
        {
            if (c.trigger)
            {
                send(c.a, "OnTrigger" + phase + "2D", c.b);
                send(c.b, "OnTrigger" + phase + "2D", c.a);
                return;
            }
            bool exit = phase == "Exit";
            send(c.a, "OnCollision" + phase + "2D", collision(c.a, c.b, c.normal, c.point, c.depth, c.relative, exit));
            send(c.b, "OnCollision" + phase + "2D", collision(c.b, c.a, -c.normal, c.point, c.depth, -c.relative, exit));
        }

        static Collision2D collision(Collider2D self, Collider2D other, Vector2 normal, Vector2 point, float depth, Vector2 relative, bool exit)
        {
            // A Collision2D here carries at most one contact point, taken from the deepest
            // overlapping shape pair; Unity can report two points for one contact.
            ContactPoint2D[] pts = exit ? new ContactPoint2D[0] : new[] { new ContactPoint2D { point = point, normal = normal, separation = -depth, relativeVelocity = relative, collider = other, otherCollider = self } };
            return new Collision2D { collider = other, otherCollider = self, relativeVelocity = relative, points = pts };
        }

        // The message goes to the collider's object and, when the body sits elsewhere, to the body's object.
        static void send(Collider2D self, string method, object arg)
        {
            if (self.destroyed || self.gameObject == null) return;
            GameObject g = self.gameObject;
            Rigidbody2D rb = self.attachedRigidbody;
            sendTo(g, method, arg);
            if (rb != null && rb.gameObject != g) sendTo(rb.gameObject, method, arg);
        }

        static void sendTo(GameObject g, string method, object arg)
        {
            if (g == null) return;
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Engine.call(c, method, arg);
        }

        /// <summary>The body on an object (or, going up, on its nearest parent), found without GetComponent, which on placeholders would add one.</summary>
        internal static Rigidbody2D bodyOf(GameObject g, bool up)
        {
            for (Transform t = g == null ? null : g.transform; t != null; t = up ? t.parent : null)
                foreach (Component c in t.gameObject.components)
                    if (c is Rigidbody2D && !c.destroyed) return (Rigidbody2D)c;
            return null;
        }
    }
}
