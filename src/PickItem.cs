/*
 * Handles a tap on a scene item in two modes: single-item finding when no GameLogicFindPair
 * exists, and pair matching when it does. Pick lowers the item's remaining count in the task list,
 * awards points through ChangeScore, and starts AnimItem. AnimItem takes the item out of the
 * active list and pulses it toward the screen centre and back. VerificationItem then either flies
 * the item into a UI slot with ItemBackToUI, or tweens it off screen and destroys it. DestroyWord
 * runs 1.5 s later to remove finished words from the text panel and show the completion message.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using hdoplatform.domain;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class PickItem : MonoBehaviour
{
    /// <summary>
    /// Shown when a needed item tagged "Message" is verified.
    /// </summary>
    public GameObject mess;

    /// <summary>
    /// If set, this sprite replaces the item's Image once the item has landed in its UI slot.
    /// </summary>
    public Sprite fusecabel;

    /// <summary>
    /// Hidden on every successful entry into Pick.
    /// </summary>
    public GameObject lassoGO;

    /// <summary>
    /// Instantiated to show "+points" beside the item; when null, no popup appears but the score is
    /// still added.
    /// </summary>
    public GameObject popUpScorePrefab;

    /// <summary>
    /// Countdown for each leg of AnimItem. Each leg resets it to 1.5 and runs until it drops below
    /// 1, so a leg lasts until the summed Time.deltaTime of its steps reaches about 0.5.
    /// </summary>
    private float dist = 1.5f;
    /// <summary>
    /// Current uniform scale during AnimItem. It grows while at or below 1.5 and shrinks while at
    /// or above 1, and it keeps its value between calls.
    /// </summary>
    private float size = 1f;
    private Vector3 startPosition;
    private Vector3 movetoPosition;
    /// <summary>
    /// Set once the item has been scored, so later taps return early from Pick.
    /// </summary>
    private bool isPick = false;
    private bool isFindChild;
    private string strLocal;
    /// <summary>
    /// The task-list entry whose name matches this GameObject; DestroyWord and ItemBackToUI remove
    /// it from the panel.
    /// </summary>
    private GameObject textItem;
    /// <summary>
    /// Enabled to mark the first item of a pair while the game waits for the second tap.
    /// </summary>
    private Outline highlightOutline;
    private Transform objectsUp;
    private Transform objectsDown;
    private int pointNum = 0;
    private int count = 0; // for score calculating

    private void Start()
    {
        // ActivateItemHighlight dereferences this cache, so Start must have run before another
        // item toggles this one's highlight.
        highlightOutline = GetComponent<Outline>();
    }

    public void Pick()
    {
        // Called before the isPick guard, so every tap, including a tap on an already scored item,
        // calls it.
        GameButtonsPanel.Instance.DarkItem();
        if (isPick) return;
        if (null != lassoGO)
        {
            lassoGO.SetActive(false);
        }

        if (GameLogicFindPair.Instance == null)
        {
            // The coroutine first waits for the end of the frame, so the count, word and score
            // updates below finish before it edits the active item lists.
            StartCoroutine(AnimItem(true));

            if (AppController.Instance.AudioManager.FoundSource != null)
            {
                AppController.Instance.AudioManager.PlayFound();
            }
            
            TextPanelWorker scrollContent = GameLogicFind.Instance.TextPanel.GetComponent<TextPanelWorker>();
            // The item is matched to its task-list entry by GameObject name, so both names must be
            // identical.
            textItem = scrollContent.GetElementWithName(gameObject.name, true);
            TaskObjectScript script = textItem.GetComponent<TaskObjectScript>();
            // An entry with several copies only counts down: Count 3 becomes 2 and the word stays.
            // At Count 1 the entry is zeroed, marked picked, its word or image animation is
            // triggered, and DestroyWord removes it later.
            if (script.Count > 1)
            {
                script.Count--;
                script.UpdateText();
            }
            else
            {
                script.Count = 0;
                textItem.GetComponent<TaskObjectScript>().IsPicked = true;
                // isFindImage decides whether the list shows pictures or words, and so which child
                // carries the Animator that is triggered.
                if (!GameLogicFind.Instance.isFindImage)
                {
                    var anim = script.TextObject.GetComponent<Animator>();
                    if (anim != null)
                    {
                        anim.SetTrigger("Play");
                    }

                    StartCoroutine(DestroyWord());
                }
                else
                {
                    var anim = script.ImageObject.GetComponent<Animator>();
                    if (anim != null)
                    {
                        anim.SetTrigger("Play");
                    }

                    StartCoroutine(DestroyWord());
                }
            }

            ChangeScore();
            isPick = true;

            if (GameLogicFind.Instance != null)
            {
                GameLogicFind.Instance.countPress = 0;
            }
            else if (DifferenceTimer.Instance != null)
            {
                DifferenceTimer.Instance.countPress = 0;
            }
        }
        else
        {
            // Tapping the item already stored as oldItem does nothing, so one item cannot be
            // paired with itself.
            if (GameLogicFindPair.Instance.oldItem != gameObject)
            {
                GameLogicFindPair.Instance.newItem = gameObject;
                if (null != GameLogicFindPair.Instance.oldItem)
                {
                    // Two different objects form a pair when their sprite names are equal; object
                    // names are not compared here.
                    if (GUIHelper.GetSpriteName(GameLogicFindPair.Instance.oldItem) ==
                        GUIHelper.GetSpriteName(GameLogicFindPair.Instance.newItem))
                    {
                        if (AppController.Instance.AudioManager.FoundSource != null)
                        {
                            AppController.Instance.AudioManager.PlayFound();
                        }

                        // Both items animate. Each AnimItem waits for the end of the frame. The
                        // first one to resume removes both items from activeItems and clears
                        // oldItem and newItem. The second then finds them null and skips that
                        // step.
                        GameLogicFindPair.Instance.oldItem.GetComponent<PickItem>().ActivateItemHighlight(false);
                        StartCoroutine(AnimItem(true));
                        GameLogicFindPair.Instance.oldItem.GetComponent<PickItem>().AnimateCoroutineStarter();
                        GameLogicFindPair.Instance.countPress = 0;

                        TextPanelWorker scrollContent = GameLogicFindPair.Instance.TextPanel.GetComponent<TextPanelWorker>();
                        textItem = scrollContent.GetElementWithName(gameObject.name, true);
                        TaskObjectScript script = textItem.GetComponent<TaskObjectScript>();
                        // A matched pair uses up two copies, for example Count 4 becomes 2. Any
                        // Count of 2 or less goes to 0 and the entry is scheduled for removal.
                        if(script.Count > 2)
                        {
                            script.Count -= 2;
                            script.UpdateText();
                        }
                        else
                        {
                            script.Count = 0;
                            textItem.GetComponent<TaskObjectScript>().IsPicked = true;
                            var anim = script.TextObject.GetComponent<Animator>();
                            if (anim != null)
                            {
                                anim.SetTrigger("Play");
                            }
                            StartCoroutine(DestroyWord());
                        }
                        
                        isPick = true;
                        ChangeScore();

                        if (GameLogicFindPair.Instance != null)
                        {
                            GameLogicFindPair.Instance.countPress = 0;
                        }
                    }
                    else
                    {
                        // On a mismatch the highlight moves from the old item to this one, and
                        // this item becomes oldItem, so the next tap is compared with it.
                        if (AppController.Instance.AudioManager.ClickSource != null)
                        {
                            AppController.Instance.AudioManager.PlayClick();
                        }

                        GameLogicFindPair.Instance.oldItem.GetComponent<PickItem>().ActivateItemHighlight(false);
                        GameLogicFindPair.Instance.oldItem = GameLogicFindPair.Instance.newItem;
                        this.ActivateItemHighlight(true);
                    }
                }
                else
                {
                    // First tap of a pair: remember this item and highlight it until a second item
                    // is tapped.
                    if (AppController.Instance.AudioManager.ClickSource != null)
                    {
                        AppController.Instance.AudioManager.PlayClick();
                    }

                    GameLogicFindPair.Instance.oldItem = GameLogicFindPair.Instance.newItem;
                    this.ActivateItemHighlight(true);
                }
            }

        }
    }

    public void ActivateItemHighlight(bool isHighlight)
    {
        highlightOutline.enabled = isHighlight;
    }

    /// <summary>
    /// Lets the matching item start AnimItem as a coroutine owned by this object's own PickItem.
    /// </summary>
    public void AnimateCoroutineStarter()
    {
        StartCoroutine(this.AnimItem(true));
    }

    /// <summary>
    /// Points per item come from the level parameters of the active scene, multiplied by the
    /// current multiplier. The multiplier then rises by one. Example: ItemScore 100 with multiplier
    /// 3 shows "+300", adds 300 to the total, and the multiplier becomes 4.
    /// </summary>
    public void ChangeScore()
    {
        count = AppController.getLevelParameters(SceneManager.GetActiveScene().name).ItemScore;
        count *= AppController.Instance.ScoreMultiplierValue;
        AppController.Instance.ScoreMultiplierValue++;

        if (popUpScorePrefab != null)
        {
            GameObject scorePopUp = Instantiate(popUpScorePrefab);
            scorePopUp.name = "PopUpScoreText";
            scorePopUp.transform.SetParent(gameObject.transform.parent);
            scorePopUp.GetComponent<Text>().text = "+" + count.ToString();

            RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
            RectTransform scoreRect = scorePopUp.GetComponent<RectTransform>();

            if (rectTransform.anchoredPosition != Vector2.zero)
            {
                scoreRect.anchorMin = new Vector2(0f, 1f);
                scoreRect.anchorMax = new Vector2(0f, 1f);
                scoreRect.anchoredPosition = rectTransform.anchoredPosition;
                scoreRect.sizeDelta = new Vector2(Screen.width * 0.1f, Screen.height * 0.1f);
            }

            // Popup size in normalized anchor units of the parent; panorama scenes use a narrower
            // popup.
            float width = 0.12f;
            float height = 0.08f;

            if(PanoramaScrollingManager.Instance != null)
            {
                width = 0.04f;
            }

            // Centre of the item's anchor box in parent-normalized coordinates, with y measured
            // upward. Example: anchors x 0.2–0.3 and y 0.6–0.7 give (0.25, 0.65), which selects
            // the "quarter 3" branch. That branch puts the popup at anchorMin (0.3, 0.52) and
            // anchorMax (0.42, 0.60), to the right of the item and ending at its bottom edge.
            Vector2 itemPosition = new Vector2(
                (rectTransform.anchorMax.x - rectTransform.anchorMin.x) / 2 + rectTransform.anchorMin.x, 
                (rectTransform.anchorMax.y - rectTransform.anchorMin.y) / 2 + rectTransform.anchorMin.y);
            //quarter 1
            if (itemPosition.x < 0.5f && itemPosition.y < 0.5f)
            {
                // Lower-left half: the popup sits above and to the right of the item's top-right
                // corner.
                scoreRect.anchorMin = rectTransform.anchorMax;
                scoreRect.anchorMax = new Vector2(scoreRect.anchorMin.x + width, scoreRect.anchorMin.y + height);          
            }
            //quarter 2
            else if (itemPosition.x >= 0.5f && itemPosition.y < 0.5f)
            {
                // Lower-right half: the popup sits to the left of the item, starting at the item's
                // top edge.
                scoreRect.anchorMin = new Vector2(rectTransform.anchorMin.x - width, rectTransform.anchorMax.y);
                scoreRect.anchorMax = new Vector2(scoreRect.anchorMin.x + width, scoreRect.anchorMin.y + height);
            }
            //quarter 3
            else if (itemPosition.x < 0.5f && itemPosition.y >= 0.5f)
            {
                scoreRect.anchorMin = new Vector2(rectTransform.anchorMax.x, rectTransform.anchorMin.y - height);
                scoreRect.anchorMax = new Vector2(scoreRect.anchorMin.x + width, scoreRect.anchorMin.y + height);
            }
            //quarter 4
            else
            {
                // Upper-right half: the popup sits below and to the left of the item's bottom-left
                // corner.
                scoreRect.anchorMax = rectTransform.anchorMin;
                scoreRect.anchorMin = new Vector2(scoreRect.anchorMax.x - width, scoreRect.anchorMax.y - height);                
            }

            // Zero offsets make the popup fill its anchor box exactly; it is then shifted by the
            // item's own anchoredPosition.
            scoreRect.offsetMax = Vector2.zero;
            scoreRect.offsetMin = Vector2.zero;
            scoreRect.anchoredPosition = rectTransform.anchoredPosition;
        }

        // From here on, count holds the new running total rather than this item's points.
        count += AppController.Instance.ScoreValue;
        AppController.Instance.ScoreValue = count;

        if (null != GameLogicFind.Instance)
        {
            // In timer mode the total is still stored but the on-screen score and multiplier
            // labels are left unchanged.
            if (!GameLogicFind.Instance.isTimer)
            {
                if (!GameLogicFind.Instance.score.gameObject.transform.parent.gameObject.activeSelf)
                {
                    GameLogicFind.Instance.score.gameObject.transform.parent.gameObject.SetActive(true);
                }

                GameLogicFind.Instance.score.text = count.ToString();
                GameLogicFind.Instance.multi.text = "x" + AppController.Instance.ScoreMultiplierValue.ToString();
            }

            // Each pick raises countClick by 0.2, so timeScore falls as more items are found. For
            // example, countClick going from 0.8 to 1.0 sets timeScore to 5.
            GameLogicFind.Instance.countClick += 0.2f;
            GameLogicFind.Instance.timeScore = 5 / GameLogicFind.Instance.countClick;
            GameLogicFind.Instance.isStartTimer = true;
            GameLogicFind.Instance.scoreper = GameLogicFind.Instance.timeScore;
        }
        else if (null != GameLogicFindPair.Instance)
        {
            if (!GameLogicFindPair.Instance.score.gameObject.transform.parent.gameObject.activeSelf)
            {
                GameLogicFindPair.Instance.score.gameObject.transform.parent.gameObject.SetActive(true);
            }

            GameLogicFindPair.Instance.score.text = count.ToString();
            GameLogicFindPair.Instance.multi.text = "x" + AppController.Instance.ScoreMultiplierValue.ToString();

            GameLogicFindPair.Instance.countClick += 0.2f;
            GameLogicFindPair.Instance.timeScore = 5 / GameLogicFindPair.Instance.countClick;
            GameLogicFindPair.Instance.isStartTimer = true;
            GameLogicFindPair.Instance.scoreper = GameLogicFindPair.Instance.timeScore;
        }
    }


    /// <summary>
    /// With playmoveto false the movement loop is skipped: the item is only removed from the lists,
    /// reset to scale 1 and verified.
    /// </summary>
    public IEnumerator AnimItem(bool playmoveto)
    {
        yield return new WaitForEndOfFrame();
        if (GameLogicFind.Instance != null)
        {
            GameLogicFind.Instance.activeItems.Remove(this.gameObject);
            GameLogicFind.Instance.selectedItemsCount--;
        }
        else if (GameLogicFindPair.Instance != null)
        {
            if (GameLogicFindPair.Instance.oldItem != null && GameLogicFindPair.Instance.newItem != null)
            {
                GameLogicFindPair.Instance.activeItems.Remove(GameLogicFindPair.Instance.oldItem);
                GameLogicFindPair.Instance.activeItems.Remove(GameLogicFindPair.Instance.newItem);
                GameLogicFindPair.Instance.oldItem = null;
                GameLogicFindPair.Instance.newItem = null;
            }
        }

        // Moves the item to the end of its parent's sibling order so it draws over its siblings
        // while it moves.
        gameObject.transform.SetAsLastSibling();
        startPosition = gameObject.transform.position;
        movetoPosition = new Vector3(Screen.width / 2, Screen.height / 2, startPosition.z);
        // Turning off the button and raycasts stops the item from being tapped again while it
        // animates.
        gameObject.GetComponent<Button>().interactable = false;
        gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
        int countMove = 0;
        bool moveBack = false;
        bool moveToCentre = true;
        // Because countMove is 0 on the first pass, playmoveto is cleared at once, so the outer
        // loop runs exactly one outward leg and one return leg.
        while (playmoveto)
        {
            dist = 1.5f;
            if (countMove == 0)
            {
                playmoveto = false;
            }
            if (moveToCentre)
            {
                while (dist >= 1)
                {
                    dist -= Time.deltaTime;
                    if (size <= 1.5f)
                    {
                        size += Time.deltaTime;
                    }
                    gameObject.transform.localScale = new Vector3(size, size, 1);
                    // MoveTowards moves at most 100 units per second of frame time. During a leg
                    // of about 0.5 s the item covers roughly 50 units toward the centre, so it may
                    // not reach the centre before turning back.
                    gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, movetoPosition, 100 * Time.deltaTime);
                    yield return new WaitForSeconds(Time.deltaTime);
                }
                dist = 1.5f;
                moveToCentre = false;
                moveBack = true;
            }
            if (moveBack)
            {
                while (dist >= 1)
                {
                    dist -= Time.deltaTime;
                    if (size >= 1f)
                    {
                        size -= Time.deltaTime;
                    }
                    gameObject.transform.localScale = new Vector3(size, size, 1);
                    gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, startPosition, 100 * Time.deltaTime);
                    yield return new WaitForSeconds(Time.deltaTime);
                }
                dist = 1.5f;
                moveToCentre = true;
                moveBack = false;
            }
            countMove++;
        }
        // Scale is forced back to exactly 1 because the per-frame size steps can overshoot the 1
        // to 1.5 range.
        gameObject.transform.localScale = Vector3.one;
        this.VerificationItem();
    }

    private void VerificationItem()
    {
        var isNeeded = false;

        // needItems is checked only in find mode; in pair mode isNeeded stays false, so the item
        // always flies off and is destroyed.
        if (GameLogicFindPair.Instance == null)
        {
            foreach (var item in GameLogicFind.Instance.needItems)
            {
                // The search stops at the first null entry, so needed names listed after a null
                // are never matched.
                if (item == null) break;
                if (gameObject.name != null && gameObject.name == item.name)
                {
                    isNeeded = true;
                    break;
                }
            }
        }

        if (isNeeded)
        {
            if (gameObject.tag == "Message")
            {
                mess.SetActive(true);
                if (GameLogicFind.Instance != null)
                {
                    GameLogicFind.Instance.pauseScoreTimer = true;
                }

                dist = 2f;
                movetoPosition = new Vector3(-50f, Screen.height + 150);
                // The off-screen flight takes 3 s and destroys the item when it completes.
                transform.DOMove(movetoPosition, 3f).OnComplete(DestroyItem);
                transform.DOPlay();
            }
            else if (gameObject.tag == "cable")
            {
                // Each wire name picks a fixed slot; any other cable name goes to slot 0.
                switch (gameObject.name)
                {
                    case "green wire":
                        StartCoroutine(ItemBackToUI(1));
                        break;
                    case "red wire":
                        StartCoroutine(ItemBackToUI(0));
                        break;
                    case "blue wire":
                        StartCoroutine(ItemBackToUI(2));
                        break;
                    default:
                        StartCoroutine(ItemBackToUI(0));
                        break;
                }
            }
            else
            {
                // The index is the slot the item goes to, from the shared counter.
                gameObject.GetComponent<TransNeedEl>().index = GameLogicFind.Instance.pointNum;
                StartCoroutine(ItemBackToUI(GameLogicFind.Instance.pointNum));
                GameLogicFind.Instance.pointNum++;
            }
        }
        else
        {
            // Not needed: the item spins without end while it flies off screen for 2 s, and the
            // move's completion callback destroys it.
            movetoPosition = new Vector3(-50f, Screen.height + 150);
            transform.DOMove(movetoPosition, 2f).OnComplete(DestroyItem);
            transform.DOLocalRotate(Vector3.forward * 360, 1f, RotateMode.LocalAxisAdd).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);
            transform.DOPlay();
        }
    }

    private void DestroyItem()
    {
        HdoUtils.HdoDebugOut("TIMETRAP PickItem : DestroyItem - " + gameObject.name);
        Destroy(gameObject);
    }

    /// <summary>
    /// After 1.5 s, removes the entry only if its Count is still 0. When the panel then has no
    /// words left, it shows the completion text and sets isNullItems.
    /// </summary>
    private IEnumerator DestroyWord()
    {
        yield return new WaitForSeconds(1.5f);
        if (null != textItem)
        {
            var script = textItem.GetComponent<TaskObjectScript>();
            if (null != script && 0 == script.Count)
            {
                if (GameLogicFindPair.Instance == null)
                {
                    GameLogicFind.Instance.TextPanel.GetComponent<TextPanelWorker>().removeComponent(textItem);
                }
                else
                {
                    GameLogicFindPair.Instance.TextPanel.GetComponent<TextPanelWorker>().removeComponent(textItem);
                }
            }
        }
        else
        {
            HdoUtils.HdoDebugWarning("TIMETRAP PickItem : DestroyItem - textItem == null");
        }

        if (GameLogicFind.Instance != null)
        {
            // Refills the panel with further selected items before the empty check, so "Well
            // done!" appears only when nothing is left to add.
            GameLogicFind.Instance.AddSelectedItemsToTextPanel();
            if (GameLogicFind.Instance.TextPanel.GetComponent<TextPanelWorker>().WordsCount == 0)
            {
                GameLogicFind.Instance.TextPanel.GetComponent<TextPanelWorker>().
                    DisplayText(true, LanguageController.Instance.GetString("Well done!"));
                // In the "Street" scene the end screen is held back, "door1" gets a MoveTo
                // component, and the street hint replaces "Well done!".
                if (SceneManager.GetActiveScene().name == "Street")
                {                    
                    GameLogicFind.Instance.gameObject.GetComponent<EndGame>().readyToShowEndscreen = false;
                    GameObject.Find("door1").AddComponent<MoveTo>();
                    GameLogicFind.Instance.TextPanel.GetComponent<TextPanelWorker>().
                        DisplayText(true, LanguageController.Instance.GetString("street_hint"));
                }
                GameLogicFind.Instance.isNullItems = true;
            }
        }
        else if (GameLogicFindPair.Instance != null)
        {
            if (GameLogicFindPair.Instance.TextPanel.GetComponent<TextPanelWorker>().WordsCount == 0)
            {
                GameLogicFindPair.Instance.isNullItems = true;
                GameLogicFindPair.Instance.TextPanel.GetComponent<TextPanelWorker>().
                    DisplayText(true, LanguageController.Instance.GetString("Well done!"));
            }
        }
        yield return null;
    }

    /// <summary>
    /// Reparents the item under the slot's parent with a top-left pivot and anchors, and moves it
    /// 10 units per step until it is within 1 unit of the slot. It then puts the item inside the
    /// slot, stretches it to fill the slot, and hands control from PickItem to TransNeedEl.
    /// </summary>
    public IEnumerator ItemBackToUI(int index)
    {
        gameObject.transform.SetParent(GameLogicFind.Instance.panelUIPoint[index].transform.parent.transform);
        gameObject.GetComponent<RectTransform>().pivot = new Vector2(0f, 1f);
        gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 1f);
        gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0f, 1f);
        gameObject.GetComponent<Button>().interactable = true;
        gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;

        float distance = 10f;
        // Moves at most 10 units per step, so a long path takes several frames; distance starts at
        // 10 only to enter the loop.
        while (distance > 1)
        {
            // Distance is measured before the step, so the loop ends only after one more move once
            // the item is already within 1 unit.
            distance = Vector3.Distance(this.transform.position, GameLogicFind.Instance.panelUIPoint[index].transform.position);
            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position,
                GameLogicFind.Instance.panelUIPoint[index].transform.position, 10f);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        gameObject.transform.SetParent(GameLogicFind.Instance.panelUIPoint[index].transform);
        gameObject.transform.localScale = Vector3.one;
        gameObject.GetComponent<PickItem>().enabled = false;
        gameObject.GetComponent<TransNeedEl>().enabled = true;
        if (fusecabel != null)
        {
            gameObject.GetComponent<Image>().sprite = fusecabel;
        }
        gameObject.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0f);
        gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 1f);
        gameObject.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        gameObject.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        // Unlike DestroyWord, this removes the task entry without checking its Count.
        GameLogicFind.Instance.TextPanel.GetComponent<TextPanelWorker>().removeComponent(textItem);
        GameLogicFind.Instance.AddSelectedItemsToTextPanel();
        if(GameLogicFind.Instance.TextPanel.GetComponent<TextPanelWorker>().WordsCount == 0)
        {
            GameLogicFind.Instance.isNullItems = true;
        }
        yield return new WaitForSeconds(Time.deltaTime);
    }
}
