/*
 * Resizes this UI element one frame after Start so that its height fills the share of the
 * LevelCanvas reference height above the parent's lower anchor, keeps its original aspect ratio,
 * and centres its anchors.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PuzzleResiser : MonoBehaviour
{
    private float width;                    // Width of element.
    private float height;                   // Height of element.
    private float deviceWidth;
    private float deviceHeight;

    private RectTransform rect;
    public float kZoom = 1.1f;

    void Start()
    {
        StartCoroutine(LateStart());
    }

    private IEnumerator LateStart()
    {
        yield return null;
        rect = gameObject.GetComponent<RectTransform>();
        width = rect.sizeDelta.x;
        height = rect.sizeDelta.y;
        ResetSize();
    }

    private void ResetSize()
    {
        float zoom = 1;
        // For example, a reference height of 1920 and a parent anchorMin.y of 0.25 give 1920 ×
        // 0.75 = 1440.
        float rectheight = GameObject.Find("LevelCanvas").GetComponent<CanvasScaler>().referenceResolution.y * (1 - rect.parent.GetComponent<RectTransform>().anchorMin.y) * zoom;
        // Scales the width by the same factor: 200×100 becomes 2880×1440.
        float rectwidth = width * rectheight / height;
        // Replaces the Inspector value with the ratio of screen pixels to reference units.
        kZoom = Screen.height / rectheight;

        rect.sizeDelta = new Vector2(rectwidth, rectheight);
        rect.anchorMin = new Vector2(0.5f, 0.5f);
        rect.anchorMax = new Vector2(0.5f, 0.5f);
    }
}
