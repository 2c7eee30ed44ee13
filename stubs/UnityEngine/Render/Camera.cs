// Stand-in for UnityEngine's Camera and Screen (engine stand-in; not Unity).
using System;

namespace UnityEngine
{
    // The screen is 1024x768.
    public static class Screen
    {
        public static int width { get { return 1024; } }
        public static int height { get { return 768; } }
    }

    // Projects with real perspective (or orthographic) math from its transform; draws only its background.
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float depth { get; set; }
        /// <summary>
        /// Read-only here, so it keeps this colour; in Unity the background colour can be set.
        /// </summary>
        public Color backgroundColor { get; } = new Color(0.192f, 0.302f, 0.475f, 0f);
        /// <summary>
        /// Always the full viewport here and read-only; Unity lets the viewport rect be set.
        /// </summary>
        public Rect rect { get; } = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture { get; set; }

        public static Camera main
        {
            get
            {
                // Only the first object found with the tag is checked, so a disabled camera there
                // gives null even if another tagged camera is enabled; Unity gives the first
                // enabled camera with the tag.
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                if (go == null) return null;
                Camera c = go.GetComponent<Camera>();
                return c != null && c.enabled ? c : null;
            }
        }

        int TargetWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        int TargetHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        public Rect pixelRect
        {
            get
            {
                Rect r = rect;
                return new Rect(r.x * TargetWidth, r.y * TargetHeight, r.width * TargetWidth, r.height * TargetHeight);
            }
        }

        public float aspect
        {
            get { return pixelRect.height > 0f ? pixelRect.width / pixelRect.height : 1f; }
        }

        Vector3 ToLocal(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }
        Vector3 ToWorld(Vector3 local) { return transform.position + transform.rotation * local; }

        // Half extents of the view at distance 1 (perspective) or absolute (orthographic).
        Vector2 HalfExtents
        {
            get
            {
                float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
                return new Vector2(h * aspect, h);
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 l = ToLocal(position);
            Vector2 e = HalfExtents;
            float s = orthographic ? 1f : (Math.Abs(l.z) < 1e-7f ? 1e-7f : l.z);
            return new Vector3(0.5f + 0.5f * l.x / (e.x * s), 0.5f + 0.5f * l.y / (e.y * s), l.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 e = HalfExtents;
            float s = orthographic ? 1f : position.z;
            return ToWorld(new Vector3((position.x * 2f - 1f) * e.x * s, (position.y * 2f - 1f) * e.y * s, position.z));
        }

        public Vector3 ViewportToScreenPoint(Vector3 p)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 p)
        {
            Rect r = pixelRect;
            return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        // The ray starts on the near plane; perspective rays leave from the camera's position.
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 dir = orthographic ? transform.rotation * Vector3.forward : near - transform.position;
            return new Ray(near, dir);
        }

        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }

        // Fills the target texture (if any) with the background colour.
        public void Render()
        {
            if (targetTexture != null)
                targetTexture.Fill(backgroundColor);
        }
    }
}
