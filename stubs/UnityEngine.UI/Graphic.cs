// Stand-in for Unity's UnityEngine.UI.Graphic and MaskableGraphic (engine host program; not rebuilt,
// plain working replacement). Nothing is drawn: a Graphic keeps its colour and is a raycast target.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private static Texture2D s_WhiteTexture;

        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        /// <summary>A 4x4 white texture (what Unity draws a Graphic without a texture with).</summary>
        protected static Texture2D whiteTexture
        {
            get
            {
                if (s_WhiteTexture == null)
                    s_WhiteTexture = Texture2D.whiteTexture;
                return s_WhiteTexture;
            }
        }

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }

        public virtual Texture mainTexture
        {
            get { return whiteTexture; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            GraphicRegistry.RegisterGraphic(this);
        }

        protected override void OnDisable()
        {
            GraphicRegistry.UnregisterGraphic(this);
            base.OnDisable();
        }

        protected override void OnDestroy()
        {
            GraphicRegistry.UnregisterGraphic(this);
            base.OnDestroy();
        }

        public virtual void SetNativeSize()
        {
        }

        public virtual void SetAllDirty()
        {
        }

        /// <summary>
        /// Whether a raycast at sp may hit this graphic: walks up from this object, asking every
        /// ICanvasRaycastFilter; a CanvasGroup counts through blocksRaycasts, and above a group with
        /// ignoreParentGroups no further groups count. The walk stops above a canvas that overrides sorting.
        /// </summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled)
                return false;

            Transform t = transform;
            bool ignoreParentGroups = false;
            bool continueTraversal = true;
            var components = new List<Component>();
            while (t != null)
            {
                components.Clear();
                t.GetComponents(components);
                foreach (Component comp in components)
                {
                    if (comp == null)
                        continue;
                    Canvas c = comp as Canvas;
                    if (c != null && c.overrideSorting)
                        continueTraversal = false;

                    CanvasGroup group = comp as CanvasGroup;
                    if (group != null)
                    {
                        if (!group.enabled)
                            continue;
                        if (!ignoreParentGroups)
                        {
                            if (group.ignoreParentGroups)
                                ignoreParentGroups = true;
                            if (!group.blocksRaycasts)
                                return false;
                        }
                        continue;
                    }

                    ICanvasRaycastFilter filter = comp as ICanvasRaycastFilter;
                    if (filter == null)
                        continue;
                    if (!filter.IsRaycastLocationValid(sp, eventCamera))
                        return false;
                }
                t = continueTraversal ? t.parent : null;
            }
            return true;
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
