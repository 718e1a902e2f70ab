/*
 * Slides this UI element along one direction without end, stepping its anchored position in a
 * coroutine. Start records the starting position, and one frame later the target is computed from
 * the element's size. Each finished pass snaps back and starts the next one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SliderController : MonoBehaviour
{
    public float duration;
    public int lenght;
    public string direction = "right";

    float width;
    float height;

    private Vector2 toPosition;

    private Vector2 startPosition;
    private RectTransform thisRect;

    // Start is called before the first frame update
    void Start()
    {
        thisRect = GetComponent<RectTransform>();
        startPosition = thisRect.anchoredPosition;
        StartCoroutine(StartSlide());
    }

    /// <summary>
    /// The target lies lenght element sizes away in the chosen direction; any other direction
    /// string leaves the offset at zero.
    /// </summary>
    private void CalculateAspect()
    {
        if (direction == "right")
        {
            width = thisRect.sizeDelta.x;
            height = 0;
        }
        else if (direction == "left")
        {
            width = -thisRect.sizeDelta.x;
            height = 0;
        }
        else if (direction == "up")
        {
            width = 0;
            height = thisRect.sizeDelta.y;
        }
        else if (direction == "down")
        {
            width = 0;
            height = -thisRect.sizeDelta.y;
        }
        Debug.Log("width = " + width + "; height = " + height);
        toPosition = thisRect.anchoredPosition + new Vector2(width,height) * lenght;
        Debug.Log("toPosition = " + toPosition);
        
    }

    IEnumerator StartSlide()
    {
        yield return null;
        CalculateAspect();
        Slide();
    }

    void Slide()
    {
        StartCoroutine(DoSlide());
    }

    IEnumerator DoSlide()
    {
        // Steps scale with duration and distance: duration 0.5 and lenght 1 give 30 steps, each
        // 0.01 s apart.
        int countSteps = Mathf.CeilToInt(duration * lenght * 60);
        Vector2 difference = new Vector2((toPosition.x - startPosition.x) / countSteps, (toPosition.y - startPosition.y) / countSteps);
        for (int i = 0; i < countSteps; i++)
        {
            thisRect.anchoredPosition +=new Vector2(difference.x,difference.y);
            yield return new WaitForSeconds(.01f);
        }
        // After a first one-size pass, the start moves back one size and lenght becomes 2. Later
        // passes therefore cover two sizes, from start minus one size to the same target.
        if (lenght == 1)
        {
            lenght = 2;
            startPosition -= new Vector2(width,height);
        }        
        thisRect.anchoredPosition = startPosition;
        Slide();
    }
}
