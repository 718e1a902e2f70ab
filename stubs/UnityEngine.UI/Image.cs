// Stand-in for Unity's UnityEngine.UI.Image (engine host program; not rebuilt, plain working
// replacement): keeps the sprite and the fill settings; SetNativeSize sizes the rect from the sprite.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple,
            Sliced
        }

        [SerializeField] private Sprite m_Sprite;
        private Sprite m_OverrideSprite;
        [SerializeField] private Type m_Type = Type.Simple;
        [SerializeField] private float m_FillAmount = 1.0f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        private Sprite activeSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; }
        }

        public Type type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        /// <summary>The filled share, clamped to [0, 1].</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        /// <summary>The sprite's texture, or a white texture when there is no sprite.</summary>
        public override Texture mainTexture
        {
            get
            {
                Sprite s = activeSprite;
                if (s == null || s.texture == null)
                    return whiteTexture;
                return s.texture;
            }
        }

        /// <summary>Sizes the rect to the sprite's pixel size and collapses the anchors to anchorMin (Unity's rule).</summary>
        public override void SetNativeSize()
        {
            Sprite s = activeSprite;
            if (s == null)
                return;
            RectTransform rt = rectTransform;
            if (rt == null)
                return;
            float w = s.rect.width;
            float h = s.rect.height;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(w, h);
            SetAllDirty();
        }
    }
}
