// Stand-in for the Unity engine (not the engine itself): 2D physics with boxes, one step a frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Step moves a body only by its velocity with no gravity term, while Unity's bodies fall under
    /// gravity by default.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        /// <summary>
        /// The box here ignores the transform's scale, which Unity multiplies into a
        /// BoxCollider2D's bounds.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.position + (Vector3)offset, size);
    }

    public class Collision2D
    {
        internal Collision2D(GameObject gameObject) => this.gameObject = gameObject;

        public GameObject gameObject { get; }
    }

    public struct RaycastHit2D
    {
        public Transform transform;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> overlapping = new HashSet<(Collider2D, Collider2D)>();
        static Dictionary<Collider2D, HashSet<Collider2D>> contacts = new Dictionary<Collider2D, HashSet<Collider2D>>();

        static List<T> Active<T>() => Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToList();

        static List<Collider2D> Colliders() => Active<Collider2D>().Where(c => c.enabled).ToList();

        // The first collider along the ray, triggers included; one that holds the origin comes first.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            var hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (Collider2D collider in Colliders())
            {
                float near = 0, far = float.MaxValue;
                Bounds box = collider.bounds;
                for (int axis = 0; axis < 2 && near <= far; axis++)
                {
                    float start = ((Vector3)origin)[axis], step = ((Vector3)direction)[axis];
                    if (step == 0)
                    {
                        if (start < box.min[axis] || start > box.max[axis]) near = float.MaxValue;
                        continue;
                    }
                    float t1 = (box.min[axis] - start) / step, t2 = (box.max[axis] - start) / step;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < nearest)
                {
                    nearest = near;
                    hit.transform = collider.transform;
                }
            }
            return hit;
        }

        static bool Overlap(Bounds a, Bounds b) =>
            a.min.x < b.max.x - 1e-3f && b.min.x < a.max.x - 1e-3f && a.min.y < b.max.y - 1e-3f && b.min.y < a.max.y - 1e-3f;

        // Moves each body by its velocity, one axis at a time, pushing it back out of the solid colliders
        // it runs into; then sends the collision and trigger messages.
        internal static void Step()
        {
            List<Collider2D> colliders = Colliders();
            List<Collider2D> solids = colliders.Where(c => !c.isTrigger).ToList();
            var touching = new Dictionary<Collider2D, HashSet<Collider2D>>();
            foreach (Rigidbody2D body in Active<Rigidbody2D>())
            {
                Collider2D own = solids.FirstOrDefault(c => c.gameObject == body.gameObject);
                var hits = new HashSet<Collider2D>();
                for (int axis = 0; axis < 2; axis++)
                {
                    float move = ((Vector3)body.velocity)[axis] * Time.deltaTime;
                    Vector3 position = body.transform.position;
                    position[axis] += move;
                    body.transform.position = position;
                    foreach (Collider2D other in solids)
                    {
                        if (own == null || move == 0 || other == own || !Overlap(own.bounds, other.bounds)) continue;
                        position = body.transform.position;
                        position[axis] += move > 0 ? other.bounds.min[axis] - own.bounds.max[axis] : other.bounds.max[axis] - own.bounds.min[axis];
                        body.transform.position = position;
                        hits.Add(other);
                    }
                }
                if (own == null) continue;
                touching[own] = hits;
                contacts.TryGetValue(own, out HashSet<Collider2D> before);
                foreach (Collider2D other in hits)
                {
                    Collide(own, other, before != null && before.Contains(other) ? "OnCollisionStay2D" : "OnCollisionEnter2D");
                }
                foreach (Collider2D other in before?.Except(hits) ?? Enumerable.Empty<Collider2D>())
                {
                    Collide(own, other, "OnCollisionExit2D");
                }
            }
            contacts = touching;

            var now = new HashSet<(Collider2D, Collider2D)>();
            Bounds[] boxes = colliders.Select(c => c.bounds).ToArray();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !Overlap(boxes[i], boxes[j])) continue;
                    now.Add((a, b));
                    // Only OnTriggerEnter2D is sent here: a pair that stays or separates gets no
                    // OnTriggerStay2D or OnTriggerExit2D, both of which Unity sends.
                    if (overlapping.Contains((a, b))) continue;
                    Host.Send(a.gameObject, "OnTriggerEnter2D", b);
                    Host.Send(b.gameObject, "OnTriggerEnter2D", a);
                }
            }
            overlapping = now;
        }

        static void Collide(Collider2D a, Collider2D b, string message)
        {
            Host.Send(a.gameObject, message, new Collision2D(b.gameObject));
            Host.Send(b.gameObject, message, new Collision2D(a.gameObject));
        }
    }
}
