/*
 * Waits until the active find or find-pair game reports its items gone, then after 3 seconds shows
 * the end dialog, updates achievement counters, passes the score to the end screen and runs the
 * rating check. The stop flag is never cleared, so the delayed call fires at most once per object.
 * readyToShowEndscreen gates only the find mode and not the find-pair mode.
 */
using hdoplatform.domain;
using UnityEngine;

public class EndGame : MonoBehaviour {

    public GameObject dialog;

    private bool stop;
    public bool readyToShowEndscreen = true; // set to false in tutorial

    void Update()
    {
        if(GameLogicFind.Instance != null)
        {
            if (GameLogicFind.Instance.isNullItems && !stop && readyToShowEndscreen)
            {
                stop = true;
                // Invoke looks up the method by name, so renaming DialogTrue breaks this delayed
                // call without any compile error.
                Invoke("DialogTrue", 3f);
            }
        }
        else if(GameLogicFindPair.Instance != null)
        {
            if (GameLogicFindPair.Instance.isNullItems && !stop)
            {
                stop = true;
                Invoke("DialogTrue", 3f);
            }
        }
    }

    public void DialogTrue()
    {
        AppController.IgnoreClicking(true);
        HdoUtils.HdoDebugOut("TIMETRAP - EndGame - DialogTrue");

        // Only one mode's blackscreen count is checked: when GameLogicFind exists,
        // GameLogicFindPair is ignored.
        if (null != GameLogicFind.Instance)
        {
            if (GameLogicFind.Instance.countBlackScreen == 0)
            {
                AppController.Instance.AchivLevelsWithoutBlackScreen++;
            }
        }
        else if(null != GameLogicFindPair.Instance)
        {
            if (GameLogicFindPair.Instance.countBlackScreen == 0)
            {
                AppController.Instance.AchivLevelsWithoutBlackScreen++;
            }
        }

        if (null != GameButtonsPanel.Instance)
        {
            if (GameButtonsPanel.Instance.countHint == 0)
            {
                AppController.Instance.AchivLevelsWithoutHint++;
            }
        }

        dialog.SetActive(true);

        // calculate score for achievements
        if (null != EndScreenController.Instance)
        {
            EndScreenController.Instance.ScoreAndStarsCalculation( AppController.Instance.ScoreValue);
        }
            
        // This counter is incremented before CheckRateDialog runs, so the check sees the level
        // that just ended.
        AppController.Instance.PlayedLevelsRateCount++;
        AppController.Instance.CheckRateDialog();
    }
}
