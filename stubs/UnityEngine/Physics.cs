// Stand-in for Unity's 2D physics, plain: bodies integrate gravity and velocity, a spring joint holds
// its body on a circle like a rope, colliders are tested by world bounding boxes and report the step
// a contact starts (OnTriggerEnter2D or OnCollisionEnter2D). No collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public static class Physics2D
    {
        private static readonly HashSet<(Collider2D, Collider2D)> _contacts = new HashSet<(Collider2D, Collider2D)>();

        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        public static bool autoSimulation { get; set; } = true;

        internal static void Reset()
        {
            gravity = new Vector2(0, -9.81f);
            autoSimulation = true;
            _contacts.Clear();
        }

        internal static void Step(float deltaTime)
        {
            var objects = Engine.SceneObjects.Where(go => go.activeInHierarchy && !go._destroyed).ToList();
            var bodies = objects.SelectMany(go => go.GetComponents<Rigidbody2D>()).ToList();
            // Only Dynamic bodies move; a Kinematic body here stays where it is whatever its
            // velocity, while Unity moves Kinematic bodies by their velocity.
            foreach (var body in bodies.Where(b => b.bodyType == RigidbodyType2D.Dynamic))
            {
                body.velocity += gravity * body.gravityScale * deltaTime;
                body.position += body.velocity * deltaTime;
                body.rotation += body.angularVelocity * deltaTime;
            }
            foreach (var joint in objects.SelectMany(go => go.GetComponents<SpringJoint2D>()))
            {
                joint.Hold();
            }

            var colliders = objects.SelectMany(go => go.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
            var bounds = colliders.ToDictionary(c => c, c => c.WorldBounds());
            var touching = new HashSet<(Collider2D, Collider2D)>();
            var started = new List<(Collider2D, Collider2D)>();
            foreach (var moving in colliders.Where(c => c.attachedRigidbody != null && c.attachedRigidbody.bodyType == RigidbodyType2D.Dynamic))
            {
                foreach (var other in colliders)
                {
                    if (other == moving || other.attachedRigidbody != null && other.attachedRigidbody == moving.attachedRigidbody
                        || !bounds[moving].Overlaps(bounds[other]))
                    {
                        continue;
                    }
                    var pair = moving.GetHashCode() < other.GetHashCode() ? (moving, other) : (other, moving);
                    if (touching.Add(pair) && !_contacts.Contains(pair))
                    {
                        started.Add(pair);
                    }
                }
            }
            _contacts.Clear();
            _contacts.UnionWith(touching);

            foreach (var (a, b) in started)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.SendMessage(a.gameObject, "OnTriggerEnter2D", b);
                    Engine.SendMessage(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Engine.SendMessage(a.gameObject, "OnCollisionEnter2D", new Collision2D(b));
                    Engine.SendMessage(b.gameObject, "OnCollisionEnter2D", new Collision2D(a));
                }
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType { get; set; } = RigidbodyType2D.Dynamic;
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        /// <summary>
        /// Mass is fixed at 1 and cannot be set, unlike Unity, where a body's mass can be set.
        /// </summary>
        public float mass => 1f;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public float rotation
        {
            get => transform.eulerAngles.z;
            set => transform.eulerAngles = new Vector3(0, 0, value);
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            // Force mode adds force times Time.deltaTime to velocity at once; Unity instead
            // accumulates forces and applies them during the next physics step.
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.deltaTime;
        }
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
    }

    public class SpringJoint2D : Joint2D
    {
        public float distance { get; set; } = 1f;

        /// <summary>Puts the connected body back on the circle and drops its outward velocity.</summary>
        internal void Hold()
        {
            var body = connectedBody;
            if (!enabled || body == null || body.bodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }
            Vector2 anchor = transform.position;
            var offset = body.position - anchor;
            var length = offset.magnitude;
            if (length < 1e-5f)
            {
                return;
            }
            var outward = offset / length;
            // Only the connected body moves, and it is put at exactly distance from this object
            // whether it was nearer or farther; Unity's SpringJoint2D pulls both bodies toward the
            // distance through a spring with frequency and damping.
            body.position = anchor + outward * distance;
            var radial = Vector2.Dot(body.velocity, outward);
            if (radial > 0)
            {
                body.velocity -= outward * radial;
            }
        }
    }

    public class Collision2D
    {
        public Collision2D(Collider2D other)
        {
            collider = other;
        }

        public Collider2D collider { get; }

        public Rigidbody2D rigidbody => collider.attachedRigidbody;

        public GameObject gameObject => collider.gameObject;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal abstract Bounds2D WorldBounds();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Bounds2D WorldBounds()
        {
            var half = size / 2;
            return Bounds2D.Of(new[]
            {
                transform.TransformPoint(offset + new Vector2(-half.x, -half.y)),
                transform.TransformPoint(offset + new Vector2(half.x, -half.y)),
                transform.TransformPoint(offset + new Vector2(half.x, half.y)),
                transform.TransformPoint(offset + new Vector2(-half.x, half.y))
            });
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override Bounds2D WorldBounds()
        {
            Vector2 center = transform.TransformPoint(offset);
            var scale = transform.lossyScale;
            var r = radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            return new Bounds2D(center.x - r, center.y - r, center.x + r, center.y + r);
        }
    }

    internal struct Bounds2D
    {
        public readonly float MinX, MinY, MaxX, MaxY;

        public Bounds2D(float minX, float minY, float maxX, float maxY)
        {
            MinX = minX;
            MinY = minY;
            MaxX = maxX;
            MaxY = maxY;
        }

        public static Bounds2D Of(IEnumerable<Vector3> points)
        {
            var list = points.ToList();
            return new Bounds2D(list.Min(p => p.x), list.Min(p => p.y), list.Max(p => p.x), list.Max(p => p.y));
        }

        public bool Overlaps(Bounds2D other) =>
            MinX <= other.MaxX && other.MinX <= MaxX && MinY <= other.MaxY && other.MinY <= MaxY;

        public bool Contains(Vector2 point) => point.x >= MinX && point.x <= MaxX && point.y >= MinY && point.y <= MaxY;
    }
}
