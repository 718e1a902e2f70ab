/*
 * Runs a hidden-object round: items are hidden, listed as words on a text panel and made
 * clickable, and a run of quick misses is penalized with a black screen. InitGameLogicFind runs
 * from Start when initOnStart is set, or from another caller. It picks selectedItems from one of
 * three preset lists, or a random sprite-matched set, based on a per-scene PlayerPrefs value. It
 * then hides the rest, adds needItems, shuffles and fills the panel. Placing a word moves its
 * items from selectedItems into activeItems, while Update drives the multiplier timer bar, the end
 * flag and the miss-click penalty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using System.Collections.Generic;
using System.Linq;

public class GameLogicFindPair : MonoBehaviour
{
	public bool initOnStart;

	/// <summary>
	/// Set in Awake, so the most recently awakened instance is the one other code reaches.
	/// </summary>
	public static GameLogicFindPair Instance;

	public List<GameObject> nonselectedItems;

	public List<GameObject> allActiveItems;

	public List<GameObject> selectedItems;

	public List<GameObject> activeItems;

	/// <summary>
	/// Names of the items played this round; SavePlayedItemsToPrefs writes them out for the current
	/// build index.
	/// </summary>
	private List<string> playedItemsNames;

	public List<GameObject> needPosition;

	public List<GameObject> panelUIPoint;

	public GameObject[] needItems;

	public GameObject oldItem;

	public GameObject newItem;

	[SerializeField]
	public List<GameObject> firstElements;

	[SerializeField]
	public List<GameObject> secondElements;

	[SerializeField]
	public List<GameObject> thirdElements;

	public Text score;

	public Text multi;

	public Image timerBar;

	public Text scope;

	public GameObject textPrefab;

	public GameObject TextPanel;

	public GameObject canvas;

	public GameObject black;

	public bool pauseScoreTimer;

	public bool isStartTimer;

	public bool isStartClick;

	/// <summary>
	/// Seconds left on the score multiplier bar; Update divides it by scoreper for the fill amount.
	/// </summary>
	public float timeScore = 5f;

	public bool ignoreClickCounting;

	public bool isNullItems;

	public float countClick;

	public float scoreper;

	public bool isEndGame;

	private bool isCheckNull;

	private bool isCheckKey;

	public float maxTimeClick = 15f;

	public float maxCountBlack = 3f;

	public int ItemsToFind;

	/// <summary>
	/// Position in selectedItems where filling the text panel resumes; it is a field, so a later
	/// call continues where the last one stopped.
	/// </summary>
	public int index;

	public int pointNum;

	public float timeClick;

	public float countBlack;

	public int countBlackScreen;

	public int countPress;

	public int maxCountPress = 6;

	private int k;

	private int j;

	private int count;

	private int keepPreviewHintCount;

	private string str;

	private bool logicInitialized;

	private void Awake()
	{
		Instance = this;
		logicInitialized = false;
	}

	private void Start()
	{
		HdoUtils.HdoDebugOut("NORTEVIK GameLogicFindPair : Start()");
		// Without initOnStart nothing is selected here and the round waits for an outside call to
		// InitGameLogicFind.
		if (initOnStart)
		{
			InitGameLogicFind();
		}
		// Runs whether or not initialization happened above.
		InitBackCatcher();
	}

	private void InitBackCatcher()
	{
		GameObject items = GameObject.Find("Items");
		if (items != null)
		{
			GameObject areaObject = items.transform.parent.gameObject;
			// The Button check stops a second Button and BackCatcher being added; no transition
			// means taps on the area show no tint.
			if (areaObject != null && areaObject.GetComponent<Button>() == null)
			{
				Button button = areaObject.AddComponent<Button>();
				BackCatcher catcher = areaObject.AddComponent<BackCatcher>();
				button.transition = Selectable.Transition.None;
				button.onClick.AddListener(delegate
				{
					catcher.OnBackgroundTap();
				});
			}
		}
	}

	public void InitGameLogicFind()
	{
		HdoUtils.HdoDebugOut("NORTEVIK GameLogicFindPair : InitGameLogicFind()");
		// A second call only rearranges the words already on the panel; selection is not redone.
		if (logicInitialized)
		{
			TextPanel.GetComponent<TextPanelWorker>().ArrangeWords();
			return;
		}
		logicInitialized = true;
		// Records the full item count for this build index before any items are filtered out
		// below.
		hdoplatform.domain.AppController.SetMaxPlayedItemsCountForLevel(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex, allActiveItems.Count);
		ItemsToFind = hdoplatform.domain.AppController.getLevelParameters(SceneManager.GetActiveScene().name).ItemsToFind;
		try
		{
			scope.text = GUIHelper.GetScopeString();
			keepPreviewHintCount = hdoplatform.domain.AppController.Instance.hdoPlayer.FeaturePreviewHint;
			// For build index 4 the key is "FindGame4": absent picks the first list, 1 the second,
			// 2 the third, and any other value such as 3 a random set.
			if (!PlayerPrefs.HasKey("FindGame" + SceneManager.GetActiveScene().buildIndex))
			{
				// This assigns the same list object, so the later AddRange and removals change
				// firstElements itself.
				selectedItems = firstElements;
			}
			else if (PlayerPrefs.GetInt("FindGame" + SceneManager.GetActiveScene().buildIndex) == 1)
			{
				Debug.Log("Scene has been loaded " + PlayerPrefs.GetInt("FindGame" + SceneManager.GetActiveScene().buildIndex) + " times");
				selectedItems = secondElements;
			}
			else if (PlayerPrefs.GetInt("FindGame" + SceneManager.GetActiveScene().buildIndex) == 2)
			{
				Debug.Log("Scene has been loaded " + PlayerPrefs.GetInt("FindGame" + SceneManager.GetActiveScene().buildIndex) + " times");
				selectedItems = thirdElements;
			}
			else
			{
				Debug.Log("Add random items to active list");
				Debug.Log("Scene has been loaded " + PlayerPrefs.GetInt("FindGame" + SceneManager.GetActiveScene().buildIndex) + " times");
				// Need items count toward ItemsToFind; with ItemsToFind 8 and 2 needItems, 6 are
				// requested.
				AddRandomItemsToSelectedItems(ItemsToFind - needItems.Count());
			}
			HdoUtils.HdoDebugOut("NORTEVIK GameLogicFindPair : selectedItems - " + selectedItems.Count + " elements");
		}
		catch (UnityException ex)
		{
			HdoUtils.HdoDebugOut("NORTEVIK GameLogicFindPair : UnityException - " + ex.Message);
		}
		// Covers an empty preset list, and also runs after a caught UnityException.
		if (selectedItems.Count == 0)
		{
			AddRandomItemsToSelectedItems(ItemsToFind - needItems.Count());
		}
		// Runs before needItems are added; RemoveInactiveItems keeps them on.
		RemoveInactiveItems(0);
		// playedItemsNames is taken from the full set, including need items, before shuffling.
		selectedItems.AddRange(needItems);
		playedItemsNames = ItemsHelper.GetElementsImageNames(selectedItems);
		ItemsHelper.RandomizeList(selectedItems);
		AddSelectedItemsToTextPanel();
	}

	/// <summary>
	/// Recursive walk that hides and removes every item neither selected nor needed; index is
	/// stepped back after a removal so the shifted next item is not skipped.
	/// </summary>
	private void RemoveInactiveItems(int index)
	{
		// Each entry adds one level of recursion, so depth grows with the length of
		// allActiveItems.
		if (index < allActiveItems.Count)
		{
			if (!selectedItems.Contains(allActiveItems[index]) && !needItems.Contains(allActiveItems[index]))
			{
				allActiveItems[index].SetActive(false);
				allActiveItems.Remove(allActiveItems[index]);
				// With [A, B, C] and B removed at index 1, index drops to 0 and then rises to 1,
				// where C now sits.
				index--;
			}
			index++;
			RemoveInactiveItems(index);
		}
	}

	public void AddSelectedItemsToTextPanel()
	{
		HdoUtils.HdoDebugOut("NORTEVIK GameLogicFindPair : AddSelectedItemsToTextPanel");
		TextPanelWorker textPanelWorker = TextPanel.GetComponent<TextPanelWorker>();
		// If the panel was filled earlier, the loop starts from the stored index rather than 0.
		if (index < selectedItems.Count)
		{
			TextPanelWorker.AddWordResult addWordResult;
			do
			{
				string itemName = selectedItems[index].gameObject.name;
				string translatedString = TranslateWord(selectedItems[index].gameObject.name);
				int selectedItemCount = GetSelectedItemCount(itemName);
				addWordResult = textPanelWorker.TryAddWord(itemName, translatedString, selectedItemCount);
				if (addWordResult == TextPanelWorker.AddWordResult.WasAdded)
				{
					// ActivateSelectedItems removes every item with this name, so index already
					// points at the next item. With [cup, key, cup] at index 0, both cups are
					// placed and key moves to index 0.
					ActivateSelectedItems(itemName);
				}
				else if (addWordResult == TextPanelWorker.AddWordResult.AlreadyAdded)
				{
					index++;
				}
			}
			while (addWordResult != TextPanelWorker.AddWordResult.NoFreeSpace && index < selectedItems.Count);
		}
		// Arranges the words even when nothing new was added.
		textPanelWorker.ArrangeWords();
	}

	private int GetSelectedItemCount(string itemName)
	{
		// The null check uses Unity's object comparison, so destroyed items are skipped.
		int selectedItemCount = 0;
		for (int i = 0; i < selectedItems.Count; i++)
		{
			GameObject item = selectedItems[i];
			if (null != item && itemName.Equals(item.name))
			{
				selectedItemCount++;
			}
		}
		return selectedItemCount;
	}

	private void ActivateSelectedItems(string itemName)
	{
		HdoUtils.HdoDebugOut("NORTEVIK GameLogicFindPair : ActivateSelectedItems - " + itemName);
		// Walks backward so that RemoveAt does not shift entries that have not been visited yet.
		for (int i = selectedItems.Count - 1; i >= 0; i--)
		{
			GameObject item = selectedItems[i];
			if (null != item && itemName.Equals(item.name))
			{
				// Each matching item must carry a Button and a CanvasGroup.
				selectedItems[i].GetComponent<Button>().interactable = true;
				selectedItems[i].GetComponent<CanvasGroup>().blocksRaycasts = true;
				selectedItems[i].GetComponent<CanvasGroup>().ignoreParentGroups = false;
				activeItems.Add(selectedItems[i]);
				selectedItems.RemoveAt(i);
			}
		}
	}

	public string TranslateWord(string name)
	{
		// Underscores are stripped for the lookup, so "red_cup" is looked up as "redcup"; an empty
		// or missing translation falls back to the raw name.
		str = LanguageController.Instance.GetString(name.Replace("_", string.Empty));
		if (str == null || str == string.Empty)
		{
			str = name;
		}
		return str;
	}

	private void Update()
	{
		if (keepPreviewHintCount != hdoplatform.domain.AppController.Instance.hdoPlayer.FeaturePreviewHint)
		{
			keepPreviewHintCount = hdoplatform.domain.AppController.Instance.hdoPlayer.FeaturePreviewHint;
			scope.text = GUIHelper.GetScopeString();
		}
		// Only sets the flag; once every active item is gone, other code can read isEndGame.
		if (activeItems.Count == 0 && !isEndGame)
		{
			isEndGame = true;
		}
		// Runs once; skips null entries in needItems (items found and destroyed), so keys after
		// them are enabled too.
		if (isNullItems && !isCheckNull)
		{
			foreach (GameObject item in needItems)
			{
				if (item != null)
				{
					if (item.tag == "key")
					{
						item.GetComponent<TransNeedEl>().enabled = true;
					}
				}
			}
			isCheckNull = true;
		}
		if (timerBar != null && !pauseScoreTimer && isStartTimer)
		{
			// With scoreper 5 and timeScore 2.5 the bar is half full.
			timerBar.fillAmount = timeScore / scoreper;
			timeScore -= Time.deltaTime;
			// When time runs out, the multiplier resets to 1 and the click chain ends.
			if (timeScore <= 0f)
			{
				timerBar.fillAmount = 0f;
				multi.text = string.Empty;
				countClick = 0f;
				isStartTimer = false;
				hdoplatform.domain.AppController.Instance.ScoreMultiplierValue = 1;
			}
		}
		// While the penalty screen is up, clicks are not counted. After maxCountBlack seconds (3
		// by default) the screen hides and the miss window restarts.
		if (black.activeSelf)
		{
			countBlack += Time.deltaTime;
			if (countBlack > maxCountBlack)
			{
				HdoUtils.HdoDebugOut("NORTEVIK GameLogicFindPair : Update - black ends");
				black.SetActive(false);
				countPress = 0;
				timeClick = 0f;
			}
			return;
		}
		if (Input.GetButtonUp("Fire1") && !ignoreClickCounting && GUIHelper.IsPlayArea(Input.mousePosition) && !GUIHelper.IsActiveItem(Input.mousePosition))
		{
			// Without a mouse, the distance already stored in AppController is used.
			if (Input.mousePresent)
			{
				hdoplatform.domain.AppController.Instance.summaryTouchMoving = Vector3.Distance(Input.mousePosition, hdoplatform.domain.AppController.Instance.mouseDownPosition);
			}
			// A release more than 10 pixels from the press point counts as a drag, not a miss.
			if (hdoplatform.domain.AppController.Instance.summaryTouchMoving > 10f)
			{
				HdoUtils.HdoDebugOut("NORTEVIK GameLogicFindPair : summaryTouchMoving = " + hdoplatform.domain.AppController.Instance.summaryTouchMoving);
			}
			else
			{
				countPress++;
				HdoUtils.HdoDebugOut("NORTEVIK GameLogicFindPair : Update - countPress = " + countPress);
			}
		}
		if (countPress > 0)
		{
			// The miss window starts timing from the first counted miss.
			timeClick += Time.deltaTime;
		}
		// With the defaults, 6 misses within 15 seconds of the first one trigger the penalty;
		// otherwise the count starts over.
		if (timeClick > maxTimeClick && countPress < maxCountPress)
		{
			HdoUtils.HdoDebugOut("NORTEVIK GameLogicFindPair : Update - timer ends && not enought clicks");
			countPress = 0;
			timeClick = 0f;
		}
		if (countPress >= maxCountPress)
		{
			// No penalty while the score dialog is open; the presses are dropped.
			EndScreenResiser endScreen = FindObjectOfType<EndScreenResiser>();
			if (endScreen != null && endScreen.gameObject.activeSelf)
			{
				HdoUtils.HdoDebugOut("Skip bonus - score dialog is opened");
				countPress = 0;
				return;
			}
			HdoUtils.HdoDebugOut("NORTEVIK GameLogicFindPair : Update - PlayPenalty");
			// countPress stays at or above the limit until the black screen ends, and the early
			// return above keeps the penalty from firing again meanwhile.
			black.SetActive(true);
			countBlack = 0f;
			countBlackScreen++;
			hdoplatform.domain.AppController.Instance.AudioManager.PlayPenalty();
			// Each penalty takes 2000 points and, when a timer bar exists, also resets the
			// multiplier.
			hdoplatform.domain.AppController.Instance.ScoreValue -= 2000;
			score.text = hdoplatform.domain.AppController.Instance.ScoreValue.ToString();
			if (timerBar != null)
			{
				countClick = 0f;
				multi.text = string.Empty;
				timerBar.fillAmount = 0f;
				hdoplatform.domain.AppController.Instance.ScoreMultiplierValue = 1;
			}
		}
	}

	private void AddRandomItemsToSelectedItems(int maxItems)
	{
		selectedItems.Clear();
		// InitGameLogicFind later replaces this list with the names of the final selection.
		playedItemsNames = hdoplatform.domain.AppController.GetPlayedItemsForLevel(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
		Debug.Log("playedItemsNames.count = " + playedItemsNames.Count);
		List<GameObject> list = new List<GameObject>();
		// list refers to allActiveItems itself, so the shuffle reorders allActiveItems in place.
		list = allActiveItems;
		ItemsHelper.RandomizeList(list);
		int selectedCount = 0;
		for (int i = 0; i < list.Count; i++)
		{
			// The cap is checked only before each sprite group, so a whole group can push past it.
			// For example, maxItems 3 allows 6, but a pair added at count 5 reaches 7.
			if (selectedCount >= maxItems * 2 || selectedItems.Contains(list[i]))
			{
				continue;
			}
			string spriteName = GUIHelper.GetSpriteName(list[i]);
			// Adds every item sharing this sprite, including the current one, so partners are
			// skipped later by the Contains check.
			foreach (GameObject item in list)
			{
				if (GUIHelper.GetSpriteName(item) == spriteName)
				{
					selectedItems.Add(item);
					selectedCount++;
				}
			}
		}
		// Hides items outside the selection; need items stay.
		RemoveInactiveItems(0);
	}

	public void SavePlayedItemsToPrefs()
	{
		hdoplatform.domain.AppController.SetPlayedItemsForLevel(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex, playedItemsNames);
	}

	public Sprite GetSpriteFromSelectedItemsByItemName(string itemName)
	{
		// Placed items have left selectedItems, so only items still waiting are found; the first
		// match wins and null means none.
		foreach (GameObject selectedItem in selectedItems)
		{
			if (null != selectedItem && selectedItem.name.Equals(itemName))
			{
				return selectedItem.GetComponent<Image>().sprite;
			}
		}
		return null;
	}
}
