// Stand-in for the Unity engine's physics: a plain 2D body step with triggers, 2D queries, and 3D box raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask m) => m.value;

        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float drag;

        public override string Describe() => $"velocity {velocity} gravity {gravityScale}";
    }

    public abstract class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Vector2 center => (Vector2)transform.position + offset;

        internal abstract Vector2 half { get; }

        internal bool circle => this is CircleCollider2D;

        internal bool body => GetComponent<Rigidbody2D>() != null;

        public override string Describe() => $"{GetType().Name} trigger {isTrigger}";
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 half => new Vector2(radius, radius);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 half => size / 2;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        private static HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();

        private static IEnumerable<Collider2D> Colliders(int mask = -1)
        {
            return Engine.objects.Where(g => g.activeInHierarchy && (mask & (1 << g.layer)) != 0)
                .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToArray();
        }

        internal static void Step()
        {
            var all = Colliders();
            var walls = all.Where(c => !c.isTrigger && !c.body).ToArray();
            foreach (var rb in Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null).ToArray())
            {
                rb.velocity = (rb.velocity + gravity * rb.gravityScale * Time.deltaTime) * (1 / (1 + rb.drag * Time.deltaTime));
                rb.transform.position += (Vector3)(rb.velocity * Time.deltaTime);
                foreach (var own in rb.gameObject.components.OfType<Collider2D>().Where(c => c.enabled && !c.isTrigger))
                {
                    foreach (var wall in walls)
                    {
                        if (Push(own.center, own.half, own.circle, wall) is Vector2 push)
                        {
                            rb.transform.position += (Vector3)push;
                            var n = push.normalized;
                            rb.velocity -= n * Math.Min(0, Vector2.Dot(rb.velocity, n));
                        }
                    }
                }
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var a in all.Where(c => c.body))
            {
                foreach (var b in all.Where(b => b.gameObject != a.gameObject && (a.isTrigger || b.isTrigger) && !(b.body && now.Contains((b, a)))))
                {
                    if (Push(a.center, a.half, a.circle, b) == null)
                    {
                        continue;
                    }
                    now.Add((a, b));
                    var entered = !_touching.Contains((a, b)) && !_touching.Contains((b, a));
                    foreach (var (self, other) in new[] { (a, b), (b, a) })
                    {
                        foreach (var m in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
                        {
                            if (entered)
                            {
                                m.Send("OnTriggerEnter2D", other);
                            }
                            m.Send("OnTriggerStay2D", other);
                        }
                    }
                }
            }
            _touching = now;
        }

        private static Vector2? Push(Vector2 c, Vector2 h, bool circle, Collider2D other)
        {
            if (circle && other.circle)
            {
                var d = c - other.center;
                var pen = h.x + other.half.x - d.magnitude;
                return pen <= 0 ? (Vector2?)null : (d.magnitude > 0 ? d.normalized : Vector2.up) * pen;
            }
            if (circle)
            {
                return PushCircle(c, h.x, other.center, other.half);
            }
            if (other.circle)
            {
                return -PushCircle(other.center, other.half.x, c, h);
            }
            var dd = c - other.center;
            float ox = h.x + other.half.x - Math.Abs(dd.x), oy = h.y + other.half.y - Math.Abs(dd.y);
            if (ox <= 0 || oy <= 0)
            {
                return null;
            }
            return ox < oy ? new Vector2(Math.Sign(dd.x) * ox, 0) : new Vector2(0, Math.Sign(dd.y) * oy);
        }

        private static Vector2? PushCircle(Vector2 c, float r, Vector2 box, Vector2 h)
        {
            var nearest = new Vector2(Math.Clamp(c.x, box.x - h.x, box.x + h.x), Math.Clamp(c.y, box.y - h.y, box.y + h.y));
            var d = c - nearest;
            if (d.magnitude > 0)
            {
                return d.magnitude >= r ? (Vector2?)null : d.normalized * (r - d.magnitude);
            }
            var rel = c - box;
            float ox = h.x - Math.Abs(rel.x) + r, oy = h.y - Math.Abs(rel.y) + r;
            return ox < oy ? new Vector2((rel.x < 0 ? -1 : 1) * ox, 0) : new Vector2(0, (rel.y < 0 ? -1 : 1) * oy);
        }

        private static float? Cast(Vector2 from, Vector2 delta, Collider2D c, Vector2 grow)
        {
            var rel = from - c.center;
            if (c.circle && grow.x == 0)
            {
                float r = c.half.x, a = Vector2.Dot(delta, delta), b = Vector2.Dot(rel, delta), k = Vector2.Dot(rel, rel) - r * r;
                if (k <= 0)
                {
                    return 0;
                }
                var disc = b * b - a * k;
                var t = disc < 0 || a == 0 ? -1 : (-b - MathF.Sqrt(disc)) / a;
                return t >= 0 && t <= 1 ? t : (float?)null;
            }
            var h = c.half + grow;
            float enter = 0, exit = 1;
            foreach (var (p, d, e) in new[] { (rel.x, delta.x, h.x), (rel.y, delta.y, h.y) })
            {
                if (d == 0)
                {
                    if (Math.Abs(p) > e)
                    {
                        return null;
                    }
                    continue;
                }
                float t1 = (-e - p) / d, t2 = (e - p) / d;
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return enter <= exit ? enter : (float?)null;
        }

        private static RaycastHit2D[] CastAll(Vector2 from, Vector2 delta, Vector2 grow, int mask)
        {
            return Colliders(mask).Select(c => (c, t: Cast(from, delta, c, grow))).Where(h => h.t != null).OrderBy(h => h.t)
                .Select(h => new RaycastHit2D { collider = h.c, transform = h.c.transform })
                .ToArray();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1)
        {
            return Colliders(layerMask).FirstOrDefault(c => Push(point, new Vector2(radius, radius), true, c) != null);
        }

        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = -1)
        {
            return CastAll(start, end - start, Vector2.zero, layerMask);
        }

        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask = -1)
        {
            return CastAll(origin, direction.normalized * distance, size / 2, layerMask).FirstOrDefault();
        }
    }

    public class BoxCollider : Component
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            var hits = new List<RaycastHit>();
            foreach (var box in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>()).Where(b => b.enabled))
            {
                var rel = ray.origin - (box.transform.position + box.center);
                float enter = 0, exit = float.MaxValue;
                foreach (var (p, d, e) in new[] { (rel.x, ray.direction.x, box.size.x / 2), (rel.y, ray.direction.y, box.size.y / 2), (rel.z, ray.direction.z, box.size.z / 2) })
                {
                    if (d == 0)
                    {
                        exit = Math.Abs(p) > e ? -1 : exit;
                        continue;
                    }
                    float t1 = (-e - p) / d, t2 = (e - p) / d;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit)
                {
                    hits.Add(new RaycastHit { point = ray.origin + ray.direction * enter, transform = box.transform });
                }
            }
            return hits.ToArray();
        }
    }
}
