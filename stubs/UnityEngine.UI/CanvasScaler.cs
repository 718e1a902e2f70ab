// Stand-in for Unity's UnityEngine.UI.CanvasScaler (engine host program; not rebuilt, plain working
// replacement): on OnEnable and every Update it sets the root Canvas's scaleFactor by Unity's rules:
// ConstantPixelSize uses scaleFactor, ScaleWithScreenSize matches the Screen size to the reference
// resolution, ConstantPhysicalSize uses Screen.dpi.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize,
            ScaleWithScreenSize,
            ConstantPhysicalSize
        }

        public enum ScreenMatchMode
        {
            MatchWidthOrHeight = 0,
            Expand = 1,
            Shrink = 2
        }

        public enum Unit
        {
            Centimeters,
            Millimeters,
            Inches,
            Points,
            Picas
        }

        private const float kLogBase = 2;

        [SerializeField] private ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
        [SerializeField] protected float m_ScaleFactor = 1;
        [SerializeField] protected Vector2 m_ReferenceResolution = new Vector2(800, 600);
        [SerializeField] protected ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
        [SerializeField] protected float m_MatchWidthOrHeight = 0;
        [SerializeField] protected Unit m_PhysicalUnit = Unit.Points;
        [SerializeField] protected float m_FallbackScreenDPI = 96;

        private Canvas m_Canvas;
        private float m_PrevScaleFactor = 1;

        public ScaleMode uiScaleMode
        {
            get { return m_UiScaleMode; }
            set { m_UiScaleMode = value; }
        }

        /// <summary>
        /// The scale used in ConstantPixelSize mode (at least 0.01). As in Unity this is the setting, not the
        /// factor computed in the other modes; in ConstantPixelSize mode writing it scales the canvas at once.
        /// </summary>
        public float scaleFactor
        {
            get { return m_ScaleFactor; }
            set
            {
                m_ScaleFactor = Mathf.Max(0.01f, value);
                if (m_UiScaleMode == ScaleMode.ConstantPixelSize && isActiveAndEnabled)
                    Handle();
            }
        }

        public Vector2 referenceResolution
        {
            get { return m_ReferenceResolution; }
            set
            {
                m_ReferenceResolution = value;
                const float k_MinimumResolution = 0.00001f;
                if (m_ReferenceResolution.x > -k_MinimumResolution && m_ReferenceResolution.x < k_MinimumResolution)
                    m_ReferenceResolution.x = k_MinimumResolution * Mathf.Sign(m_ReferenceResolution.x);
                if (m_ReferenceResolution.y > -k_MinimumResolution && m_ReferenceResolution.y < k_MinimumResolution)
                    m_ReferenceResolution.y = k_MinimumResolution * Mathf.Sign(m_ReferenceResolution.y);
            }
        }

        public float matchWidthOrHeight
        {
            get { return m_MatchWidthOrHeight; }
            set { m_MatchWidthOrHeight = value; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            m_Canvas = GetComponent<Canvas>();
            Handle();
        }

        protected override void OnDisable()
        {
            SetScaleFactor(1);
            // Unity also resets the canvas's reference pixels per unit to 100 here; this stub has
            // no such setting and restores only the scale factor.
            base.OnDisable();
        }

        protected virtual void Update()
        {
            Handle();
        }

        protected virtual void Handle()
        {
            if (m_Canvas == null)
                m_Canvas = GetComponent<Canvas>();
            // Only a root canvas is scaled; nested canvases follow their parent.
            if (m_Canvas == null || UIRaycaster.ParentCanvas(m_Canvas) != null)
                return;
            // Unity does not skip a World Space canvas: it sets that canvas's scale factor to the
            // dynamic pixels per unit and sets its reference pixels per unit. This stub leaves
            // such a canvas untouched.
            if (m_Canvas.renderMode == RenderMode.WorldSpace)
                return;

            switch (m_UiScaleMode)
            {
                case ScaleMode.ConstantPixelSize:
                    HandleConstantPixelSize();
                    break;
                case ScaleMode.ScaleWithScreenSize:
                    HandleScaleWithScreenSize();
                    break;
                case ScaleMode.ConstantPhysicalSize:
                    HandleConstantPhysicalSize();
                    break;
            }
        }

        protected virtual void HandleConstantPixelSize()
        {
            SetScaleFactor(m_ScaleFactor);
        }

        protected virtual void HandleScaleWithScreenSize()
        {
            var screenSize = new Vector2(Screen.width, Screen.height);
            float scale = 0;
            switch (m_ScreenMatchMode)
            {
                case ScreenMatchMode.MatchWidthOrHeight:
                {
                    // Interpolates in log space, so matching halfway between a screen twice as wide
                    // and one half as high gives a scale of 1.
                    float logWidth = (float)System.Math.Log(screenSize.x / m_ReferenceResolution.x, kLogBase);
                    float logHeight = (float)System.Math.Log(screenSize.y / m_ReferenceResolution.y, kLogBase);
                    float logWeightedAverage = logWidth + (logHeight - logWidth) * m_MatchWidthOrHeight;
                    scale = (float)System.Math.Pow(kLogBase, logWeightedAverage);
                    break;
                }
                case ScreenMatchMode.Expand:
                    scale = Mathf.Min(screenSize.x / m_ReferenceResolution.x, screenSize.y / m_ReferenceResolution.y);
                    break;
                case ScreenMatchMode.Shrink:
                    scale = Mathf.Max(screenSize.x / m_ReferenceResolution.x, screenSize.y / m_ReferenceResolution.y);
                    break;
            }
            SetScaleFactor(scale);
        }

        protected virtual void HandleConstantPhysicalSize()
        {
            float currentDpi = Screen.dpi;
            float dpi = (currentDpi == 0 ? m_FallbackScreenDPI : currentDpi);
            float targetDPI = 1;
            switch (m_PhysicalUnit)
            {
                case Unit.Centimeters: targetDPI = 2.54f; break;
                case Unit.Millimeters: targetDPI = 25.4f; break;
                case Unit.Inches: targetDPI = 1; break;
                case Unit.Points: targetDPI = 72; break;
                case Unit.Picas: targetDPI = 6; break;
            }
            // Unity also sets the canvas's reference pixels per unit here, from the unit's DPI and
            // the default sprite DPI; this stub sets only the scale factor.
            SetScaleFactor(dpi / targetDPI);
        }

        protected void SetScaleFactor(float factor)
        {
            if (m_Canvas == null)
                return;
            // Unity compares only with the last factor it wrote. This stub also writes again when
            // the Canvas's scaleFactor was changed elsewhere, so the next Handle undoes that
            // change.
            if (factor == m_PrevScaleFactor && m_Canvas.scaleFactor == factor)
                return;
            m_Canvas.scaleFactor = factor;
            m_PrevScaleFactor = factor;
        }
    }
}
