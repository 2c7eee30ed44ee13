// Stand-in for UnityEngine's Rect, Bounds, Ray and RaycastHit (engine stand-in; not Unity).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        float m_X, m_Y, m_W, m_H;

        public Rect(float x, float y, float width, float height) { m_X = x; m_Y = y; m_W = width; m_H = height; }

        public float x { get { return m_X; } }
        public float y { get { return m_Y; } }
        public float width { get { return m_W; } }
        public float height { get { return m_H; } }
        public Vector2 position { get { return new Vector2(m_X, m_Y); } }
        public Vector2 size { get { return new Vector2(m_W, m_H); } }
        public Vector2 min { get { return new Vector2(xMin, yMin); } }
        public Vector2 max { get { return new Vector2(xMax, yMax); } }
        /// <summary>
        /// These give the lower and upper ends even for a negative width or height; Unity's xMin is
        /// x and its xMax is x plus width.
        /// </summary>
        public float xMin { get { return Math.Min(m_X, m_X + m_W); } }
        public float yMin { get { return Math.Min(m_Y, m_Y + m_H); } }
        public float xMax { get { return Math.Max(m_X, m_X + m_W); } }
        public float yMax { get { return Math.Max(m_Y, m_Y + m_H); } }

        public bool Contains(Vector2 p) { return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax; }
        public bool Contains(Vector3 p) { return Contains((Vector2)p); }

        public bool Equals(Rect o) { return m_X == o.m_X && m_Y == o.m_Y && m_W == o.m_W && m_H == o.m_H; }
        public override bool Equals(object o) { return o is Rect && Equals((Rect)o); }
        public override int GetHashCode() { return HashCode.Combine(m_X, m_Y, m_W, m_H); }
        public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_X, m_Y, m_W, m_H); }
    }

    [Serializable]
    public struct Bounds
    {
        Vector3 m_Center;
        Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }

        public Vector3 center { get { return m_Center; } }

        public override string ToString() { return "Center: " + m_Center + ", Extents: " + m_Extents; }
    }

    [Serializable]
    public struct Ray
    {
        Vector3 m_Origin;
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

        public Vector3 origin { get { return m_Origin; } }
        public Vector3 direction { get { return m_Direction; } }
        public override string ToString() { return "Origin: " + m_Origin + ", Dir: " + m_Direction; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Vector2 textureCoord { get; set; }
        public Collider collider { get; set; }
        /// <summary>
        /// Always the collider's transform here; Unity gives the attached Rigidbody's transform
        /// when there is one.
        /// </summary>
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }
}
