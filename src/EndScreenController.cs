/*
 * Scores a finished level, awards one to three stars and plays the matching star animation. It
 * also handles the end screen's buttons. Awake registers the static Instance and updates level
 * progress counters in PlayerPrefs and AppController. ScoreAndStarsCalculation reads a time or a
 * score, depending on the level's parameters, writes the score to the text field, stores the stars
 * and starts one of three animation coroutines. The remaining methods are button callbacks for
 * fading panels and a paged scroll view.
 */
using System;
using System.Collections;
using hdoplatform.domain;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndScreenController : MonoBehaviour {
    /// <summary>
    /// Set in Awake and read by the other methods, so it refers to the most recently woken end
    /// screen.
    /// </summary>
    public static EndScreenController Instance;

	/// <summary>
	/// Its Image sprite is swapped to oneStar, twoStar and theerStar as the animations advance.
	/// </summary>
	public GameObject placeStar;
	public Sprite oneStar;
	public Sprite twoStar;
	public Sprite theerStar;
	public Sprite endscreenImageSprite;
	public GameObject endscreenImage;

    public Text scores;

    public GameObject infoPanel;
    public GameObject scoreMessage;
    public GameObject scoreMessageBack;
    public GameObject leaderboard;
    public int score = 0;

	/// <summary>
	/// Captured in Awake and used by the per-level PlayerPrefs keys and the star records.
	/// </summary>
	int sceneBuildIndex;
	void Awake()
    {
        Instance = this;
		sceneBuildIndex = SceneManager.GetActiveScene().buildIndex;
		// MaxPlayedLevel only grows: it becomes LastPlayedLevel + 1 when that is higher.
		if (AppController.Instance.LastPlayedLevel + 1 > AppController.Instance.MaxPlayedLevel)
		{
			AppController.Instance.MaxPlayedLevel = AppController.Instance.LastPlayedLevel + 1;
		}
		// The first finish of a level adds one to PassedLevelsCount and creates its FindGame key;
		// each later finish only counts that key up.
		if (!PlayerPrefs.HasKey("FindGame" + sceneBuildIndex))
		{
			PlayerPrefs.SetInt("PassedLevelsCount", PlayerPrefs.GetInt("PassedLevelsCount") + 1);
			PlayerPrefs.SetInt("FindGame" + sceneBuildIndex, 1);
		}
		else
		{
			PlayerPrefs.SetInt("FindGame" + sceneBuildIndex, PlayerPrefs.GetInt("FindGame" + sceneBuildIndex) + 1);
		}

        
	}

	/// <summary>
	/// A negative ItemScore selects time mode, where value is the time taken. Otherwise value is
	/// the item score, and a time bonus is added to it.
	/// </summary>
	public void ScoreAndStarsCalculation(float value)
	{
		string currentLevelName = SceneManager.GetActiveScene().name;
		HdoUtils.HdoDebugOut ("Score for level " +  currentLevelName);
		if (AppController.getLevelParameters(currentLevelName).BaseScore == -1)
		{
			HdoUtils.HdoDebugOut ("we have no LevelParameters for LevelName = " +  currentLevelName);
			Instance.score = 10000;
		}
		float _baseScore = AppController.getLevelParameters(currentLevelName).BaseScore;
		float _baseTime = AppController.getLevelParameters(currentLevelName).BaseTime;
		float _itemScore = AppController.getLevelParameters(currentLevelName).ItemScore;
        float _fScore = 0;
		float _levelTime = 0.0f;
        if(_itemScore < 0)
        {
            // Times under 5 seconds count as 5, which caps the speed multiplier at BaseTime / 5.
            // For BaseScore 1000, BaseTime 60 and value 20, the score is 1000 * 60 / 20 = 3000; 20
            // is not below 19.8 but is below 30, so it earns two stars. Any time at or above
            // BaseTime keeps BaseScore and earns one star.
            float _minTime = 5.0f;
            float _time = Mathf.Max(_minTime, value);
             _fScore = (int)_baseScore;
            if (_time < _baseTime)
            {
                _fScore = (int)(_fScore * (_baseTime / _time));
            }
            Instance.score = (int)_fScore;
            Instance.scores.text = ((int)_fScore).ToString();
            endscreenImage.SetActive(true);
            if (_time < _baseTime * 0.33)
            {
                PlayerPrefs.SetInt("starsCount", PlayerPrefs.GetInt("starsCount") + 3);
                AppController.SetStarsForLevel(sceneBuildIndex, 3);
                StartCoroutine(ThreeStarsAnimation());
            }
            else if (_time < _baseTime * 0.5)
            {
                PlayerPrefs.SetInt("starsCount", PlayerPrefs.GetInt("starsCount") + 2);
                AppController.SetStarsForLevel(sceneBuildIndex, 2);
                StartCoroutine(TwoStarsAnimation());
            }
            else
            {
                PlayerPrefs.SetInt("starsCount", PlayerPrefs.GetInt("starsCount") + 1);
                AppController.SetStarsForLevel(sceneBuildIndex, 1);
                StartCoroutine(OneStarsAnimation());
            }
            CheckAchiv();
        }
        else
        {
            // The replay prompt is shown only for the three game types that keep a list of played
            // items.
            if (null != GameLogicFind.Instance || GameLogicFindPair.Instance != null || GameLogicDifference.Instance != null)
            {
                Text text = scoreMessage.GetComponent<Text>();
                text.text = LanguageController.Instance.GetString("replay_prompt_msg");

                if (null != GameLogicFind.Instance)
                {
                    // Played items are saved before the counts are read back below.
                    GameLogicFind.Instance.SavePlayedItemsToPrefs();
                }
                else if (null != GameLogicFindPair.Instance)
                {
                    GameLogicFindPair.Instance.SavePlayedItemsToPrefs();
                }
                else if (null != GameLogicDifference.Instance)
                {
                    GameLogicDifference.Instance.SavePlayedItemsToPrefs();
                }

                int maxPlayedItemsCount = AppController.GetMaxPlayedItemsCountForLevel(sceneBuildIndex);
                int playedItemsCount = AppController.GetPlayedItemsCountForLevel(sceneBuildIndex);

                // The prompt holds two %d markers. Each Replace with a count of 1 fills only the
                // first remaining marker, so the played count goes in first and the items left
                // second: with 10 items and 4 played, the message reads 4 then 6. With no known
                // maximum, or with all items played, the prompt and its backing are hidden and the
                // end image is shown instead.
                if (maxPlayedItemsCount != -1 && playedItemsCount != maxPlayedItemsCount)
                {
                    scoreMessage.SetActive(true);

                    string resultMessage = text.text;

                    System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(System.Text.RegularExpressions.Regex.Escape("%d"));
                    string filledMessage;
                    filledMessage = regex.Replace(resultMessage, playedItemsCount.ToString(), 1);
                    int itemsLeft = maxPlayedItemsCount - playedItemsCount;
                    filledMessage = regex.Replace(filledMessage, itemsLeft.ToString(), 1);
                    text.text = filledMessage;
                }
                else
                {
                    scoreMessage.SetActive(false);
                    scoreMessageBack.SetActive(false);

                    endscreenImage.SetActive(true);
                }
            }


            float _timeBonus = 0.0f;
			if (GameLogicFind.Instance != null)
			{
				_levelTime = GameLogicFind.Instance.timeSpend;
			}
            // If both game logics exist, the difference timer's time wins because it is read
            // second.
            if (GameLogicDifference.Instance != null)
            {
                _levelTime = DifferenceTimer.Instance.timeSpend;
            }
			// The bonus falls from 10000 as time grows and halves when the level takes BaseTime.
			// For BaseTime 60, 60 seconds taken and value 2000, the bonus is 5000 and the score
			// 7000.
			_timeBonus = 10000 * _baseTime / (_baseTime + _levelTime);
			_fScore = value;
			_fScore += _timeBonus;
			_fScore = (int)_fScore;
			Instance.score = (int) _fScore;
			Instance.scores.text = _fScore.ToString();
            float luckyCoeff = 1.3f; 
			// The star thresholds work out to BaseScore times 3.575 and 1.82. With BaseScore 2000
			// they are 7150 and 3640, so the 7000 above earns two stars.
			if (_fScore > _baseScore *2.75*luckyCoeff)
			{
				PlayerPrefs.SetInt("starsCount", PlayerPrefs.GetInt("starsCount") + 3);
				AppController.SetStarsForLevel(sceneBuildIndex, 3);
				StartCoroutine(ThreeStarsAnimation());
			}
			else if (_fScore > _baseScore*1.4*luckyCoeff)
			{
				PlayerPrefs.SetInt("starsCount", PlayerPrefs.GetInt("starsCount") + 2);
				AppController.SetStarsForLevel(sceneBuildIndex, 2);
				StartCoroutine(TwoStarsAnimation());
			}
			else
			{
				PlayerPrefs.SetInt("starsCount", PlayerPrefs.GetInt("starsCount") + 1);
				AppController.SetStarsForLevel(sceneBuildIndex, 1);
				StartCoroutine(OneStarsAnimation());
			}

			// The level-end analytics event carries the scene name, build index, score and time
			// taken.
			Parameter[] GAParameters = new Parameter[4] {
				new Parameter(FirebaseAnalytics.ParameterLevelName, SceneManager.GetActiveScene().name), 
				new Parameter(FirebaseAnalytics.ParameterLevel, SceneManager.GetActiveScene().buildIndex), 
				new Parameter(FirebaseAnalytics.ParameterScore, _fScore), 
				new Parameter("TimeSpend", _levelTime)
			};
			FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelEnd, GAParameters);
        }
		CheckAchiv();
    }

    /// <summary>
    /// Each of the three steps dims the star to 30% alpha for a quarter second, restores it, swaps
    /// in the next star sprite and calls AddNewStars on a child StarsCounterManager if there is
    /// one. The whole run takes three seconds.
    /// </summary>
    IEnumerator ThreeStarsAnimation()
    {
		yield return new WaitForSeconds(0.75f);
		placeStar.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.3f);
		yield return new WaitForSeconds(0.25f);
		placeStar.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        Instance.placeStar.GetComponent<Image>().sprite = Instance.oneStar;
        if (GetComponentInChildren<StarsCounterManager>() != null)
        {
			GetComponentInChildren<StarsCounterManager>().AddNewStars();
		}
        yield return new WaitForSeconds(0.75f);
		placeStar.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.3f);
		yield return new WaitForSeconds(0.25f);
		placeStar.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        Instance.placeStar.GetComponent<Image>().sprite = Instance.twoStar;
        if (GetComponentInChildren<StarsCounterManager>() != null)
        {
			GetComponentInChildren<StarsCounterManager>().AddNewStars();
		}
        yield return new WaitForSeconds(0.75f);
		placeStar.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.3f);
		yield return new WaitForSeconds(0.25f);
		placeStar.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        Instance.placeStar.GetComponent<Image>().sprite = Instance.theerStar;
        if (GetComponentInChildren<StarsCounterManager>() != null)
        {
			GetComponentInChildren<StarsCounterManager>().AddNewStars();
		}
    }

    /// <summary>
    /// Two steps half a second apart, with no dimming.
    /// </summary>
    IEnumerator TwoStarsAnimation()
    {
		yield return new WaitForSeconds(0.5f);
		Instance.placeStar.GetComponent<Image>().sprite = Instance.oneStar;
        if (GetComponentInChildren<StarsCounterManager>() != null)
        {
			GetComponentInChildren<StarsCounterManager>().AddNewStars();
		}
        yield return new WaitForSeconds(0.5f);
        Instance.placeStar.GetComponent<Image>().sprite = Instance.twoStar;
        if (GetComponentInChildren<StarsCounterManager>() != null)
        {
			GetComponentInChildren<StarsCounterManager>().AddNewStars();
		}
    }

    IEnumerator OneStarsAnimation()
    {
		yield return new WaitForSeconds(0.5f);
		Instance.placeStar.GetComponent<Image>().sprite = Instance.oneStar;
        if (GetComponentInChildren<StarsCounterManager>() != null)
        {
			GetComponentInChildren<StarsCounterManager>().AddNewStars();
		}
    }

    /// <summary>
    /// resetPanel and openPanel are set only when the stand has a fade script; without one the
    /// stand just appears.
    /// </summary>
    public void OpenStand(GameObject stand)
    {
        AppController.Instance.AudioManager.PlayMenuButton();
        HdoUtils.HdoDebugOut("TIMETRAP GameButtonsPanel : OpenStand");
        stand.SetActive(true);
        if (stand.GetComponent<PanelFadeAnimationScript>() != null)
        {
            stand.GetComponent<PanelFadeAnimationScript>().resetPanel = true;
            stand.GetComponent<PanelFadeAnimationScript>().openPanel = true;
        }
    }

    /// <summary>
    /// The fade hides the stand, and CloseDialog deactivates it half a second later whether or not
    /// it has a fade script.
    /// </summary>
    public void CloseStand(GameObject stand)
    {
        AppController.Instance.AudioManager.PlayMenuButton();
        HdoUtils.HdoDebugOut("TIMETRAP GameButtonsPanel : CloseStand");
        if (stand.GetComponent<PanelFadeAnimationScript>() != null)
        {
            stand.GetComponent<PanelFadeAnimationScript>().hidePanel = true;
        }
        StartCoroutine(CloseDialog(stand));
    }

    IEnumerator CloseDialog(GameObject dialog)
    {
        yield return new WaitForSeconds(0.5f);
        dialog.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// Pages are 510 units wide, and the content moves left as x goes negative. Ceil snaps a
    /// part-scrolled position to its page before stepping one page on: x = -700 gives ceil(-1.37) =
    /// -1, so the new x is -1020.
    /// </summary>
    public void NextCollection(GameObject scrollContent)
    {
        AppController.Instance.AudioManager.PlayMenuButton();
        HdoUtils.HdoDebugOut("Mathf.Floor(scrollContent.GetComponent<RectTransform>().position.x / 510 = " + Mathf.Floor(scrollContent.GetComponent<RectTransform>().anchoredPosition.x / 510));
		scrollContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(-(Mathf.Abs(Mathf.Ceil(scrollContent.GetComponent<RectTransform>().anchoredPosition.x / 510)) + 1) * 510, scrollContent.GetComponent<RectTransform>().anchoredPosition.y);
    }

    /// <summary>
    /// Floor snaps toward the next page before stepping back: x = -700 gives floor(-1.37) = -2, so
    /// the new x is -510, and x = -1020 also gives -510.
    /// </summary>
    public void PreviousCollection(GameObject scrollContent)
    {
        AppController.Instance.AudioManager.PlayMenuButton();
        HdoUtils.HdoDebugOut("Mathf.Floor(scrollContent.GetComponent<RectTransform>().position.x / 510 = " + Mathf.Floor(scrollContent.GetComponent<RectTransform>().anchoredPosition.x / 510));
		scrollContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(-(Mathf.Abs(Mathf.Floor(scrollContent.GetComponent<RectTransform>().anchoredPosition.x / 510)) - 1) * 510, scrollContent.GetComponent<RectTransform>().anchoredPosition.y);
    }

    public void HelpButton()
    {
        AppController.Instance.AudioManager.PlayMenuButton();
        HdoUtils.HdoDebugOut("TIMETRAP GameButtonsPanel : HelpButton");
        infoPanel.SetActive(true);
        infoPanel.GetComponent<InfoPanelManager>().StartTeaching();
    }

    public void CheckAchiv()
    {
    }
}
