// Stands in for the Unity engine's 2D physics: box colliders (turned and scaled with their
// transform), raycasts, overlap queries, trigger messages, and rigidbodies that fall and stop
// against solid colliders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal abstract Vector2[] Corners();

        public Bounds bounds => Bounds.Around(Corners());
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;

        internal override Vector2[] Corners()
        {
            Vector2 e = size / 2;
            return new[] { -e, new Vector2(e.x, -e.y), e, new Vector2(-e.x, e.y) }.Select(p => (Vector2)transform.TransformPoint(offset + p)).ToArray();
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Vector2 normal;
        public float distance;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static Dictionary<Collider2D, List<Collider2D>> touching = new Dictionary<Collider2D, List<Collider2D>>();

        static IEnumerable<Collider2D> Colliders(int layerMask) => Engine.all.OfType<Collider2D>().Where(c => c.live && (layerMask & 1 << c.gameObject.layer) != 0);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1) => RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();

        // Every collider the ray enters, nearest first; a ray starting inside one hits it at 0.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            Vector2 d = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach(Collider2D c in Colliders(layerMask))
            {
                Vector2[] p = c.Corners();
                var hit = new RaycastHit2D { collider = c, point = origin, normal = -d, distance = Inside(p, origin) ? 0 : float.PositiveInfinity };
                for(int i = 0; i < p.Length && hit.distance > 0; i++)
                {
                    Vector2 a = p[i], e = p[(i + 1) % p.Length] - a, w = a - origin;
                    float den = d.x * e.y - d.y * e.x;
                    if(Mathf.Abs(den) < 1e-9f) continue;
                    float t = (w.x * e.y - w.y * e.x) / den, s = (w.x * d.y - w.y * d.x) / den;
                    if(t < 0 || s < 0 || s > 1 || t >= hit.distance) continue;
                    Vector2 n = new Vector2(-e.y, e.x).normalized;
                    hit.normal = Vector2.Dot(n, d) > 0 ? -n : n;
                    hit.distance = t;
                    hit.point = origin + d * t;
                }
                if(hit.distance <= distance) hits.Add(hit);
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        // Colliders overlapping the rectangle between two corners.
        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask = -1)
        {
            Vector2[] area = { pointA, new Vector2(pointB.x, pointA.y), pointB, new Vector2(pointA.x, pointB.y) };
            return Colliders(layerMask).Where(c => Overlap(area, c.Corners())).ToArray();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1) => Colliders(layerMask).Where(c => Distance(c.Corners(), point) <= radius).ToArray();

        static bool Inside(Vector2[] p, Vector2 q)
        {
            float sign = 0;
            for(int i = 0; i < p.Length; i++)
            {
                Vector2 e = p[(i + 1) % p.Length] - p[i], w = q - p[i];
                float cross = e.x * w.y - e.y * w.x;
                if(cross * sign < 0 || Mathf.Abs(cross) < 1e-9f) return false;
                sign = cross;
            }
            return true;
        }

        static float Distance(Vector2[] p, Vector2 q)
        {
            if(Inside(p, q)) return 0;
            float best = float.PositiveInfinity;
            for(int i = 0; i < p.Length; i++)
            {
                Vector2 a = p[i], e = p[(i + 1) % p.Length] - a;
                float s = Mathf.Clamp(Vector2.Dot(q - a, e) / Vector2.Dot(e, e), 0, 1);
                best = Mathf.Min(best, (a + e * s - q).magnitude);
            }
            return best;
        }

        // Two convex shapes overlap unless an edge normal of one separates them; touching is apart.
        static bool Overlap(Vector2[] a, Vector2[] b) => !Separated(a, b) && !Separated(b, a);

        static bool Separated(Vector2[] a, Vector2[] b)
        {
            for(int i = 0; i < a.Length; i++)
            {
                Vector2 e = a[(i + 1) % a.Length] - a[i], n = new Vector2(-e.y, e.x).normalized;
                float aMin = a.Min(p => Vector2.Dot(n, p)), aMax = a.Max(p => Vector2.Dot(n, p));
                float bMin = b.Min(p => Vector2.Dot(n, p)), bMax = b.Max(p => Vector2.Dot(n, p));
                if(aMax <= bMin + 1e-4f || bMax <= aMin + 1e-4f) return true;
            }
            return false;
        }

        static bool Within(Component c, GameObject root)
        {
            for(Transform t = c.transform; t != null; t = t.parent) if(t.gameObject == root) return true;
            return false;
        }

        internal static void Step(float dt)
        {
            foreach(Rigidbody2D body in Engine.all.OfType<Rigidbody2D>().Where(b => b.gameObject.activeInHierarchy).ToList())
            {
                var own = Colliders(-1).Where(c => !c.isTrigger && Within(c, body.gameObject)).ToList();
                var ownAtStart = own.Select(o => o.Corners()).ToList();
                // Solid colliders don't move while the body does, so their corners are found once.
                var solid = Colliders(-1).Where(c => !c.isTrigger && !Within(c, body.gameObject) && c.GetComponent<Rigidbody2D>() == null)
                    .Select(c => c.Corners()).Where(p => !ownAtStart.Any(o => Overlap(o, p))).ToList();
                body.velocity += gravity * dt;
                // A body that lands loses its sideways speed too.
                if(Move(body, own, solid, new Vector2(0, body.velocity.y * dt))) body.velocity = body.velocity.y < 0 ? Vector2.zero : new Vector2(body.velocity.x, 0);
                if(Move(body, own, solid, new Vector2(body.velocity.x * dt, 0))) body.velocity.x = 0;
            }
            foreach(Collider2D trigger in Colliders(-1).Where(c => c.isTrigger).ToList())
            {
                // Needs no Rigidbody2D on either side, unlike Unity, where a trigger pair only
                // reports when one of them has a Rigidbody2D.
                var now = Colliders(-1).Where(c => c != trigger && !Within(trigger, c.gameObject) && Overlap(trigger.Corners(), c.Corners())).ToList();
                List<Collider2D> before = touching.TryGetValue(trigger, out var b) ? b : new List<Collider2D>();
                touching[trigger] = now;
                // Only the trigger's own object gets the message, and no OnTriggerStay2D or
                // collision messages are sent. Unity sends enter and exit messages to both
                // objects, and also sends stay messages.
                foreach(Collider2D c in now.Except(before)) Engine.SendToObject(trigger.gameObject, "OnTriggerEnter2D", c);
                foreach(Collider2D c in before.Except(now)) Engine.SendToObject(trigger.gameObject, "OnTriggerExit2D", c);
            }
        }

        // Moves the body as far along step as it goes without entering a solid collider; true when
        // something stopped it.
        static bool Move(Rigidbody2D body, List<Collider2D> own, List<Vector2[]> solid, Vector2 step)
        {
            Vector3 start = body.transform.position;
            bool Blocked(float f)
            {
                body.transform.position = start + (Vector3)(step * f);
                return own.Select(o => o.Corners()).Any(p => solid.Any(c => Overlap(p, c)));
            }
            if(!Blocked(1)) return false;
            float lo = 0, hi = 1;
            for(int i = 0; i < 12; i++)
            {
                float mid = (lo + hi) / 2;
                if(Blocked(mid)) hi = mid;
                else lo = mid;
            }
            Blocked(lo);
            return true;
        }
    }
}
