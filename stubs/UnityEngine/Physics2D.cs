// Stand-in for Unity's 2D physics: Rigidbody2D, box/circle colliders, raycasts, contact and trigger messages, mouse clicks.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Only velocity, gravityScale and isKinematic exist here, and the simulation never turns a
    /// body. Unity's Rigidbody2D has mass and drag, and it rotates dynamic bodies under off-centre
    /// contacts.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public bool isKinematic { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public class PhysicsMaterial2D : Object
    {
        public float bounciness { get; set; }
        public float friction { get; set; } = 0.4f;
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other) { collider = other; gameObject = other.gameObject; }
        public GameObject gameObject { get; }
        public Collider2D collider { get; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        const float Tolerance = 1e-4f;
        const int MaxSubSteps = 50;

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        static readonly bool[,] ignoredLayers = new bool[32, 32];
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>(new PairComparer());

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignoredLayers[layer1, layer2] = ignore;
            ignoredLayers[layer2, layer1] = ignore;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity,
                                           int layerMask = DefaultRaycastLayers)
        {
            bool zero = direction.sqrMagnitude < 1e-12f;
            Vector2 dir = zero ? Vector2.zero : direction.normalized;
            RaycastHit2D best = new RaycastHit2D();
            foreach (Collider2D col in LiveColliders())
            {
                if ((layerMask & (1 << col.gameObject.layer)) == 0) continue;
                Shape s = ShapeOf(col);
                if (zero)
                {
                    if (Contains(s, origin)) return new RaycastHit2D { collider = col, point = origin, normal = -dir };
                    continue;
                }
                if (!(s.circle ? RayCircle(s, origin, dir, out float t, out Vector2 n) : RayBox(s, origin, dir, out t, out n)))
                    continue;
                if (t <= distance && (best.collider == null || t < best.distance))
                    best = new RaycastHit2D { collider = col, point = origin + dir * t, normal = n, distance = t };
            }
            return best;
        }

        internal static void Simulate(float dt)
        {
            List<Collider2D> cols = LiveColliders();
            var now = new HashSet<(Collider2D, Collider2D)>(new PairComparer()); // pairs touching in this step

            // 1. Move the dynamic bodies, resolving solid contacts after each sub-step.
            foreach (Component comp in Engine.components.ToArray())
            {
                if (!(comp is Rigidbody2D rb) || rb.isKinematic || rb.destroyed || !rb.gameObject.activeInHierarchy) continue;
                List<Collider2D> own = cols.FindAll(c => c.attachedRigidbody == rb);
                float smallest = float.PositiveInfinity;
                foreach (Collider2D c in own)
                {
                    Shape s = ShapeOf(c);
                    smallest = Mathf.Min(smallest, s.circle ? s.r : Mathf.Min(s.half.x, s.half.y));
                }
                Vector2 v = rb.velocity + gravity * (rb.gravityScale * dt);
                float travel = v.magnitude * dt;
                int steps = smallest > 0f && !float.IsInfinity(smallest)
                    ? (int)Math.Min(MaxSubSteps, Math.Max(1.0, Math.Ceiling(travel / (0.25f * smallest))))
                    : (own.Count > 0 && travel > 0f ? MaxSubSteps : 1);
                Transform tr = rb.transform;
                for (int i = 0; i < steps; i++)
                {
                    tr.position += (Vector3)(v * (dt / steps));
                    foreach (Collider2D c in own)
                    {
                        if (c.isTrigger) continue;
                        foreach (Collider2D o in cols)
                        {
                            if (o.isTrigger || o.attachedRigidbody == rb || IsIgnored(c, o)) continue;
                            if (!Contact(ShapeOf(c), ShapeOf(o), out Vector2 n, out float depth) || depth <= 0f) continue;
                            tr.position += (Vector3)(n * depth);
                            now.Add((c, o)); // a bounce counts as touching even if the body has left by the end of the step
                            float into = Vector2.Dot(v, n);
                            // The velocity component into the contact is fully reversed here,
                            // which gives a perfectly elastic bounce with no friction, whatever
                            // sharedMaterial holds. Unity uses the material's bounciness, which
                            // defaults to 0, and its friction.
                            if (into < 0f) v -= n * (2f * into);
                        }
                    }
                }
                rb.velocity = v;
            }

            // 2. Find the touching pairs, then send the enter messages.
            var messages = new List<(GameObject go, string name, object arg)>();
            // Only enter messages are sent here. Unity also sends OnCollisionStay2D,
            // OnCollisionExit2D, OnTriggerStay2D and OnTriggerExit2D.
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || (ra != null && ra == rb) || IsIgnored(a, b)) continue;
                    if (!now.Contains((a, b)) && !Contact(ShapeOf(a), ShapeOf(b), out _, out _)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        messages.Add((a.gameObject, "OnTriggerEnter2D", b));
                        messages.Add((b.gameObject, "OnTriggerEnter2D", a));
                    }
                    else if (IsDynamic(ra) || IsDynamic(rb))
                    {
                        messages.Add((a.gameObject, "OnCollisionEnter2D", new Collision2D(b)));
                        messages.Add((b.gameObject, "OnCollisionEnter2D", new Collision2D(a)));
                    }
                }
            }
            touching = now;
            foreach (var m in messages) Engine.Send(m.go, m.name, m.arg);
        }

        internal static void MouseDown(Vector2 worldPoint)
        {
            // Every game object with a live collider under the point gets OnMouseDown here,
            // whatever its layer. Unity sends it to one object hit by the mouse and skips objects
            // on the Ignore Raycast layer.
            var hit = new List<GameObject>();
            foreach (Collider2D col in LiveColliders())
                if (Contains(ShapeOf(col), worldPoint) && !hit.Contains(col.gameObject)) hit.Add(col.gameObject);
            foreach (GameObject go in hit) Engine.Send(go, "OnMouseDown", null);
        }

        internal static void Reset()
        {
            touching.Clear();
            Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
            gravity = new Vector2(0f, -9.81f);
        }

        // --- helpers ---

        struct Shape { public bool circle; public Vector2 c, half; public float r; }

        static List<Collider2D> LiveColliders()
        {
            var list = new List<Collider2D>();
            foreach (Component comp in Engine.components)
                if (comp is Collider2D col && IsLive(col)) list.Add(col);
            return list;
        }

        static bool IsLive(Collider2D c) => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy;
        static bool IsDynamic(Rigidbody2D rb) => rb != null && !rb.isKinematic;
        static bool IsIgnored(Collider2D a, Collider2D b) => ignoredLayers[a.gameObject.layer, b.gameObject.layer];

        /// <summary>
        /// Shapes here use only the transform's position and lossy scale, so boxes stay
        /// axis-aligned and no collider offset is applied. Unity rotates box colliders with the
        /// transform and adds the collider's offset.
        /// </summary>
        static Shape ShapeOf(Collider2D col)
        {
            Transform t = col.transform;
            Vector3 scale = t.lossyScale;
            Shape s = new Shape { c = t.position };
            if (col is CircleCollider2D circle)
            {
                s.circle = true;
                s.r = circle.radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
            }
            else if (col is BoxCollider2D box)
                s.half = new Vector2(box.size.x * Mathf.Abs(scale.x), box.size.y * Mathf.Abs(scale.y)) * 0.5f;
            return s;
        }

        static bool Contains(Shape s, Vector2 p) => Contact(new Shape { circle = true, c = p }, s, out _, out _);

        // Overlap of a with b: n is the direction to push a out of b, depth how far (negative when apart).
        static bool Contact(Shape a, Shape b, out Vector2 n, out float depth)
        {
            if (a.circle && b.circle)
            {
                Vector2 d = a.c - b.c;
                float m = d.magnitude;
                n = m > 1e-6f ? d / m : Vector2.up;
                depth = a.r + b.r - m;
            }
            else if (!a.circle && !b.circle)
            {
                Vector2 d = a.c - b.c;
                float px = a.half.x + b.half.x - Mathf.Abs(d.x), py = a.half.y + b.half.y - Mathf.Abs(d.y);
                if (px < py) { n = new Vector2(d.x < 0f ? -1f : 1f, 0f); depth = px; }
                else { n = new Vector2(0f, d.y < 0f ? -1f : 1f); depth = py; }
            }
            else if (a.circle) CircleBox(a, b, out n, out depth);
            else { CircleBox(b, a, out n, out depth); n = -n; }
            return depth >= -Tolerance;
        }

        static void CircleBox(Shape circle, Shape box, out Vector2 n, out float depth)
        {
            Vector2 min = box.c - box.half, max = box.c + box.half, p = circle.c;
            Vector2 nearest = new Vector2(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y));
            Vector2 d = p - nearest;
            float m = d.magnitude;
            if (m > 1e-6f) { n = d / m; depth = circle.r - m; return; }
            // Centre inside the box: leave along the axis of least penetration.
            float left = p.x - min.x, right = max.x - p.x, down = p.y - min.y, up = max.y - p.y;
            float least = Mathf.Min(Mathf.Min(left, right), Mathf.Min(down, up));
            n = least == left ? Vector2.left : least == right ? Vector2.right : least == down ? Vector2.down : Vector2.up;
            depth = least + circle.r;
        }

        static bool RayBox(Shape s, Vector2 o, Vector2 d, out float t, out Vector2 n)
        {
            Vector2 min = s.c - s.half, max = s.c + s.half;
            Span(o.x, d.x, min.x, max.x, out float tx0, out float tx1);
            Span(o.y, d.y, min.y, max.y, out float ty0, out float ty1);
            t = Mathf.Max(tx0, ty0);
            float tEnd = Mathf.Min(tx1, ty1);
            n = tx0 > ty0 ? new Vector2(d.x > 0f ? -1f : 1f, 0f) : new Vector2(0f, d.y > 0f ? -1f : 1f);
            if (t > tEnd || tEnd <= 0f) return false;
            if (t < 0f) { t = 0f; n = -d; } // starts inside
            return true;
        }

        static void Span(float o, float d, float lo, float hi, out float t0, out float t1)
        {
            if (d == 0f)
            {
                bool inside = o >= lo && o <= hi;
                t0 = inside ? float.NegativeInfinity : float.PositiveInfinity;
                t1 = inside ? float.PositiveInfinity : float.NegativeInfinity;
                return;
            }
            float a = (lo - o) / d, b = (hi - o) / d;
            t0 = Mathf.Min(a, b);
            t1 = Mathf.Max(a, b);
        }

        static bool RayCircle(Shape s, Vector2 o, Vector2 d, out float t, out Vector2 n)
        {
            Vector2 m = o - s.c;
            float b = Vector2.Dot(m, d), c = m.sqrMagnitude - s.r * s.r;
            t = 0f; n = -d;
            if (c < 0f) return true; // starts inside
            float disc = b * b - c;
            if (b > 0f || disc < 0f) return false;
            t = -b - Mathf.Sqrt(disc);
            n = (m + d * t).normalized;
            return true;
        }

        sealed class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
        {
            public bool Equals((Collider2D, Collider2D) x, (Collider2D, Collider2D) y) =>
                (ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2)) ||
                (ReferenceEquals(x.Item1, y.Item2) && ReferenceEquals(x.Item2, y.Item1));

            public int GetHashCode((Collider2D, Collider2D) p) =>
                RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
        }
    }
}
