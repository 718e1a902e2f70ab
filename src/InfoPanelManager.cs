/*
 * Shows a list of tutorial bubbles one at a time, fading out the previous bubble before opening
 * the next, and deactivates the panel at the end. NextBubble chooses between advancing and
 * closing. Once the PlayerPrefs flag exists, later runs close two bubbles early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class InfoPanelManager : MonoBehaviour
{
    public List<GameObject> infoBubbles;

    private int bubbleIndex = 0;

    public void StartTeaching()
    {
        StartCoroutine(OpenBubble());
    }
    public void NextBubble()
    {
        bubbleIndex++;
        // With five bubbles and the flag set, index 3 equals Count - 2 after bubbles 0 to 2, so
        // the panel closes by hiding bubble 2.
        if ((bubbleIndex == infoBubbles.Count - 2) && PlayerPrefs.HasKey("endscreenInfoPanelShown"))
        {
            StartCoroutine(ClosePanel());
        }
        else if (bubbleIndex == infoBubbles.Count)
        {
            StartCoroutine(ClosePanel());
            PlayerPrefs.SetInt("endscreenInfoPanelShown", 1);
        }
        else
        {
            StartCoroutine(OpenBubble());
        }
    }

    /// <summary>
    /// Index 0 has no predecessor, so the first call only waits 0.3 s and opens bubble 0.
    /// </summary>
    IEnumerator OpenBubble()
    {
        if (bubbleIndex != 0)
        {
            infoBubbles[bubbleIndex - 1].GetComponent<PanelFadeAnimationScript>().hidePanel = true;
        }
        yield return new WaitForSeconds(0.3f);
        if (bubbleIndex != 0)
        {
            infoBubbles[bubbleIndex - 1].GetComponent<PanelFadeAnimationScript>().resetPanel = true;
            yield return null;
            infoBubbles[bubbleIndex - 1].SetActive(false);
        }
        infoBubbles[bubbleIndex].SetActive(true);
        infoBubbles[bubbleIndex].GetComponent<PanelFadeAnimationScript>().openPanel = true;
    }

    IEnumerator ClosePanel()
    {
        infoBubbles[bubbleIndex - 1].GetComponent<PanelFadeAnimationScript>().hidePanel = true;
        yield return new WaitForSeconds(0.3f);
        infoBubbles[bubbleIndex - 1].GetComponent<PanelFadeAnimationScript>().resetPanel = true;
        yield return null;
        infoBubbles[bubbleIndex - 1].SetActive(false);
        // Reset so that StartTeaching begins from the first bubble again.
        bubbleIndex = 0;
        this.gameObject.SetActive(false);
    }
}
