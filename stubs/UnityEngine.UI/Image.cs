// Stand-in for Unity's UnityEngine.UI.Image (engine host program; not rebuilt, plain working
// replacement): keeps the sprite and the fill settings; SetNativeSize sizes the rect from the sprite.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }

        public enum FillMethod
        {
            Horizontal,
            Vertical,
            Radial90,
            Radial180,
            Radial360
        }

        public enum OriginHorizontal { Left, Right }
        public enum OriginVertical { Bottom, Top }
        public enum Origin90 { BottomLeft, TopLeft, TopRight, BottomRight }
        public enum Origin180 { Bottom, Left, Top, Right }
        public enum Origin360 { Bottom, Right, Top, Left }

        [SerializeField] private Sprite m_Sprite;
        private Sprite m_OverrideSprite;
        [SerializeField] private Type m_Type = Type.Simple;
        [SerializeField] private bool m_PreserveAspect;
        [SerializeField] private bool m_FillCenter = true;
        [SerializeField] private FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] private float m_FillAmount = 1.0f;
        [SerializeField] private bool m_FillClockwise = true;
        [SerializeField] private int m_FillOrigin;
        private float m_AlphaHitTestMinimumThreshold;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        /// <summary>Shown instead of sprite while set; reading it gives the sprite in use.</summary>
        public Sprite overrideSprite
        {
            get { return activeSprite; }
            set { m_OverrideSprite = value; }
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

        public bool preserveAspect
        {
            get { return m_PreserveAspect; }
            set { m_PreserveAspect = value; }
        }

        public bool fillCenter
        {
            get { return m_FillCenter; }
            set { m_FillCenter = value; }
        }

        public FillMethod fillMethod
        {
            get { return m_FillMethod; }
            set
            {
                if (m_FillMethod != value)
                {
                    m_FillMethod = value;
                    m_FillOrigin = 0;
                }
            }
        }

        /// <summary>The filled share, clamped to [0, 1].</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        public bool fillClockwise
        {
            get { return m_FillClockwise; }
            set { m_FillClockwise = value; }
        }

        public int fillOrigin
        {
            get { return m_FillOrigin; }
            set { m_FillOrigin = value; }
        }

        public float alphaHitTestMinimumThreshold
        {
            get { return m_AlphaHitTestMinimumThreshold; }
            set { m_AlphaHitTestMinimumThreshold = value; }
        }

        public bool hasBorder
        {
            get
            {
                Sprite s = activeSprite;
                if (s == null)
                    return false;
                Vector4 v = s.border;
                return v.x != 0f || v.y != 0f || v.z != 0f || v.w != 0f;
            }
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
