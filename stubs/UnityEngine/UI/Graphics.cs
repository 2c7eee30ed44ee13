// Stand-in for UnityEngine.UI's Graphic, Image, RawImage and Text (engine stand-in; not Unity). They keep their values; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public virtual Material material { get; set; }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public virtual void SetNativeSize() { }

        protected void SetSize(Vector2 size)
        {
            RectTransform rt = rectTransform;
            if (rt == null) return;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = size;
        }
    }

    public class Image : Graphic
    {
        float m_FillAmount = 1f;

        public Sprite sprite { get; set; }
        /// <summary>
        /// Reads sprite only; Unity's overrideSprite can also be set, and then it shows in place of
        /// sprite.
        /// </summary>
        public Sprite overrideSprite { get { return sprite; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        public override void SetNativeSize()
        {
            Sprite s = overrideSprite;
            if (s != null) SetSize(s.rect.size);
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
        /// <summary>
        /// This is fixed to the whole texture; Unity's uvRect can be set.
        /// </summary>
        public Rect uvRect { get; } = new Rect(0f, 0f, 1f, 1f);

        public override void SetNativeSize()
        {
            if (texture != null) SetSize(new Vector2(texture.width * uvRect.width, texture.height * uvRect.height));
        }
    }

    public class Text : Graphic
    {
        string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize { get; } = 14;

        // A rough measure: each character half the font size wide, one line per line break.
        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in m_Text.Split('\n')) longest = System.Math.Max(longest, line.Length);
                return longest * fontSize * 0.5f;
            }
        }
    }
}
