/*
 * Handles a found difference between two pictures. A tapped item finds its same-named twin in the
 * other side's pending list on GameLogicDifference; both are disabled, circled and removed from
 * their lists. ChangeScore then awards points scaled by a growing multiplier, shows a "+N" popup
 * near the item and refreshes the DifferenceTimer score display and timer values. PickDiffRight
 * and PickDiffLeft mirror each other, differing only in which list holds the twin and which holds
 * this item.
 */
using System.Collections.Generic;
using hdoplatform.domain;
using UnityEngine;
using UnityEngine.UI;

public class PickDifferenceItem : MonoBehaviour
{
    public GameObject popUpScorePrefab;
    private string itemName;
    private int index = 0;
    private int count = 0;

    void Start()
    {
        // Twins are matched by this cached GameObject name, so the two copies of a difference must
        // have exactly the same name.
        itemName = gameObject.name;
    }

    public void PickDiffRight()
    {
        foreach (var twin in GameLogicDifference.Instance.selectedElementsLeft)
        {
            if (twin.name == itemName)
            {
                twin.GetComponent<Button>().interactable = false;
                CreateCircles(gameObject, twin);
                GameLogicDifference.Instance.selectedElementsLeft.RemoveAt(index);
                // Breaking right after changing the list is required, because continuing a foreach
                // over a List after RemoveAt throws InvalidOperationException.
                break;
            }
            index++;
        }

        ChangeScore();
        gameObject.GetComponent<Button>().interactable = false;
        // CheckCountDifference runs after the twin has been removed but before this item leaves
        // selectedElementsRight.
        GameLogicDifference.Instance.CheckCountDifference();
        GameLogicDifference.Instance.selectedElementsRight.Remove(gameObject);
        // The found sound plays only when the AudioManager has a FoundSource assigned.
        if (AppController.Instance.AudioManager.FoundSource != null)
        {
            AppController.Instance.AudioManager.PlayFound();
        }
    }

    public void PickDiffLeft()
    {
        foreach (var twin in GameLogicDifference.Instance.selectedElementsRight)
        {
            if (twin.name == itemName)
            {
                twin.GetComponent<Button>().interactable = false;
                CreateCircles(gameObject, twin);
                GameLogicDifference.Instance.selectedElementsRight.RemoveAt(index);
                break;
            }
            index++;
        }
        ChangeScore();
        gameObject.GetComponent<Button>().interactable = false;
        GameLogicDifference.Instance.CheckCountDifference();

        GameLogicDifference.Instance.selectedElementsLeft.Remove(gameObject);
        if (AppController.Instance.AudioManager.FoundSource != null)
        {
            AppController.Instance.AudioManager.PlayFound();
        }
    }

    /// <summary>
    /// Each circle is instantiated without a parent and then placed under an item's parent at that
    /// item's local position. Resetting localScale to 1 undoes the scale change SetParent makes to
    /// keep world scale. Both circles are sized from gameThis: its width and height plus 10, each
    /// at least 35, so a 20 by 60 item gets a 35 by 70 circle.
    /// </summary>
    void CreateCircles(GameObject gameThis, GameObject gameOther)
    {
        float minSize = 35;
        var newCycle = Instantiate(GameLogicDifference.Instance.cycle);
        newCycle.transform.SetParent(gameThis.transform.parent);
        newCycle.GetComponent<RectTransform>().sizeDelta = new Vector2(
            Mathf.Max(gameThis.GetComponent<RectTransform>().rect.width + 10, minSize),
            Mathf.Max(gameThis.GetComponent<RectTransform>().rect.height + 10, minSize));
        newCycle.transform.localPosition = gameThis.transform.localPosition;
        newCycle.transform.localScale = new Vector3(1, 1, 1);
        newCycle = Instantiate(GameLogicDifference.Instance.cycle);
        newCycle.transform.SetParent(gameOther.transform.parent);
        newCycle.transform.localPosition = gameOther.transform.localPosition;
        newCycle.GetComponent<RectTransform>().sizeDelta = new Vector2(
            Mathf.Max(gameThis.GetComponent<RectTransform>().rect.width + 10, minSize),
            Mathf.Max(gameThis.GetComponent<RectTransform>().rect.height + 10, minSize));
        newCycle.transform.localScale = new Vector3(1, 1, 1);
    }

    void ChangeScore()
    {
        // The award is 1000 times the current multiplier, and the multiplier then rises by one.
        // With multiplier 2 this awards 2000 and leaves 3 for the next find.
        count = 1000;
        count *= AppController.Instance.ScoreMultiplierValue;
        AppController.Instance.ScoreMultiplierValue++;
        if (popUpScorePrefab != null)
        {
            var popUpObj = Instantiate(popUpScorePrefab);
            popUpObj.name = "AddToScoreText";
            popUpObj.transform.SetParent(GameObject.Find("GuiPanel").transform);
            popUpObj.GetComponent<Text>().text = "+" + count;
            var RT = gameObject.GetComponent<RectTransform>();
            var RTTarget = popUpObj.GetComponent<RectTransform>();
            // parentCenter is the midpoint of the item's anchors, as 0 to 1 fractions of the
            // parent. Its quadrant places the 0.12 by 0.08 popup toward the middle. Bottom-left
            // puts it above-right of the item, bottom-right above-left, top-left below-right and
            // top-right below-left.
            var parentCenter = new Vector2((RT.anchorMax.x - RT.anchorMin.x) / 2 + RT.anchorMin.x,
                (RT.anchorMax.y - RT.anchorMin.y) / 2 + RT.anchorMin.y);
            if (parentCenter.x < 0.5f && parentCenter.y < 0.5f)
            {
                RTTarget.anchorMin = RT.anchorMax;
                RTTarget.anchorMax = new Vector2(RTTarget.anchorMin.x + 0.12f, RTTarget.anchorMin.y + 0.08f);
            }
            else if (parentCenter.x >= 0.5f && parentCenter.y < 0.5f)
            {
                RTTarget.anchorMin = new Vector2(RT.anchorMin.x - 0.12f, RT.anchorMax.y);
                RTTarget.anchorMax = new Vector2(RTTarget.anchorMin.x + 0.12f, RTTarget.anchorMin.y + 0.08f);
            }
            else if (parentCenter.x < 0.5f && parentCenter.y >= 0.5f)
            {
                RTTarget.anchorMin = new Vector2(RT.anchorMax.x, RT.anchorMin.y - 0.08f);
                RTTarget.anchorMax = new Vector2(RTTarget.anchorMin.x + 0.12f, RTTarget.anchorMin.y + 0.08f);
            }
            else
            {
                RTTarget.anchorMax = RT.anchorMin;
                RTTarget.anchorMin = new Vector2(RTTarget.anchorMax.x - 0.12f, RTTarget.anchorMax.y - 0.08f);
            }

            // Zeroing size and offsets makes the popup fill exactly the anchor rectangle set
            // above.
            RTTarget.sizeDelta = Vector2.zero;
            RTTarget.offsetMax = Vector2.zero;
            RTTarget.offsetMin = Vector2.zero;
            RTTarget.localScale = Vector3.one;
        }

        // The popup shows only the award; count then becomes the running total, which is stored
        // and displayed.
        count += AppController.Instance.ScoreValue;
        AppController.Instance.ScoreValue = count;
        if (!DifferenceTimer.Instance.score.gameObject.transform.parent.gameObject.activeSelf)
        {
            DifferenceTimer.Instance.score.gameObject.transform.parent.gameObject.SetActive(true);
        }
        DifferenceTimer.Instance.score.text = count.ToString();
        DifferenceTimer.Instance.multi.text = "x" + AppController.Instance.ScoreMultiplierValue.ToString();
        // Each find adds 0.2 to countClick, shortening timeScore = 5 / countClick. Going from 0.8
        // to 1.0 sets it to 5, and the next find, at 1.2, gives about 4.17.
        DifferenceTimer.Instance.countClick += 0.2f;
        DifferenceTimer.Instance.timeScore = 5 / DifferenceTimer.Instance.countClick;
        DifferenceTimer.Instance.timeScoreFull = DifferenceTimer.Instance.timeScore;
        DifferenceTimer.Instance.countPress = 0;
        DifferenceTimer.Instance.startTimer = true;
    }
}
