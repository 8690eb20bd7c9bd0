// Stand-in for Unity's physics queries (UnityEngine): Ray, RaycastHit, Collider/BoxCollider and Physics.Raycast against oriented boxes.
using System;

namespace UnityEngine
{
    public struct Ray
    {
        private Vector3 o, d;
        public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }
        public Vector3 origin { get { return o; } }
        public Vector3 direction { get { return d; } }
        internal Vector3 GetPoint(float distance) { return o + d * distance; }
        public override string ToString() { return "Origin: " + o + ", Dir: " + d; }
    }

    /// <summary>
    /// Unity's RaycastHit also makes distance, normal and transform public. This stub makes only
    /// collider and point public.
    /// </summary>
    public struct RaycastHit
    {
        internal Collider hitCollider;
        internal float distance;
        public Collider collider { get { return hitCollider; } }
        public Vector3 point { get; internal set; }
    }

    public class Collider : Component
    {
        // Distance along the (unit) ray to where it enters this collider, or false.
        internal virtual bool Intersect(Ray ray, float maxDistance, out float distance)
        {
            // In this stub only BoxCollider overrides this, so no other kind of collider is ever
            // hit by a raycast. In Unity, raycasts test every collider shape.
            distance = 0f;
            return false;
        }
    }

    public sealed class BoxCollider : Collider
    {
        /// <summary>
        /// Unlike Unity's BoxCollider, this stub has no center field, so the box is always centered
        /// on its transform's origin.
        /// </summary>
        public Vector3 size = Vector3.one;

        // Slab test in the box's local space; a ray starting inside the box doesn't hit it.
        internal override bool Intersect(Ray ray, float maxDistance, out float distance)
        {
            distance = 0f;
            Transform t = transform;
            Vector3 o = t.InverseTransformPoint(ray.origin);
            Vector3 d = t.InverseTransformVector(ray.direction);
            double tmin = double.NegativeInfinity, tmax = double.PositiveInfinity;
            bool entered = false;
            for (int i = 0; i < 3; i++)
            {
                double half = Math.Abs(size[i]) * 0.5, oi = o[i], di = d[i];
                if (Math.Abs(di) < 1e-12)
                {
                    if (oi < -half || oi > half) return false;
                    continue;
                }
                double t1 = (-half - oi) / di, t2 = (half - oi) / di;
                if (t1 > t2) { double x = t1; t1 = t2; t2 = x; }
                if (t1 > tmin) { tmin = t1; entered = true; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (!entered || tmin < 0 || tmin > maxDistance) return false;
            distance = (float)tmin;
            return true;
        }
    }

    public static class Physics
    {
        // Every layer but Unity's "Ignore Raycast" (2).
        private const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Cast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Cast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Cast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        // The nearest collider of an active object in the mask along the ray.
        private static bool Cast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            if (ray.direction.sqrMagnitude < 0.5f) return false;
            float best = float.PositiveInfinity;
            foreach (Component c in Engine.SceneComponents(typeof(Collider), false))
            {
                Collider col = (Collider)c;
                if ((layerMask & (1 << col.gameObject.layer)) == 0) continue;
                float dist;
                if (!col.Intersect(ray, maxDistance, out dist) || dist >= best) continue;
                best = dist;
                hitInfo.hitCollider = col;
                hitInfo.distance = dist;
                hitInfo.point = ray.GetPoint(dist);
            }
            return hitInfo.hitCollider != null;
        }
    }
}
