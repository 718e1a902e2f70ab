// Stand-in for Unity's UnityEngine.UI.BaseMeshEffect, Shadow and Outline (engine host program; not
// rebuilt, plain working replacement): they keep their settings; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : UIBehaviour
    {
        /// <summary>The Graphic the effect applies to (on the same object).</summary>
        protected Graphic graphic
        {
            get { return GetComponent<Graphic>(); }
        }
    }

    public class Shadow : BaseMeshEffect
    {
        [SerializeField] private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField] private Vector2 m_EffectDistance = new Vector2(1f, -1f);
        [SerializeField] private bool m_UseGraphicAlpha = true;

        private const float kMaxEffectDistance = 600f;

        public Color effectColor
        {
            get { return m_EffectColor; }
            set { m_EffectColor = value; }
        }

        /// <summary>The offset of the effect, each axis limited to ±600 as in Unity.</summary>
        public Vector2 effectDistance
        {
            get { return m_EffectDistance; }
            set
            {
                float x = Mathf.Clamp(value.x, -kMaxEffectDistance, kMaxEffectDistance);
                float y = Mathf.Clamp(value.y, -kMaxEffectDistance, kMaxEffectDistance);
                m_EffectDistance = new Vector2(x, y);
            }
        }

        public bool useGraphicAlpha
        {
            get { return m_UseGraphicAlpha; }
            set { m_UseGraphicAlpha = value; }
        }
    }

    public class Outline : Shadow
    {
    }
}
