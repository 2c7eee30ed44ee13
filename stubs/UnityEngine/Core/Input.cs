// Stand-in for UnityEngine's Input, Touch, TouchPhase and KeyCode (engine stand-in; not Unity): driven by the player.
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    /// Input as the player sets it between frames:
    /// - SetMouse(pos, down): mouse position and left button (button 0); a press between two frames
    ///   counts as down for the next frame.
    /// - SetTouches(touches): the touches seen from now on. In each later frame Began/Moved touches
    ///   turn Stationary (delta zero) and Ended/Canceled ones go away, unless set again.
    /// - PressKey(key): the key is down during the next frame only (GetKeyDown and GetKey true), then up.
    public static class Input
    {
        static Vector3 s_MousePos;
        static bool s_Mouse, s_PrevMouse, s_ClickedSince, s_MouseDownEdge;
        static Touch[] s_Touches = new Touch[0];
        static bool s_TouchesFresh;
        static readonly System.Collections.Generic.HashSet<KeyCode> s_Pending = new System.Collections.Generic.HashSet<KeyCode>();
        static readonly System.Collections.Generic.HashSet<KeyCode> s_Held = new System.Collections.Generic.HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; } = true;

        public static void SetMouse(Vector3 position, bool down)
        {
            s_MousePos = position;
            if (down && !s_Mouse)
                s_ClickedSince = true;
            s_Mouse = down;
        }

        public static void SetTouches(Touch[] touches)
        {
            s_Touches = touches ?? new Touch[0];
            s_TouchesFresh = true;
        }

        public static void PressKey(KeyCode key)
        {
            s_Pending.Add(key);
        }

        internal static void BeginFrame()
        {
            s_MouseDownEdge = s_ClickedSince && !s_PrevMouse;
            s_PrevMouse = s_Mouse;
            s_ClickedSince = false;

            if (!s_TouchesFresh)
            {
                var list = new System.Collections.Generic.List<Touch>();
                foreach (Touch t in s_Touches)
                {
                    if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                        continue;
                    Touch a = t;
                    a.phase = TouchPhase.Stationary;
                    list.Add(a);
                }
                s_Touches = list.ToArray();
            }
            s_TouchesFresh = false;

            s_Held.Clear();
            s_Held.UnionWith(s_Pending);
            s_Pending.Clear();
        }

        internal static void ResetState()
        {
            s_MousePos = Vector3.zero;
            s_Mouse = s_PrevMouse = s_ClickedSince = s_MouseDownEdge = false;
            s_Touches = new Touch[0];
            s_Pending.Clear();
            s_Held.Clear();
            multiTouchEnabled = true;
        }

        public static Vector3 mousePosition
        {
            get { return s_MousePos; }
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && (s_Mouse || s_MouseDownEdge);
        }

        public static int touchCount
        {
            get { return multiTouchEnabled ? s_Touches.Length : System.Math.Min(s_Touches.Length, 1); }
        }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Length)
                throw new System.ArgumentException("Index out of bounds.");
            return s_Touches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Held.Contains(key) || (key == KeyCode.Mouse0 && s_MouseDownEdge);
        }
    }
}
