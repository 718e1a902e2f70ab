// Stand-in for Unity's UnityEngine.UI.RectMask2D (engine host program; not rebuilt, plain working
// replacement). Nothing is drawn or clipped; as a raycast filter it keeps the pointer from hitting the
// parts of its children that lie outside the mask's rectangle, as in Unity.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class RectMask2D : UIBehaviour, ICanvasRaycastFilter
    {
        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }

        /// <summary>Inside the mask's rectangle (always true while the mask is off).</summary>
        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled)
                return true;
            return RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
        }
    }
}
