/*
 * Runs a hidden-object round: it picks which scene items the player must find, lists their names
 * on a text panel and makes those items clickable. It also drives the score-multiplier bar, an
 * optional countdown and a penalty for rapid missed taps. Awake publishes the instance, and Start
 * calls InitGameLogicFind when initOnStart is set, then wires a background tap catcher.
 * InitGameLogicFind builds selectedItems from a PlayerPrefs counter or saved played names, appends
 * needItems, shuffles and hands off to AddSelectedItemsToTextPanel, which moves entries into
 * activeItems as the panel accepts their words. Update then reads and changes the shared timer,
 * score and tap-counter fields every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;
using hdoplatform.domain;

public class GameLogicFind : MonoBehaviour
{
	/// <summary>
	/// Fixed item sets for the first, second and third play of a scene, chosen by the "FindGame"
	/// counter for the scene's build index. The chosen list is assigned by reference, so later
	/// changes to selectedItems also change it.
	/// </summary>
	[SerializeField] public List<GameObject> firstElements;
	[SerializeField] public List<GameObject> secondElements;
	[SerializeField] public List<GameObject> thirdElements;

	/// <summary>
	/// Items appended to every selection after the fixed or random items. Entries tagged "key" get
	/// their TransNeedEl enabled once isNullItems is set.
	/// </summary>
	public List<GameObject> needItems;
    public List<GameObject> nonselectedItems;

    /// <summary>
    /// Pool that random selections are drawn from. ActivateSelectedItems hides the entries that are
    /// outside the current selection.
    /// </summary>
    public List<GameObject> allActiveItems;

    /// <summary>
    /// Items still waiting for a place on the text panel. AddSelectedItemsToTextPanel walks it from
    /// index and removes grouped same-name items.
    /// </summary>
    public List<GameObject> selectedItems;

	/// <summary>
	/// Items made clickable this round, also searched by GetSpriteFromSelectedItemsByItemName.
	/// </summary>
	public List<GameObject> activeItems;

	/// <summary>
	/// Image names saved by SavePlayedItemsToPrefs, rebuilt from the whole selection in
	/// InitGameLogicFind.
	/// </summary>
	private List<string> playedItemsNames;

	public List<GameObject> needPosition;
    public List<GameObject> panelUIPoint;

	public Text score;
	public Text multi;
	public Image timerBar;
	public Text scope;
	public GameObject textPrefab;
	public GameObject TextPanel;
	public GameObject canvas;
	public GameObject black;
	public bool initOnStart;
    public bool isFindImage;
    public bool pauseScoreTimer;
    public bool isStartTimer;
    public bool isStartClick;
    public bool ignoreClickCounting;
	public bool isNullItems;
    public bool isEndGame;
    public bool isTimer;
    public bool isPrescriptEnds;

	public static GameLogicFind Instance = null;

	/// <summary>
	/// Remaining multiplier time, divided by scoreper to give the timer bar fill.
	/// </summary>
	public float timeScore = 5.0f;

	public float countClick = 0f;
	public float scoreper;
	public float timeSpend;
	public int ItemsToFind;
	public int index;
	public int pointNum;

	/// <summary>
	/// Seconds since the first counted miss tap. Reaching maxCountPress taps before this exceeds
	/// maxTimeClick triggers the penalty, for example 6 taps within 15 seconds.
	/// </summary>
	public float timeClick;
	/// <summary>
	/// Seconds the black penalty overlay has been shown; the overlay is hidden once this exceeds
	/// maxCountBlack.
	/// </summary>
	public float countBlack;
	public float maxTimeClick = 15f;
	public float maxCountBlack = 3f;
	public int countBlackScreen;
	public int maxCountPress = 6;
	public int countPress;
	public int selectedItemsCount = 10;

	private int k;
	private int j;
	private int count;
	private int timerSeconds;
	private float sec;
	private int min;

	private int keepPreviewHintCount;

	private string translation;

	private bool logicInitialized = false;
    private bool isCheckNull;
	private bool isCheckKey;
    private bool isPanorama;

    void Awake()
    {
        // Instance is overwritten by whichever object wakes last.
        Instance = this;
        logicInitialized = false;
    }

	void Start () {
        HdoUtils.HdoDebugOut("NORTEVIK GameLogicFind : Start()");
        if (initOnStart)
        {
            InitGameLogicFind();
        }
		// The tap catcher is installed even when initialization is deferred.
		InitBackCatcher ();

        // Panorama scenes drain the multiplier timer at half speed in Update.
        isPanorama = PanoramaScrollingManager.Instance != null;
	}

	/// <summary>
	/// Turns the parent of the "Items" object into a button with no visual transition whose clicks
	/// reach BackCatcher.OnBackgroundTap. The Button check keeps repeated calls from adding a
	/// second button and catcher.
	/// </summary>
	private void InitBackCatcher () {
		GameObject items = GameObject.Find ("Items");
		if (items != null) {
			GameObject areaObject = items.transform.parent.gameObject;
			if (areaObject != null && areaObject.GetComponent<Button>() == null) {
				Button button = areaObject.AddComponent<Button> ();
				BackCatcher catcher = areaObject.AddComponent<BackCatcher> ();
				button.transition = Selectable.Transition.None;
				button.onClick.AddListener (() => {
                    catcher.OnBackgroundTap();
                });
			}
		}
	}

	/// <summary>
	/// Can be called more than once: after the first full run, later calls only rearrange the panel
	/// words. A negative ItemScore for the scene disables clicking and returns before any state is
	/// set.
	/// </summary>
	public void InitGameLogicFind()
    {
        HdoUtils.HdoDebugOut("NORTEVIK GameLogicFind : InitGameLogicFind()");
        sLevelParameters levelParameters = AppController.getLevelParameters(SceneManager.GetActiveScene().name);
        if (levelParameters.ItemScore < 0)
        {
            AppController.IgnoreClicking(true);
            return;
        }

        if (SceneManager.GetActiveScene().name == "Den")
        {
            GameObject.Find("fence").AddComponent<MoveTo>();
        }
        if (SceneManager.GetActiveScene().name == "Cabinet")
        {
            GameObject.Find("mask").AddComponent<MoveTo>();
        }

        // countClick is reset before the early return, so every call restores it.
        countClick = 0.8f;
        if (logicInitialized)
        {
            var textPanelWorker = TextPanel.GetComponent<TextPanelWorker>();
            textPanelWorker.ArrangeWords();
            return;
        }
        logicInitialized = true;

        // A nonzero "timer" preference switches the score label to a countdown. The value is
        // cleared at once, so the countdown applies to this load only.
        if (PlayerPrefs.GetInt("timer") != 0)
        {
            this.timerSeconds = PlayerPrefs.GetInt("timer");
            isTimer = true;
            PlayerPrefs.SetInt("timer", 0);
            // Splits the stored seconds into minutes and seconds; 135 gives min 2 and sec 15. The
            // integer division runs first, so the floor is applied to a whole number.
            this.sec = timerSeconds - Mathf.Floor(timerSeconds / 60) * 60;
            this.min = Mathf.FloorToInt(timerSeconds / 60);
            score.text = "00:00";
            score.gameObject.transform.parent.gameObject.SetActive(true);
            multi.gameObject.SetActive(false);
            timerBar.gameObject.SetActive(false);
        }
            
        // Records the size of the item pool as the level's maximum played-items count.
        AppController.SetMaxPlayedItemsCountForLevel(SceneManager.GetActiveScene().buildIndex, allActiveItems.Count);
        ItemsToFind = AppController.getLevelParameters(SceneManager.GetActiveScene().name).ItemsToFind;
        
        try
        {
            scope.text = GUIHelper.GetScopeString(-1);
            this.keepPreviewHintCount = AppController.Instance.hdoPlayer.FeaturePreviewHint;
            // The "FindGame" counter selects the item set. No key gives firstElements, 1 gives
            // secondElements and 2 gives thirdElements. Any other value builds a random set of
            // ItemsToFind minus needItems.Count items.
            if (!PlayerPrefs.HasKey("FindGame" + SceneManager.GetActiveScene().buildIndex))
            {
                selectedItems = firstElements;
            } else if (PlayerPrefs.GetInt("FindGame" + SceneManager.GetActiveScene().buildIndex) == 1)
            {
                Debug.Log("Scene has been loaded " + PlayerPrefs.GetInt("FindGame" + SceneManager.GetActiveScene().buildIndex) + " times");
                selectedItems = secondElements;

            } else if (PlayerPrefs.GetInt("FindGame" + SceneManager.GetActiveScene().buildIndex) == 2)
            {
                Debug.Log("Scene has been loaded " + PlayerPrefs.GetInt("FindGame" + SceneManager.GetActiveScene().buildIndex) + " times");
                selectedItems = thirdElements;
            } else
            {
                Debug.Log("Add random items to active list");
                Debug.Log("Scene has been loaded " + PlayerPrefs.GetInt("FindGame" + SceneManager.GetActiveScene().buildIndex) + " times");
                AddRandomItemsToSelectedItems(ItemsToFind - needItems.Count());
            }
            
            HdoUtils.HdoDebugOut("NORTEVIK GameLogicFind : selectedItems - " + this.selectedItems.Count + " elements");
        }
        catch (UnityException e)
        {
            // A UnityException here is only logged; the empty-selection check below still fills
            // the list at random.
            HdoUtils.HdoDebugOut("NORTEVIK GameLogicFind : UnityException - " + e.Message);
        }

        // Covers an empty fixed set or a branch above that failed.
        if (selectedItems.Count == 0)
        {
            AddRandomItemsToSelectedItems(ItemsToFind - needItems.Count());
        }
        // needItems are added after the selection, so random picks are sized to leave room for
        // them.
        selectedItems.AddRange(needItems);
        selectedItemsCount = selectedItems.Count;
		// Names are taken before shuffling and replace the list set by
		// AddRandomItemsToSelectedItems, so the saved names cover needItems as well.
		playedItemsNames = ItemsHelper.GetElementsImageNames(selectedItems);
		ItemsHelper.RandomizeList (selectedItems);

        AddSelectedItemsToTextPanel();
    }

    /// <summary>
    /// Resumes from index, so a later call made after the panel frees space continues where the
    /// last one stopped. A name that occurs once enables that one item and advances index. A name
    /// with several copies activates all of them and removes them from selectedItems, which shifts
    /// the next entry into index without advancing it. Example: [cup, key, cup] at index 0 adds
    /// "cup" with count 2, removes both cups and leaves [key] at index 0. The loop ends when the
    /// panel reports NoFreeSpace or the list is used up.
    /// </summary>
    public void AddSelectedItemsToTextPanel()
    {
        HdoUtils.HdoDebugOut("NORTEVIK GameLogicFind : AddSelectedItemsToTextPanel");
        var textPanelWorker = TextPanel.GetComponent<TextPanelWorker>();
        if (index < selectedItems.Count)
        {
            TextPanelWorker.AddWordResult addWordRes;
            do
            {
                var itemName = selectedItems[index].gameObject.name;
                var transItemName = TranslateWord(selectedItems[index].gameObject.name);
                // The number of items with this name is passed to the panel with the word.
                var selectedItemCount = GetSelectedItemCount(itemName);
                addWordRes = textPanelWorker.TryAddWord(itemName, transItemName, selectedItemCount);
                if (addWordRes == TextPanelWorker.AddWordResult.WasAdded)
                {
                    if (selectedItemCount == 1)
                    {
                        selectedItems[index].gameObject.GetComponent<Button>().interactable = true;
                        selectedItems[index].gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
                        selectedItems[index].gameObject.GetComponent<CanvasGroup>().ignoreParentGroups = false;
                        activeItems.Add(selectedItems[index].gameObject);
                        index++;
                    }
                    else
                    {
                        ActivateSelectedItems(itemName);
                    }
                }
                else if (addWordRes == TextPanelWorker.AddWordResult.AlreadyAdded)
                {
                   index++;
                }
            } while (addWordRes != TextPanelWorker.AddWordResult.NoFreeSpace && index < selectedItems.Count);
        }
        textPanelWorker.ArrangeWords();
    }

    /// <summary>
    /// Counts the non-null selectedItems entries whose name matches itemName exactly.
    /// </summary>
    private int GetSelectedItemCount(string itemName)
    {
        var selectedItemCount = 0;
        for (int i = 0; i < this.selectedItems.Count; i++)
        {
            GameObject selectedItem = this.selectedItems[i];
            if (null != selectedItem && itemName.Equals(selectedItem.gameObject.name))
            {
                selectedItemCount++;
            }
        }
        return selectedItemCount;
    }

    /// <summary>
    /// First hides every pool item that is neither still selected nor already active. It then
    /// enables each item named itemName and moves it from selectedItems to activeItems. The second
    /// loop runs backwards so RemoveAt does not skip the entry that slides into the freed slot.
    /// </summary>
    private void ActivateSelectedItems(string itemName)
    {
        for (int i = 0; i < allActiveItems.Count; i++)
        {
            if (allActiveItems[i] != null 
                && !selectedItems.Contains(allActiveItems[i]) 
                && !activeItems.Contains(allActiveItems[i]))
            {
                allActiveItems[i].SetActive(false);
            }
        }

        HdoUtils.HdoDebugOut("NORTEVIK GameLogicFind : ActivateSelectedItems - " + itemName);

        for (int i = this.selectedItems.Count - 1; i >= 0; i--)
        {
            if (null != this.selectedItems[i])
            {
                GameObject selectedItem = this.selectedItems[i];
                if (null != selectedItem && itemName.Equals(selectedItem.gameObject.name))
                {
                    this.selectedItems[i].gameObject.GetComponent<Button>().interactable = true;
                    this.selectedItems[i].gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
                    this.selectedItems[i].gameObject.GetComponent<CanvasGroup>().ignoreParentGroups = false;
                    activeItems.Add(this.selectedItems[i].gameObject);
                    this.selectedItems.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// Returns the localized string, or the name itself when the lookup gives null or an empty
    /// string. The result is also kept in translation.
    /// </summary>
    public string TranslateWord(string name)
    {
        translation = LanguageController.Instance.GetString(name);
        if (translation == null || translation == string.Empty)
        {
            translation = name;
        }
        return translation;
    }

	void Update () {
        if (this.keepPreviewHintCount != AppController.Instance.hdoPlayer.FeaturePreviewHint)
        {
            this.keepPreviewHintCount = AppController.Instance.hdoPlayer.FeaturePreviewHint;
            scope.text = GUIHelper.GetScopeString(-1);
        }

        // selectedItemsCount is set in InitGameLogicFind. Once it reaches zero the round is
        // flagged as ended and timeSpend stops growing.
        if (this.selectedItemsCount == 0 && !isEndGame)
        {
            this.isEndGame = true;
        }

		// Runs once per object, because isCheckNull stays set afterwards.
		if (isNullItems && !isCheckNull)
		{
			foreach (var item in needItems)
			{
				if (item == null)
				{
					// A found and destroyed entry is skipped, so key items after it are enabled too.
					continue;
				}

				if (item.tag == "key")
				{
					
					item.gameObject.GetComponent<TransNeedEl>().enabled = true;
				}
			}
			isCheckNull = true;
		}

        if (!this.isEndGame)
        {
            this.timeSpend += Time.deltaTime;
        }

		// The multiplier bar drains only while isStartTimer is set and pauseScoreTimer is clear.
		// In countdown mode the bar fill is left alone.
		if (this.timerBar != null && !this.pauseScoreTimer && isStartTimer)
        {
            if (!isTimer)
            {
                this.timerBar.fillAmount = this.timeScore / scoreper;
            }

            if (isPanorama)
            {
                this.timeScore -= (Time.deltaTime / 2);
            }
			else
			{
				this.timeScore -= Time.deltaTime;
			}

            // On expiry the multiplier drops back to 1 and isStartTimer is cleared, which stops
            // this block until something restarts it.
            if (this.timeScore <= 0f)
            {
                if (!isTimer)
                {
                    this.timerBar.fillAmount = 0;
                    multi.text = string.Empty;
                    StartCoroutine(DisableScoreHolder());
                }
                this.countClick = 0.8f;
                this.isStartTimer = false;
                AppController.Instance.ScoreMultiplierValue = 1;
            }
        }

        // The countdown ticks only after isPrescriptEnds is set. Example: from 1:00, sec falls to
        // zero with min 1, so it wraps to 00:59 with min 0. When sec reaches zero again with min
        // 0, the label turns red and stops updating.
        if (isTimer && isPrescriptEnds)
        {
            sec -= Time.deltaTime; 
            if (sec <= 0f && min == 0)
            {
                score.color = Color.red;
            }
            else
            {
                if (sec <= 0f)
                {
                    sec = 59f;
                    min -= 1;
                }
                score.text = min.ToString("00") + ":" + sec.ToString("00");
                // Finding all items before the countdown ends records a "FindInTime" flag for the
                // scene and stops the countdown.
                if (isNullItems)
                {
                    PlayerPrefs.SetInt("FindInTime" + SceneManager.GetActiveScene().buildIndex, 1);
                    this.isTimer = false;
                }
            } 
        }

        // While the black overlay is shown no taps are counted. The penalty cannot repeat until
        // the overlay closes after maxCountBlack seconds and resets the tap counters.
        if (this.black.activeSelf)
        {
            this.countBlack += Time.deltaTime;
            if (this.countBlack > this.maxCountBlack)
            {
                HdoUtils.HdoDebugOut("NORTEVIK GameLogicFind : Update - black ends");
                this.black.SetActive(false);
                this.countPress = 0;
                this.timeClick = 0f;
            }
        }
        else
        {
            // A tap counts only when it is released in the play area, not over an active item,
            // while click counting is enabled.
            if (Input.GetButtonUp("Fire1") && !this.ignoreClickCounting && GUIHelper.IsPlayArea(Input.mousePosition) && !GUIHelper.IsActiveItem(Input.mousePosition))
            {
                // Without a mouse, summaryTouchMoving keeps the value set elsewhere. A movement
                // over 10 pixels is treated as a drag and not counted.
                if (Input.mousePresent)
                {
                    AppController.Instance.summaryTouchMoving = Vector3.Distance(Input.mousePosition, AppController.Instance.mouseDownPosition);
                }
                if (AppController.Instance.summaryTouchMoving > 10f)
                {
                    HdoUtils.HdoDebugOut("NORTEVIK GameLogicFind : summaryTouchMoving = " + AppController.Instance.summaryTouchMoving);
                }
                else
                {
                    this.countPress++;
                    HdoUtils.HdoDebugOut("NORTEVIK GameLogicFind : Update - countPress = " + this.countPress);
                }
            }

            if (this.countPress > 0)
            {
                this.timeClick += Time.deltaTime;
            }

            // Too few taps within the window starts a fresh count.
            if (this.timeClick > this.maxTimeClick && this.countPress < this.maxCountPress)
            {
                HdoUtils.HdoDebugOut("NORTEVIK GameLogicFind : Update - timer ends && not enought clicks");
                this.countPress = 0;
                this.timeClick = 0f;
            }

            // Reaching maxCountPress shows the black overlay, plays the penalty sound, takes 2000
            // points and resets the multiplier. If a visible EndScreenResiser exists, the taps are
            // discarded instead.
            if (this.countPress >= this.maxCountPress)
            {
                EndScreenResiser endScreenResiser = Object.FindObjectOfType<EndScreenResiser>();
                if (endScreenResiser != null && endScreenResiser.gameObject.activeSelf)
                {
                    HdoUtils.HdoDebugOut("Skip bonus - score dialog is opened");
                    this.countPress = 0;
                }
                else
                {
                    HdoUtils.HdoDebugOut("NORTEVIK GameLogicFind : Update - PlayPenalty");
                    this.black.SetActive(true);
                    this.countBlack = 0f;
                    this.countBlackScreen++;
                    AppController.Instance.AudioManager.PlayPenalty();
                    AppController.Instance.ScoreValue -= 2000;
                    score.text = AppController.Instance.ScoreValue.ToString();
                    if (timerBar != null)
                    {
                        countClick = 0.8f;
                        multi.text = string.Empty;
                        timerBar.fillAmount = 0;
                        AppController.Instance.ScoreMultiplierValue = 1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hides the score holder one second after the multiplier expires, unless the timer was
    /// restarted in between.
    /// </summary>
    private IEnumerator DisableScoreHolder()
    {
        yield return new WaitForSeconds(1f);
        if (!isStartTimer)
        {
            score.gameObject.transform.parent.gameObject.SetActive(false);
        }    
    }

	/// <summary>
	/// Rebuilds selectedItems with up to maxItems pool items, splitting the pool by the level's
	/// saved played names into played and non-played lists. If played has at least maxItems
	/// entries, its first maxItems are used. Otherwise played is followed by the shuffled
	/// non-played items, and the first maxItems of that list are grouped by name. Each name found
	/// more than once in the whole available list brings all its copies. Those groups fill the
	/// selection first, up to maxItems, and single items top it up. The chosen image names are then
	/// added to playedItemsNames.
	/// </summary>
	private void AddRandomItemsToSelectedItems(int maxItems)
	{
		selectedItems.Clear ();
		playedItemsNames = AppController.GetPlayedItemsForLevel (SceneManager.GetActiveScene ().buildIndex);
        var nonPlayed = new List<GameObject>();
        var played = new List<GameObject>();


		ItemsHelper.SplitItemsObjsByImageNames (playedItemsNames, allActiveItems, nonPlayed, played);

		ItemsHelper.RandomizeList (nonPlayed);
        if (played.Count >= maxItems)
        {
			selectedItems.AddRange (played.GetRange(0, maxItems));
			ItemsHelper.AddUniqueObjectImageNamesToList (playedItemsNames, selectedItems);
			return;
		}

		List<GameObject> availableItems = new List<GameObject> ();
		availableItems.AddRange (played);
		availableItems.AddRange (nonPlayed);

		List<List<GameObject>> doubles = new List<List<GameObject>> ();
		List<GameObject> singles = new List<GameObject> ();
		// Example: maxItems 3 with the window [cup, ball, key] and a second cup later in the list
		// gives doubles [[cup, cup]] and singles [ball, key]. The selection becomes cup, cup,
		// ball.
		List<GameObject> itemsToGroup = availableItems.GetRange (0, maxItems);

        while (itemsToGroup.Count > 0)
        {
            var item = itemsToGroup[0];
            var name = item.name;
            var sameNameItems = ItemsHelper.GetElementsWithName (availableItems, name);

            if (sameNameItems.Count == 1)
            {
                singles.Add(item);
                itemsToGroup.Remove(item);
            }
            else
            {
                doubles.Add(sameNameItems);
                ItemsHelper.RemoveListFromList(itemsToGroup, sameNameItems);
            }
        }
        
		if (doubles.Count > 0)
		{
			for (int i = 0; i < doubles.Count; i++)
			{
				for (int j = 0; j < doubles [i].Count; j++)
				{
					if (selectedItems.Count < maxItems)
					{
						selectedItems.Add (doubles [i] [j]);
					}
				}
			}
		}

		int needCount = maxItems - selectedItems.Count;
		if (needCount > 0 && singles.Count > 0)
		{
			selectedItems.AddRange (singles.GetRange(0, needCount));
		}

		ItemsHelper.AddUniqueObjectImageNamesToList (playedItemsNames, selectedItems);
	}

	public void SavePlayedItemsToPrefs()
	{
		// Persists playedItemsNames for this scene's build index.
		AppController.SetPlayedItemsForLevel (SceneManager.GetActiveScene ().buildIndex, playedItemsNames);
	}

	/// <summary>
	/// Returns the Image sprite of the first active item with exactly this name, or null when none
	/// matches.
	/// </summary>
	public Sprite GetSpriteFromSelectedItemsByItemName(string itemName)
	{
		foreach (var item in activeItems)
		{
			if (null != item && item.name.Equals (itemName))
			{
				return item.gameObject.GetComponent<Image> ().sprite;
			}
		}

		return null;
	}
}
