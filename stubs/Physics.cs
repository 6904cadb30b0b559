// Stand-in for Unity (UnityEngine): plain geometric 2D physics. Boxes are taken by their
// axis-aligned bounds, circles as circles. Each step moves bodies by their velocity; Dynamic bodies
// get gravity, stop against solid colliders and are lifted out of one they sank into. Touching
// pairs then get the trigger and collision messages. No solver and no rotation of bodies; friction
// only slows a body that lands.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static int NameToLayer(string name) => Array.IndexOf(Physics2D.layerNames, name);
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal virtual bool IsCircle => false;
        internal abstract void Box(out Vector2 min, out Vector2 max);
        internal Vector2 Center => transform.TransformPoint(offset);
        internal virtual float Radius => 0;
        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override void Box(out Vector2 min, out Vector2 max)
        {
            min = new Vector2(float.MaxValue, float.MaxValue); max = new Vector2(float.MinValue, float.MinValue);
            foreach (var (sx, sy) in new[] { (-1, -1), (-1, 1), (1, -1), (1, 1) })
            {
                Vector2 p = transform.TransformPoint(offset + new Vector2(sx * size.x / 2, sy * size.y / 2));
                min = new Vector2(Math.Min(min.x, p.x), Math.Min(min.y, p.y));
                max = new Vector2(Math.Max(max.x, p.x), Math.Max(max.y, p.y));
            }
        }
    }

    /// <summary>
    /// CapsuleCollider2D here is a BoxCollider2D of the same size, so it collides as a box without
    /// rounded ends, and GetComponent&lt;BoxCollider2D&gt; also finds it; in Unity the capsule has
    /// round ends and is not a BoxCollider2D.
    /// </summary>
    public class CapsuleCollider2D : BoxCollider2D { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override bool IsCircle => true;
        internal override float Radius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal override void Box(out Vector2 min, out Vector2 max)
        {
            Vector2 c = Center; float r = Radius;
            min = new Vector2(c.x - r, c.y - r); max = new Vector2(c.x + r, c.y + r);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType;
        public float gravityScale = 1, mass = 1;
        public bool simulated = true;
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
        }
    }

    public class DistanceJoint2D : Behaviour
    {
        Rigidbody2D connected;
        public float distance = 1;
        public bool autoConfigureDistance = true, maxDistanceOnly;
        public Rigidbody2D connectedBody
        {
            get => connected;
            set
            {
                connected = value;
                if (autoConfigureDistance && value != null) distance = Vector2.Distance(transform.position, value.transform.position);
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector2 gravity = new Vector2(0, -9.81f);
        public static bool queriesStartInColliders = true;
        const float Touch = 0.01f, Friction = 0.4f;
        internal static readonly string[] layerNames = new[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" }
            .Concat(new string[26]).ToArray();
        static readonly bool[,] ignoreLayers = new bool[32, 32];
        static readonly HashSet<(Collider2D, Collider2D)> ignorePairs = new HashSet<(Collider2D, Collider2D)>();
        static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        /// <summary>Project settings (not Unity API): names a layer, as the editor's Tags and Layers page does.</summary>
        public static void SetLayerName(int layer, string name) => layerNames[layer] = name;

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignoreLayers[layer1, layer2] = ignore;
            ignoreLayers[layer2, layer1] = ignore;
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignoreLayers[layer1, layer2];
        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true)
        {
            if (ignore) { ignorePairs.Add((a, b)); ignorePairs.Add((b, a)); }
            else { ignorePairs.Remove((a, b)); ignorePairs.Remove((b, a)); }
        }

        internal static void ResetRun() { ignorePairs.Clear(); contacts.Clear(); }

        static bool Ignored(Collider2D a, Collider2D b)
            => ignorePairs.Contains((a, b)) || ignoreLayers[a.gameObject.layer, b.gameObject.layer];

        // ---- queries ----

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
            => Raycast(start, end - start, (end - start).magnitude, layerMask);

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Vector2 dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Host.colliders)
            {
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float? t = c.IsCircle ? RayCircle(origin, dir, c.Center, c.Radius) : RayBox(c, origin, dir);
                if (t.HasValue && t.Value <= distance)
                {
                    if (t.Value == 0 && !queriesStartInColliders) continue;
                    Vector2 p = origin + dir * t.Value;
                    hits.Add(new RaycastHit2D { collider = c, distance = t.Value, point = p });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static float? RayBox(Collider2D c, Vector2 o, Vector2 d)
        {
            c.Box(out Vector2 min, out Vector2 max);
            float tmin = 0, tmax = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float from = axis == 0 ? o.x : o.y, dir = axis == 0 ? d.x : d.y, lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
                if (Math.Abs(dir) < 1e-8f) { if (from < lo || from > hi) return null; continue; }
                float t1 = (lo - from) / dir, t2 = (hi - from) / dir;
                if (t1 > t2) (t1, t2) = (t2, t1);
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return null;
            }
            return tmin;
        }

        static float? RayCircle(Vector2 o, Vector2 d, Vector2 c, float r)
        {
            Vector2 m = o - c;
            float b = Vector2.Dot(m, d), cc = m.sqrMagnitude - r * r;
            if (cc <= 0) return 0;
            float disc = b * b - cc;
            if (b > 0 || disc < 0) return null;
            return -b - (float)Math.Sqrt(disc);
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
            => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
            => Host.colliders.Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0 && CircleHits(c, point, radius)).ToArray();

        static bool CircleHits(Collider2D c, Vector2 p, float r)
        {
            if (c.IsCircle) return Vector2.Distance(c.Center, p) <= c.Radius + r;
            c.Box(out Vector2 min, out Vector2 max);
            Vector2 q = new Vector2(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y));
            return Vector2.Distance(p, q) <= r;
        }

        /// <summary>How far two colliders overlap (negative: the gap between them).</summary>
        static float Overlap(Collider2D a, Collider2D b)
        {
            if (a.IsCircle && b.IsCircle) return a.Radius + b.Radius - Vector2.Distance(a.Center, b.Center);
            if (a.IsCircle || b.IsCircle)
            {
                Collider2D circle = a.IsCircle ? a : b, box = a.IsCircle ? b : a;
                box.Box(out Vector2 min, out Vector2 max);
                Vector2 p = circle.Center;
                Vector2 q = new Vector2(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y));
                return circle.Radius - Vector2.Distance(p, q);
            }
            a.Box(out Vector2 amin, out Vector2 amax);
            b.Box(out Vector2 bmin, out Vector2 bmax);
            return Math.Min(Math.Min(amax.x - bmin.x, bmax.x - amin.x), Math.Min(amax.y - bmin.y, bmax.y - amin.y));
        }

        // ---- the step ----

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in Host.bodies.ToList())
            {
                if (body.destroyed || !body.simulated || !body.gameObject.activeInHierarchy || body.bodyType == RigidbodyType2D.Static) continue;
                if (body.bodyType == RigidbodyType2D.Dynamic)
                {
                    body.velocity += gravity * body.gravityScale * dt;
                    MoveAxis(body, body.velocity.x * dt, 0);
                    if (MoveAxis(body, body.velocity.y * dt, 1) > 0)
                    {
                        // Landed on something: friction (the default material's 0.4) slows sliding.
                        float slow = Friction * Math.Abs(gravity.y) * body.gravityScale * dt;
                        body.velocity = new Vector2(Mathf.MoveTowards(body.velocity.x, 0, slow), body.velocity.y);
                    }
                    KeepJoints(body);
                    PushUp(body);
                }
                else body.transform.position += (Vector3)(body.velocity * dt);
            }
            SendContacts();
        }

        static IEnumerable<Collider2D> Solid(Rigidbody2D body, bool own)
            => Host.colliders.Where(c => c.Live && !c.isTrigger && (c.attachedRigidbody == body) == own);

        /// <summary>Moves along one axis and stops against solids; returns the push-back, signed
        /// against the motion (above 0 when something was in the way).</summary>
        static float MoveAxis(Rigidbody2D body, float delta, int axis)
        {
            if (delta == 0) return 0;
            Transform t = body.transform;
            t.position += axis == 0 ? new Vector3(delta, 0, 0) : new Vector3(0, delta, 0);
            List<Collider2D> mine = Solid(body, true).ToList();
            float pushed = 0;
            if (mine.Count == 0) return 0;
            foreach (Collider2D other in Solid(body, false).ToList())
                foreach (Collider2D own in mine)
                {
                    if (Ignored(own, other) || Overlap(own, other) <= 1e-4f) continue;
                    own.Box(out Vector2 amin, out Vector2 amax);
                    other.Box(out Vector2 bmin, out Vector2 bmax);
                    float push = axis == 0 ? (delta > 0 ? bmin.x - amax.x : bmax.x - amin.x)
                                           : (delta > 0 ? bmin.y - amax.y : bmax.y - amin.y);
                    if (Math.Sign(push) == Math.Sign(delta) || Math.Abs(push) > Math.Abs(delta) + 1e-3f) continue;
                    t.position += axis == 0 ? new Vector3(push, 0, 0) : new Vector3(0, push, 0);
                    body.velocity = axis == 0 ? new Vector2(0, body.velocity.y) : new Vector2(body.velocity.x, 0);
                    pushed = -push * Math.Sign(delta);
                }
            return pushed;
        }

        /// <summary>A body sunk into the top of a solid (moved there by its transform or a joint, or the
        /// solid rose under it) is lifted onto it, when that is its smallest way out. Never sideways:
        /// boxes are taken by their bounds, so that would make a wall of a tilted plank.</summary>
        static void PushUp(Rigidbody2D body)
        {
            foreach (Collider2D own in Solid(body, true).ToList())
                foreach (Collider2D other in Solid(body, false).ToList())
                {
                    if (Ignored(own, other) || Overlap(own, other) <= 1e-3f) continue;
                    own.Box(out Vector2 amin, out Vector2 amax);
                    other.Box(out Vector2 bmin, out Vector2 bmax);
                    float up = bmax.y - amin.y;
                    if (up > Math.Min(Math.Min(amax.x - bmin.x, bmax.x - amin.x), amax.y - bmin.y)) continue;
                    body.transform.position += new Vector3(0, up, 0);
                    if (body.velocity.y < 0) body.velocity = new Vector2(body.velocity.x, 0);
                }
        }

        static void KeepJoints(Rigidbody2D body)
        {
            foreach (DistanceJoint2D joint in body.GetComponents<DistanceJoint2D>())
            {
                // A joint with no connected body is skipped here; in Unity it holds the body to a
                // fixed point in world space instead.
                if (!joint.enabled || joint.connectedBody == null) continue;
                // The two transform positions are the joint's ends here; Unity measures between
                // the joint's anchor and connectedAnchor points.
                Vector2 anchor = joint.connectedBody.transform.position;
                Vector2 d = (Vector2)body.transform.position - anchor;
                float len = d.magnitude;
                if (len < 1e-5f || (joint.maxDistanceOnly && len <= joint.distance)) continue;
                Vector2 n = d / len;
                body.transform.position = anchor + n * joint.distance;
                body.velocity -= n * Vector2.Dot(body.velocity, n);
            }
        }

        static bool Contacting(Collider2D a, Collider2D b, out bool trigger)
        {
            trigger = a.isTrigger || b.isTrigger;
            Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            if (ra == null && rb == null) return false;
            if (ra == rb) return false;
            if (!trigger)
            {
                bool dynA = ra != null && ra.bodyType == RigidbodyType2D.Dynamic, dynB = rb != null && rb.bodyType == RigidbodyType2D.Dynamic;
                if (!dynA && !dynB) return false;
            }
            if (Ignored(a, b)) return false;
            return Overlap(a, b) >= (trigger ? 0 : -Touch);
        }

        static void SendContacts()
        {
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            List<Collider2D> live = Host.colliders.Where(c => c.Live).ToList();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if (Contacting(live[i], live[j], out bool trigger)) now[(live[i], live[j])] = trigger;
            Dictionary<(Collider2D, Collider2D), bool> before = contacts;
            contacts = now;
            foreach (var pair in now)
                Send(pair.Key.Item1, pair.Key.Item2, pair.Value, before.ContainsKey(pair.Key) ? "Stay2D" : "Enter2D");
            foreach (var pair in before)
                if (!now.ContainsKey(pair.Key)) Send(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit2D");
        }

        static void Send(Collider2D a, Collider2D b, bool trigger, string phase)
        {
            if (trigger)
            {
                Deliver(a, "OnTrigger" + phase, b);
                Deliver(b, "OnTrigger" + phase, a);
                return;
            }
            Deliver(a, "OnCollision" + phase, new Collision2D { collider = b });
            Deliver(b, "OnCollision" + phase, new Collision2D { collider = a });
        }

        static void Deliver(Collider2D to, string message, object arg)
        {
            if (to.destroyed || !to.gameObject.activeInHierarchy) return;
            var targets = new List<GameObject> { to.gameObject };
            Rigidbody2D rb = to.attachedRigidbody;
            if (rb != null && rb.gameObject != to.gameObject) targets.Add(rb.gameObject);
            foreach (GameObject go in targets)
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                    if (mb.awoken && !mb.destroyed && go.activeInHierarchy) Host.Call(mb, message, arg);
        }
    }
}
