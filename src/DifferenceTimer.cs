using hdoplatform.domain;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Score, multiplier timer and random-tap penalty of a spot-the-difference level, as GameLogicFind
/// has them for the find levels. PickDifferenceItem adds the points and restarts the timer.
/// </summary>
public class DifferenceTimer : MonoBehaviour
{
    public static DifferenceTimer Instance = null;

    public Text score;
    public Text multi;
    public Image timerBar;
    public GameObject black;            // the black screen shown as the random-tap penalty

    public bool startTimer;             // the multiplier timer runs
    public float timeScore = 5.0f;      // multiplier time left
    public float timeScoreFull;         // the whole multiplier time of the last find
    public float countClick = 0.8f;
    public float timeSpend;             // seconds played, for the time bonus of the end screen

    public float timeClick;
    public float countBlack;
    public float maxTimeClick = 15f;
    public float maxCountBlack = 3f;
    public int maxCountPress = 6;
    public int countPress;              // random taps, set back to 0 by each find
    private bool pressOnItem;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        bool isEndGame = GameLogicDifference.Instance == null || GameLogicDifference.Instance.isEndGame;
        if (!isEndGame)
        {
            this.timeSpend += Time.deltaTime;
        }

        if (this.startTimer)
        {
            if (this.timerBar != null)
            {
                this.timerBar.fillAmount = this.timeScore / this.timeScoreFull;
            }
            this.timeScore -= Time.deltaTime;
            // When the timer runs out the multiplier goes back to 1.
            if (this.timeScore <= 0f)
            {
                if (this.timerBar != null)
                {
                    this.timerBar.fillAmount = 0;
                }
                multi.text = string.Empty;
                this.countClick = 0.8f;
                this.startTimer = false;
                AppController.Instance.ScoreMultiplierValue = 1;
            }
        }

        if (this.black == null || isEndGame)
        {
            return;
        }

        // Random taps are counted as in GameLogicFind: maxCountPress taps on neither picture's
        // differences within maxTimeClick seconds black out the screen and cost 2000 points.
        if (this.black.activeSelf)
        {
            this.countBlack += Time.deltaTime;
            if (this.countBlack > this.maxCountBlack)
            {
                this.black.SetActive(false);
                this.countPress = 0;
                this.timeClick = 0f;
            }
            return;
        }

        // A find takes its difference off the lists on release, so the press tells if it was one.
        if (Input.GetButtonDown("Fire1"))
        {
            this.pressOnItem = GUIHelper.IsActiveItem(Input.mousePosition);
        }
        if (Input.GetButtonUp("Fire1") && !this.pressOnItem && GUIHelper.IsPlayArea(Input.mousePosition) && !GUIHelper.IsActiveItem(Input.mousePosition))
        {
            if (Input.mousePresent)
            {
                AppController.Instance.summaryTouchMoving = Vector3.Distance(Input.mousePosition, AppController.Instance.mouseDownPosition);
            }
            // A touch that moved more than 10 pixels scrolled the pictures; it is not a tap.
            if (AppController.Instance.summaryTouchMoving <= 10f)
            {
                this.countPress++;
                HdoUtils.HdoDebugOut("DifferenceTimer : Update - countPress = " + this.countPress);
            }
        }

        if (this.countPress > 0)
        {
            this.timeClick += Time.deltaTime;
        }

        if (this.timeClick > this.maxTimeClick && this.countPress < this.maxCountPress)
        {
            this.countPress = 0;
            this.timeClick = 0f;
        }

        if (this.countPress >= this.maxCountPress)
        {
            HdoUtils.HdoDebugOut("DifferenceTimer : Update - PlayPenalty");
            this.black.SetActive(true);
            this.countBlack = 0f;
            AppController.Instance.AudioManager.PlayPenalty();
            AppController.Instance.ScoreValue -= 2000;
            score.text = AppController.Instance.ScoreValue.ToString();
            this.countClick = 0.8f;
            multi.text = string.Empty;
            if (this.timerBar != null)
            {
                this.timerBar.fillAmount = 0;
            }
            AppController.Instance.ScoreMultiplierValue = 1;
        }
    }
}
