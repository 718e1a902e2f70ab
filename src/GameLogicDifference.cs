using System.Collections;
using System.Collections.Generic;
using hdoplatform.domain;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives a spot-the-difference level: two pictures, each difference a button on both of them
/// with the same GameObject name (PickDifferenceItem). Counts the differences left, gives the
/// hint and ends the level when all are found. Score and timer are in DifferenceTimer.
/// </summary>
public class GameLogicDifference : MonoBehaviour
{
    public static GameLogicDifference Instance = null;

    public List<GameObject> selectedElementsLeft;   // differences still to find on the left picture
    public List<GameObject> selectedElementsRight;  // their twins on the right picture

    public GameObject cycle;        // prefab of the circle that marks a found difference
    public GameObject hintOval;     // prefab of the lasso that marks the hinted difference
    public GameObject TextPanel;    // the task panel (TextPanelWorker)

    public bool moving;             // set while the pictures scroll to a hint; ScrollToFinger then keeps the right one in step
    public int countDiff;           // differences left to find
    public bool isEndGame;

    private List<string> playedItemsNames = new List<string>();

    void Awake()
    {
        Instance = this;
        countDiff = selectedElementsLeft.Count;
    }

    void Start()
    {
        HdoUtils.HdoDebugOut("GameLogicDifference : Start() - " + countDiff + " differences");
        foreach (GameObject item in selectedElementsLeft)
        {
            if (item != null && !playedItemsNames.Contains(item.name))
            {
                playedItemsNames.Add(item.name);
            }
        }
        AppController.SetMaxPlayedItemsCountForLevel(SceneManager.GetActiveScene().buildIndex, playedItemsNames.Count);

        if (TextPanel != null)
        {
            TextPanel.GetComponent<TextPanelWorker>().DisplayText(true, LanguageController.Instance.GetString("Find the differences"));
        }
    }

    /// <summary>
    /// Called once for each found difference. The last one shows "Well done!" and opens the end
    /// dialog after 3 seconds, as EndGame does for the find levels.
    /// </summary>
    public void CheckCountDifference()
    {
        countDiff--;
        HdoUtils.HdoDebugOut("GameLogicDifference : CheckCountDifference - left " + countDiff);
        if (countDiff <= 0 && !isEndGame)
        {
            countDiff = 0;
            isEndGame = true;
            if (TextPanel != null)
            {
                TextPanel.GetComponent<TextPanelWorker>().DisplayText(true, LanguageController.Instance.GetString("Well done!"));
            }
            StartCoroutine(EndLevel());
        }
    }

    private IEnumerator EndLevel()
    {
        yield return new WaitForSeconds(3f);
        GetComponent<EndGame>().DialogTrue();
    }

    /// <summary>
    /// Scrolls the pictures to the first difference still to find and circles it on both of them
    /// for 2 seconds.
    /// </summary>
    public void DifferenceHint()
    {
        GameObject left = GetFirst(selectedElementsLeft);
        GameObject right = left != null ? GetTwin(selectedElementsRight, left.name) : GetFirst(selectedElementsRight);
        GameObject target = left != null ? left : right;
        if (target == null)
        {
            return;
        }
        HdoUtils.HdoDebugOut("GameLogicDifference : DifferenceHint - " + target.name);

        if (GameButtonsPanel.Instance != null)
        {
            GameButtonsPanel.Instance.ScrollMoveToObj(target);
        }
        if (hintOval != null)
        {
            StartCoroutine(ShowHint(left, right));
        }
    }

    private IEnumerator ShowHint(GameObject left, GameObject right)
    {
        List<GameObject> ovals = new List<GameObject>();
        foreach (GameObject item in new GameObject[] { left, right })
        {
            if (item == null) continue;
            GameObject oval = Instantiate(hintOval);
            oval.name = "HintLasso";
            oval.transform.SetParent(item.transform);
            RectTransform ovalRect = oval.GetComponent<RectTransform>();
            ovalRect.localScale = Vector3.one;
            ovalRect.anchorMin = new Vector2(-0.2f, -0.2f);
            ovalRect.anchorMax = new Vector2(1.2f, 1.2f);
            ovalRect.offsetMin = Vector2.zero;
            ovalRect.offsetMax = Vector2.zero;
            ovals.Add(oval);
        }
        yield return new WaitForSeconds(2f);
        foreach (GameObject oval in ovals)
        {
            Destroy(oval);
        }
    }

    private GameObject GetFirst(List<GameObject> items)
    {
        foreach (GameObject item in items)
        {
            if (item != null) return item;
        }
        return null;
    }

    private GameObject GetTwin(List<GameObject> items, string itemName)
    {
        foreach (GameObject item in items)
        {
            if (item != null && item.name == itemName) return item;
        }
        return null;
    }

    public void SavePlayedItemsToPrefs()
    {
        AppController.SetPlayedItemsForLevel(SceneManager.GetActiveScene().buildIndex, playedItemsNames);
    }
}
