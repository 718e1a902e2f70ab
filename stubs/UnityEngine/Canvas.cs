// Stand-in for Unity's UnityEngine.Canvas, CanvasGroup and ICanvasRaycastFilter (engine host program; not rebuilt, plain working replacement).
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    /// <summary>A root canvas (no Canvas above it, not world space) sizes its RectTransform to the
    /// screen divided by scaleFactor and scales it by scaleFactor (see RectTransform).</summary>
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera;
        public int sortingOrder;
        public bool overrideSorting;
        float scale = 1f;

        /// <summary>Set by CanvasScaler on a root canvas; nested canvases report their root's.</summary>
        public float scaleFactor
        {
            get { return isRootCanvas ? scale : rootCanvas.scaleFactor; }
            set { scale = value; }
        }

        public bool isRootCanvas
        {
            get
            {
                for (Transform t = transform.parent; t != null; t = t.parent)
                    if (t.GetComponent<Canvas>() != null) return false;
                return true;
            }
        }
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null) root = c;
                }
                return root;
            }
        }
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    /// <summary>Alpha and raycast/interaction switches for a subtree; read by the UI raycast.</summary>
    public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
    {
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) { return blocksRaycasts; }
    }
}
