// Stand-in for Unity's 2D physics queries: Physics2D.Raycast is a real point-and-segment test
// against the enabled BoxCollider2D, CircleCollider2D and PolygonCollider2D of active objects
// whose GameObject.layer is in the mask; it returns the nearest hit as a RaycastHit2D.
using System;

namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }

        public Transform transform => collider != null ? collider.transform : null;

        public Vector2 point { get; internal set; }

        public float distance { get; internal set; }

        /// <summary>How far along the ray the hit lies, from 0 (origin) to 1 (full distance).</summary>
        public float fraction { get; internal set; }

        /// <summary>True when something was hit.</summary>
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>Every layer except 2 ("Ignore Raycast").</summary>
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>
        /// Casts a ray from origin along direction for distance. A collider containing the origin is
        /// hit at distance 0; triggers are hit too.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Vector2 dir = direction.normalized;
            distance = Math.Max(0f, distance);
            var best = new RaycastHit2D();
            float bestS = float.PositiveInfinity;
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float? s = c.Cast(origin, dir, distance);
                if (s.HasValue && s.Value < bestS)
                {
                    bestS = s.Value;
                    best = new RaycastHit2D
                    {
                        collider = c,
                        point = origin + dir * s.Value,
                        distance = s.Value,
                        fraction = float.IsInfinity(distance) || distance == 0f ? 0f : s.Value / distance,
                    };
                }
            }
            return best;
        }
    }

    /// <summary>Stand-in for Unity's Collider2D: the shared part of the 2D collider shapes.</summary>
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        public bool isTrigger { get; set; }

        /// <summary>World distance along the unit ray at which it first meets this shape, or null.</summary>
        internal abstract float? Cast(Vector2 origin, Vector2 dir, float distance);

        /// <summary>Casts against a polygon given in this collider's local space.</summary>
        internal float? CastPolygon(Vector2[] local, Vector2 origin, Vector2 dir, float distance)
        {
            if (local.Length < 3) return null;
            Transform t = transform;
            Vector2 o = t.InverseTransformPoint(origin);
            Vector2 d = (Vector2)t.InverseTransformPoint(origin + dir) - o;
            if (Contains(local, o)) return 0f;
            float? best = null;
            for (int i = 0; i < local.Length; i++)
            {
                Vector2 a = local[i], e = local[(i + 1) % local.Length] - a;
                float denom = Cross(d, e);
                if (Math.Abs(denom) < 1e-12f) continue;
                Vector2 ao = a - o;
                float s = Cross(ao, e) / denom, u = Cross(ao, d) / denom;
                if (s >= 0f && s <= distance && u >= 0f && u <= 1f && (best == null || s < best)) best = s;
            }
            return best;
        }

        static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

        static bool Contains(Vector2[] poly, Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
            {
                Vector2 a = poly[i], b = poly[j];
                if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
            }
            return inside;
        }
    }

    /// <summary>Stand-in for Unity's BoxCollider2D: a rectangle of size around offset, in local space.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override float? Cast(Vector2 origin, Vector2 dir, float distance)
        {
            Vector2 h = size / 2f, c = offset;
            var corners = new[]
            {
                new Vector2(c.x - h.x, c.y - h.y), new Vector2(c.x + h.x, c.y - h.y),
                new Vector2(c.x + h.x, c.y + h.y), new Vector2(c.x - h.x, c.y + h.y),
            };
            return CastPolygon(corners, origin, dir, distance);
        }
    }

    /// <summary>Stand-in for Unity's CircleCollider2D: a circle of radius around offset, scaled by the larger of x/y scale.</summary>
    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override float? Cast(Vector2 origin, Vector2 dir, float distance)
        {
            Vector2 center = transform.TransformPoint(offset);
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            Vector2 oc = origin - center;
            float cc = Vector2.Dot(oc, oc) - r * r;
            if (cc <= 0f) return 0f;
            float b = Vector2.Dot(oc, dir), disc = b * b - cc;
            if (disc < 0f) return null;
            float hit = -b - MathF.Sqrt(disc);
            return hit >= 0f && hit <= distance ? hit : null;
        }
    }

    /// <summary>Stand-in for Unity's PolygonCollider2D: a closed outline of local points (a unit square until set).</summary>
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } =
        {
            new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f),
        };

        internal override float? Cast(Vector2 origin, Vector2 dir, float distance)
        {
            var local = new Vector2[points.Length];
            for (int i = 0; i < local.Length; i++) local[i] = points[i] + offset;
            return CastPolygon(local, origin, dir, distance);
        }
    }

    /// <summary>
    /// Stand-in for Unity's Collision2D: what OnCollisionEnter2D receives. Contacts are not simulated;
    /// the host builds one naming the other object and delivers it with SendMessage.
    /// </summary>
    public class Collision2D
    {
        public Collision2D(GameObject other)
        {
            gameObject = other;
            collider = other.GetComponent<Collider2D>();
        }

        public Collision2D(Collider2D other)
        {
            gameObject = other.gameObject;
            collider = other;
        }

        public GameObject gameObject { get; }

        public Transform transform => gameObject.transform;

        public Collider2D collider { get; }
    }

    /// <summary>
    /// Stand-in for Unity's Rigidbody2D: velocity, isKinematic, AddForce (changes velocity as a
    /// force on a body of mass 1 over one fixed step) and MovePosition (moves at once).
    /// Bodies are not integrated nor collided: nothing here moves an object by its velocity.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }

        public bool isKinematic { get; set; }

        /// <summary>Pushes a body of mass 1 for one fixed step: velocity changes by force * fixedDeltaTime.</summary>
        public void AddForce(Vector2 force)
        {
            if (!isKinematic) velocity += force * Time.fixedDeltaTime;
        }

        public void MovePosition(Vector2 position)
        {
            Vector3 p = transform.position;
            transform.position = new Vector3(position.x, position.y, p.z);
        }
    }
}
