// Stand-in for UnityEngine's 2D physics queries: Collider2D shapes and Physics2D point and line tests answered from their positions and sizes; no body moves and no trigger message is sent.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        public Bounds bounds
        {
            get { return new Bounds(Center(), HalfSize() * 2f); }
        }

        public bool OverlapPoint(Vector2 point)
        {
            return Contains(point);
        }

        internal Vector2 Center()
        {
            return transform.TransformPoint(offset);
        }

        internal virtual Vector2 HalfSize()
        {
            return Vector2.zero;
        }

        internal virtual bool Contains(Vector2 p)
        {
            Vector2 c = Center();
            Vector2 h = HalfSize();
            return Mathf.Abs(p.x - c.x) <= h.x && Mathf.Abs(p.y - c.y) <= h.y;
        }

        // where the segment a-b first meets the shape, as a fraction of the way from a to b
        internal virtual bool Intersect(Vector2 a, Vector2 b, out float fraction, out Vector2 normal)
        {
            Vector2 c = Center();
            Vector2 h = HalfSize();
            Vector2 d = b - a;
            float tMin = 0f;
            float tMax = 1f;
            normal = -d.normalized;
            for (int axis = 0; axis < 2; axis++)
            {
                float start = axis == 0 ? a.x : a.y;
                float dir = axis == 0 ? d.x : d.y;
                float lo = (axis == 0 ? c.x : c.y) - (axis == 0 ? h.x : h.y);
                float hi = (axis == 0 ? c.x : c.y) + (axis == 0 ? h.x : h.y);
                if (Mathf.Abs(dir) < 1e-6f)
                {
                    if (start < lo || start > hi)
                    {
                        fraction = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - start) / dir;
                float t2 = (hi - start) / dir;
                float side = -1f;
                if (t1 > t2)
                {
                    float tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                    side = 1f;
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                    normal = axis == 0 ? new Vector2(side, 0f) : new Vector2(0f, side);
                }
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax)
                {
                    fraction = 0f;
                    return false;
                }
            }
            fraction = tMin;
            return true;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        /// <summary>
        /// Only the scale is applied, so for Contains, Intersect and bounds the box stays aligned
        /// with the world axes whatever the rotation, unlike Unity, where the box turns with its
        /// transform.
        /// </summary>
        internal override Vector2 HalfSize()
        {
            Vector3 s = transform.lossyScale;
            return new Vector2(size.x * Mathf.Abs(s.x), size.y * Mathf.Abs(s.y)) * 0.5f;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        private float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
        }

        internal override Vector2 HalfSize()
        {
            float r = WorldRadius();
            return new Vector2(r, r);
        }

        internal override bool Contains(Vector2 p)
        {
            float r = WorldRadius();
            return (p - Center()).sqrMagnitude <= r * r;
        }

        internal override bool Intersect(Vector2 a, Vector2 b, out float fraction, out Vector2 normal)
        {
            Vector2 c = Center();
            float r = WorldRadius();
            Vector2 d = b - a;
            Vector2 f = a - c;
            fraction = 0f;
            normal = -d.normalized;
            if (f.sqrMagnitude <= r * r)
            {
                return true;
            }
            float qa = Vector2.Dot(d, d);
            float qb = 2f * Vector2.Dot(f, d);
            float qc = Vector2.Dot(f, f) - r * r;
            float disc = qb * qb - 4f * qa * qc;
            if (qa < 1e-12f || disc < 0f)
            {
                return false;
            }
            float t = (-qb - Mathf.Sqrt(disc)) / (2f * qa);
            if (t < 0f || t > 1f)
            {
                return false;
            }
            fraction = t;
            normal = (a + d * t - c).normalized;
            return true;
        }
    }

    public struct RaycastHit2D
    {
        public Vector2 centroid { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public Collider2D collider { get; internal set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        private static List<Collider2D> Colliders(int layerMask)
        {
            List<Collider2D> result = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0)
                {
                    result.Add(c);
                }
            }
            return result;
        }

        public static Collider2D OverlapPoint(Vector2 point)
        {
            return OverlapPoint(point, DefaultRaycastLayers);
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            foreach (Collider2D c in Colliders(layerMask))
            {
                if (c.Contains(point))
                {
                    return c;
                }
            }
            return null;
        }

        public static int LinecastNonAlloc(Vector2 start, Vector2 end, RaycastHit2D[] results)
        {
            return LinecastNonAlloc(start, end, results, DefaultRaycastLayers);
        }

        public static int LinecastNonAlloc(Vector2 start, Vector2 end, RaycastHit2D[] results, int layerMask)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            float length = (end - start).magnitude;
            foreach (Collider2D c in Colliders(layerMask))
            {
                float fraction;
                Vector2 normal;
                if (c.Intersect(start, end, out fraction, out normal))
                {
                    Vector2 point = start + (end - start) * fraction;
                    hits.Add(new RaycastHit2D { collider = c, point = point, centroid = point, normal = normal, fraction = fraction, distance = fraction * length });
                }
            }
            hits.Sort((x, y) => x.fraction.CompareTo(y.fraction));
            int count = Mathf.Min(hits.Count, results.Length);
            for (int i = 0; i < count; i++)
            {
                results[i] = hits[i];
            }
            return count;
        }
    }
}
