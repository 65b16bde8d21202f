// Stand-in for the Unity engine, written for this game's scripts from their calls; not Unity's code.
// 2D physics with circle colliders: rays, overlaps, bodies moved by their velocity, collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Component { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct Ray2D
    {
        public Vector2 origin, direction;

        public Ray2D(Vector2 origin, Vector2 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point, normal;
        public float distance;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();

        /// <summary>Colliders of the scene's active objects whose layer is in the mask.</summary>
        static List<CircleCollider2D> Colliders(int layerMask) =>
            Engine.Active<CircleCollider2D>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0).ToList();

        /// <summary>The closest hit within distance; a ray starting inside a collider hits it at distance 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask = -1)
        {
            Vector2 d = direction.normalized;
            var best = new RaycastHit2D { distance = float.MaxValue };
            foreach (var c in Colliders(layerMask))
            {
                Vector2 center = c.transform.position;
                Vector2 m = origin - center;
                float b = Vector2.Dot(m, d), outside = m.sqrMagnitude - c.radius * c.radius, t = 0;
                if (outside > 0)
                {
                    float disc = b * b - outside;
                    if (b > 0 || disc < 0) continue;
                    t = -b - MathF.Sqrt(disc);
                }
                if (t > distance || t >= best.distance) continue;
                Vector2 point = origin + d * t;
                best = new RaycastHit2D { collider = c, point = point, distance = t, normal = t == 0 ? d * -1 : (point - center).normalized };
            }
            return best.collider == null ? new RaycastHit2D() : best;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Colliders(layerMask).Where(c => Overlap(c, point, radius)).ToArray<Collider2D>();

        static bool Overlap(CircleCollider2D c, Vector2 point, float radius) =>
            Vector2.Distance(c.transform.position, point) <= c.radius + radius;

        /// <summary>
        /// Moves each body by velocity × dt (no gravity, no push-out), then sends OnCollisionEnter2D to
        /// both objects of each pair that begins to overlap when at least one of them has a body.
        /// </summary>
        internal static void Simulate()
        {
            foreach (var body in Engine.Active<Rigidbody2D>())
            {
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
            var colliders = Colliders(-1);
            var now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    if (!Overlap(a, b.transform.position, b.radius)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)) || !a.GetComponent<Rigidbody2D>() && !b.GetComponent<Rigidbody2D>()) continue;
                    a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }
    }
}
