/*
 * Runs a one-time, two-stage tutorial overlay. Once the intro panels are gone, it shows a
 * photo-hint bubble with blocker panels; after that bubble closes, it shows a second hint bubble.
 * Start launches the sequence only when the PlayerPrefs flag is absent, and the coroutine writes
 * the flag before showing anything. Update starts the second stage when it sees the photo bubble
 * hidden. Each stage appears only while its GameButtonsPanel counter is zero, blocks input through
 * AppController.IgnoreClicking until CloseTab releases it, and accepts its skip button only two
 * seconds after appearing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class HintInfoManager : MonoBehaviour
{
    //bubble and fog for first hint after first scope
    public GameObject PhotoHintInfo;
    public GameObject SecondPhotoHintInfo;
    /// <summary>
    /// SetPhotoHintPanelSize indexes entries 0 to 3, so this list needs at least four blockers in
    /// order: left strip, upper middle, lower middle, right strip.
    /// </summary>
    public List<GameObject> PhotoHintInfoBlockers;

    // bubble and fog for second hint if diamod is free
    public GameObject HintInfo;
    /// <summary>
    /// SetHintPanelSize indexes entries 0 and 1, so at least two blockers are needed.
    /// </summary>
    public List<GameObject> HintInfoBlockers;

    public GameObject BlockToRemove;
    /// <summary>
    /// Hidden whenever the photo-hint blockers are toggled, and sized to the bottom strip beside
    /// the menu column.
    /// </summary>
    public GameObject BlockToActivate;

    private bool isPhotoHintInfoEnabled = false;
    private bool isHintInfoEnabled = false;
    private bool readyToStart = false;
    private bool readyToSkipPhotoHint = false;
    private bool readyToSkipHint = false;

    // Use this for initialization
    void Start()
    {
        if (!PlayerPrefs.HasKey("HintInfoPanelShown"))
        {
            StartCoroutine(ShowPhotoHintInfo());  
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // GameObject.Find sees only active objects, so deactivating either intro panel counts as
        // gone.
        if (!readyToStart && GameObject.Find("PresceneScriptCanvas") == null && GameObject.Find("ZoomInfoPanel") == null)
        {
            readyToStart = true;
        }

        // ShowHintInfo sets isHintInfoEnabled before its first yield, so this condition starts the
        // coroutine only once.
        if (isPhotoHintInfoEnabled && !isHintInfoEnabled && !PhotoHintInfo.activeInHierarchy && !SecondPhotoHintInfo.activeInHierarchy)
        {
            StartCoroutine(ShowHintInfo());
        }
    }
    
    public void CloseTabHelper(string tabName, float time)
    {
        // Cancels every running coroutine of this component, including a pending show or
        // skip-arming delay, before closing.
        StopAllCoroutines();

        if (tabName == "PhotoHint")
        {
            StartCoroutine(CloseTab(PhotoHintInfoBlockers, PhotoHintInfo, time));
        }
        if (tabName == "Hint")
        {
            StartCoroutine(CloseTab(HintInfoBlockers, HintInfo, time));
        }
    }

    public void SkipPhotoHintButton()
    {
        if (readyToSkipPhotoHint)
        {
            CloseTabHelper("PhotoHint", 0f); 
        }
    }
    public void SkipHintButton()
    {
        if (readyToSkipHint)
        {
            CloseTabHelper("Hint", 0f);
        }
    }

    /// <summary>
    /// Waits in order: intro panels gone, a fixed two seconds, then pressMission false.
    /// </summary>
    IEnumerator ShowPhotoHintInfo()
    {
        while (!readyToStart)
        {
            yield return null;
        }

        yield return new WaitForSeconds(2f);

        while (GameButtonsPanel.Instance.pressMission)
        {
            yield return null;
        }

        // Written before the countScope check, so the flag is stored even when the photo stage is
        // not shown.
        PlayerPrefs.SetInt("HintInfoPanelShown", 1);

        // With a nonzero scope count, isPhotoHintInfoEnabled stays false and Update never starts
        // ShowHintInfo, so the second hint is tried here at once.
        if (GameButtonsPanel.Instance.countScope == 0)
        {	
            hdoplatform.domain.AppController.IgnoreClicking(true);
            SetPanelActive(PhotoHintInfoBlockers, true);
            PhotoHintInfo.SetActive(true);
            PhotoHintInfo.GetComponent<PanelFadeAnimationScript>().openPanel = true;
            isPhotoHintInfoEnabled = true;
            yield return new WaitForSeconds(2f);
            readyToSkipPhotoHint = true;
            
        }
        else
        {
            TryToShowHintInfo();
        }
    }
    IEnumerator ShowHintInfo()
    {
        isHintInfoEnabled = true;
        yield return new WaitForSeconds(5f);

        while (GameButtonsPanel.Instance.pressMission)
        {
            yield return null;
        }

        TryToShowHintInfo();
    }
    private void TryToShowHintInfo()
    {
        if (GameButtonsPanel.Instance.countHint == 0)
        {	
            hdoplatform.domain.AppController.IgnoreClicking(true);
            SetPanelActive(HintInfoBlockers, true);
            HintInfo.SetActive(true);
            HintInfo.GetComponent<PanelFadeAnimationScript>().openPanel = true;

            // While a timer object is active, the timer and reward image under Hint are hidden and
            // the buttons panel's hint timer and coroutines are stopped.
            if (GameObject.Find("timer") != null)
            {
                GameObject.Find("Hint/timer").SetActive(false);
                GameObject.Find("Hint/rewardImage").SetActive(false);
                GameButtonsPanel.Instance.StopsHintBlockTimer();
                GameButtonsPanel.Instance.StopAllCoroutines();
            }

            StartCoroutine(PrepareToSkipHint());
        }
    }
    IEnumerator PrepareToSkipHint()
    {
        yield return new WaitForSeconds(2f);
        readyToSkipHint = true;
    }

    /// <summary>
    /// Blockers vanish at once, the bubble fades after waitTime, and a second later clicks return
    /// and the bubble is deactivated. Deactivating PhotoHintInfo is what lets Update start the
    /// second stage.
    /// </summary>
    IEnumerator CloseTab(List<GameObject> tab, GameObject bubble, float waitTime)
    {
        SetPanelActive(tab, false);
        yield return new WaitForSeconds(waitTime);
        bubble.GetComponent<PanelFadeAnimationScript>().hidePanel = true;
        yield return new WaitForSeconds(1f);
        hdoplatform.domain.AppController.IgnoreClicking(false);
        bubble.SetActive(false);  
    }    

    /// <summary>
    /// Runs on both show and hide. The list is compared by reference, so only the
    /// PhotoHintInfoBlockers instance gets the photo layout; any other list gets the hint layout.
    /// </summary>
    public void SetPanelActive(List<GameObject> panel, bool value)
    {
        foreach(GameObject element in panel)
        {
            element.SetActive(value);
        }
        if (panel == PhotoHintInfoBlockers)
        {
            SetPhotoHintPanelSize();
            BlockToActivate.SetActive(false);
            SecondPhotoHintInfo.SetActive(false);
        }
        else
        {
            SetHintPanelSize();
        }

    }

    private void SetPhotoHintPanelSize()
    {
        float panelWidth = 800f;
        // Reference canvas 800 wide, height scaled by aspect with integer arithmetic, so it
        // truncates: 750 by 1334 gives 600000 / 1334 = 449.
        float panelHeight = Screen.height * 800 / Screen.width;
        float menuPanelSize = GetComponentInParent<GUIPanelResizer>().menuButtonSize;
        float hintPanelSize = GetComponentInParent<GUIPanelResizer>().hintButtonSize;
        float scopeBGSize = GetComponentInParent<GUIPanelResizer>().scopeBGSize;
        // Bottom strip height: MinZoom 0.8 on a 450-high panel gives 0.2 * 450 = 90.
        float lensHiding = (1 - hdoplatform.domain.AppController.Instance.GUIParams.MinZoom) * panelHeight;

        PhotoHintInfoBlockers[0].GetComponent<RectTransform>().sizeDelta = new Vector2(menuPanelSize, panelHeight);
        // With menu and hint sizes of 100, the middle blockers are 600 wide. The upper one spans
        // from lensHiding to the top, and the lower one fills the strip beneath it.
        PhotoHintInfoBlockers[1].GetComponent<RectTransform>().sizeDelta = new Vector2(panelWidth - menuPanelSize - hintPanelSize, panelHeight - lensHiding);
        PhotoHintInfoBlockers[1].GetComponent<RectTransform>().anchoredPosition = new Vector2(menuPanelSize, lensHiding);
        PhotoHintInfoBlockers[2].GetComponent<RectTransform>().sizeDelta = new Vector2(panelWidth - menuPanelSize - hintPanelSize, lensHiding);
        PhotoHintInfoBlockers[2].GetComponent<RectTransform>().anchoredPosition = new Vector2(menuPanelSize, 0f);
        PhotoHintInfoBlockers[3].GetComponent<RectTransform>().sizeDelta = new Vector2(hintPanelSize, panelHeight);
        PhotoHintInfoBlockers[3].GetComponent<RectTransform>().anchoredPosition = new Vector2(panelWidth - hintPanelSize, 0f);

        BlockToActivate.GetComponent<RectTransform>().sizeDelta = new Vector2(scopeBGSize, lensHiding);
        BlockToActivate.GetComponent<RectTransform>().anchoredPosition = new Vector2(menuPanelSize, 0f);

        PhotoHintInfo.GetComponent<RectTransform>().sizeDelta = new Vector2(hintPanelSize * 4f, hintPanelSize);
        // Bubbles are four hint sizes wide and sit on top of the bottom strip. The first is
        // centred over the scope background and the second at mid canvas.
        PhotoHintInfo.GetComponent<RectTransform>().anchoredPosition = new Vector2(menuPanelSize + scopeBGSize / 2f, lensHiding);

        SecondPhotoHintInfo.GetComponent<RectTransform>().sizeDelta = new Vector2(hintPanelSize * 4f, hintPanelSize);
        SecondPhotoHintInfo.GetComponent<RectTransform>().anchoredPosition = new Vector2(panelWidth / 2f, lensHiding);
    }

    private void SetHintPanelSize()
    {
        float panelWidth = 800f;
        float panelHeight = Screen.height * 800 / Screen.width;
        float hintPanelSize = GetComponentInParent<GUIPanelResizer>().hintButtonSize;

        // The first blocker is the hint-wide column at the right edge, and the second takes the
        // remaining width. Both are full height.
        HintInfoBlockers[0].GetComponent<RectTransform>().sizeDelta = new Vector2(hintPanelSize, panelHeight);
        HintInfoBlockers[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(panelWidth - hintPanelSize, 0f);
        HintInfoBlockers[1].GetComponent<RectTransform>().sizeDelta = new Vector2(panelWidth - hintPanelSize, panelHeight);

        HintInfo.GetComponent<RectTransform>().sizeDelta = new Vector2(hintPanelSize * 4f, hintPanelSize);
        // With hint size 100, the bubble sits at (740, 80).
        HintInfo.GetComponent<RectTransform>().anchoredPosition = new Vector2(panelWidth - hintPanelSize * 0.6f, hintPanelSize * 0.8f);
    }
}
