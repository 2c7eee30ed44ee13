// Stand-in for UnityEngine's Collider, BoxCollider, SphereCollider, CapsuleCollider, MeshCollider and Physics (engine stand-in; not Unity).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A collider's hit shape is a rectangle in its transform's local XY plane: the unit quad
    // (x, y in [-0.5, 0.5], z = 0) unless the collider's own size says otherwise. The texture
    // coordinate of a hit is its place in that rectangle (0..1 on each axis).
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        internal virtual Rect LocalRect { get { return new Rect(-0.5f, -0.5f, 1f, 1f); } }
        internal virtual float LocalZ { get { return 0f; } }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            // A disabled collider (or one on an inactive object) is out of the physics scene.
            if (!enabled || !gameObject.activeInHierarchy) return false;
            // Every collider type here is hit as a flat rectangle in local XY, not as the box,
            // sphere, capsule or mesh volume Unity tests against.
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            float z = LocalZ;
            if (Math.Abs(d.z) < 1e-9f) return false;
            float t = (z - o.z) / d.z;
            if (t < 0f) return false;
            Vector3 lp = o + d * t;
            lp.z = z;
            Rect r = LocalRect;
            if (r.width <= 0f || r.height <= 0f) return false;
            if (lp.x < r.xMin || lp.x > r.xMax || lp.y < r.yMin || lp.y > r.yMax) return false;
            Vector3 wp = transform.TransformPoint(lp);
            float dist = Vector3.Distance(ray.origin, wp);
            if (dist > maxDistance) return false;
            hitInfo.point = wp;
            hitInfo.distance = dist;
            hitInfo.textureCoord = new Vector2((lp.x - r.xMin) / r.width, (lp.y - r.yMin) / r.height);
            hitInfo.collider = this;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Rect LocalRect { get { return new Rect(center.x - size.x / 2f, center.y - size.y / 2f, size.x, size.y); } }
        internal override float LocalZ { get { return center.z; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; }
        public float radius { get; set; } = 0.5f;

        internal override Rect LocalRect { get { return new Rect(center.x - radius, center.y - radius, radius * 2f, radius * 2f); } }
        internal override float LocalZ { get { return center.z; } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; } = 1;

        internal override Rect LocalRect
        {
            get
            {
                float h = Math.Max(height, radius * 2f);
                Vector2 s = direction == 0 ? new Vector2(h, radius * 2f) : direction == 1 ? new Vector2(radius * 2f, h) : new Vector2(radius * 2f, radius * 2f);
                return new Rect(center.x - s.x / 2f, center.y - s.y / 2f, s.x, s.y);
            }
        }

        internal override float LocalZ { get { return center.z; } }
    }

    public class MeshCollider : Collider
    {
        /// <summary>
        /// sharedMesh is never read, so a mesh collider is hit as the unit quad whatever mesh it
        /// holds.
        /// </summary>
        public Mesh sharedMesh { get; set; }
    }

    public static class Physics
    {
        static List<RaycastHit> Cast(Ray ray, float maxDistance)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                RaycastHit h;
                if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.Raycast(ray, out h, maxDistance)) hits.Add(h);
            }
            // Hits come back sorted nearest first, whereas Unity does not promise any order for
            // RaycastAll.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return Cast(ray, maxDistance).ToArray(); }
        public static RaycastHit[] RaycastAll(Ray ray) { return Cast(ray, float.PositiveInfinity).ToArray(); }
    }
}
