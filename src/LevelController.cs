using UnityEngine;

/// <summary>
/// On "BackgroundArt" of every level but the puzzle ones (those use PuzzleResiser): fits the
/// level art to the height of its parent, keeping its proportions, and
/// tells the level's other objects how much it was zoomed. The art's anchors must be a point, so
/// sizeDelta is its size.
/// </summary>
public class LevelController : MonoBehaviour
{
    public float kZoom = 1f;            // zoom of the last fit: new height / height before it
    public float cummulativeZoom = 1f;  // zoom from the art's own size: the product of all fits

    private RectTransform rect;
    private RectTransform parentRect;
    private float startHeight;
    private float fittedParentHeight;

    void Awake()
    {
        rect = gameObject.GetComponent<RectTransform>();
        parentRect = rect.parent.GetComponent<RectTransform>();
        startHeight = rect.sizeDelta.y;
        // Fitted at once, so the items that read kZoom in their Start get it.
        ResetSize();
    }

    void Update()
    {
        // The parent changes height with the resolution and when GUIPanelResizer moves the
        // level panel above the bottom panel.
        if (parentRect.rect.height != fittedParentHeight)
        {
            ResetSize();
        }
    }

    private void ResetSize()
    {
        fittedParentHeight = parentRect.rect.height;
        if (fittedParentHeight <= 0f || rect.sizeDelta.y <= 0f)
        {
            return;
        }
        // E.g. art 1000 high in a parent 800 high: kZoom 0.8, sizeDelta 0.8 times as big.
        kZoom = fittedParentHeight / rect.sizeDelta.y;
        cummulativeZoom = fittedParentHeight / startHeight;
        rect.sizeDelta *= kZoom;
    }
}
