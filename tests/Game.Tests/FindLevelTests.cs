/*
 * Plays the level at build index 2 through GameTest's typed commands and taps, checking how the
 * play count picks the items, how finds and stray taps move the score, multiplier and blackout,
 * the timer variant's records, and what the end dialog writes and where its buttons lead. Each
 * test calls Start and then waits 16 s to get into the level before it acts. FindAll taps the
 * first active item once a second until GameLogicFind reports nothing left. The helpers re-read
 * GameLogicFind.Instance on every access instead of caching it.
 */
using System.Collections.Generic;
using System.Linq;
using hdoplatform.domain;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The find-objects level (Attic, build index 2) and the end of a level.</summary>
public class FindLevelTests : GameTest
{
    /// <summary>
    /// Stands for any tap that hits no item. It feeds the stray-tap count in the blackout test and
    /// closes the more-stars panel on the end dialog.
    /// </summary>
    const string Stray = "tap 960 700";   // the attic's background, beside every item

    static GameLogicFind Find { get { return GameLogicFind.Instance; } }

    /// <summary>
    /// The word panel's worker, read here for its cell count and its message line.
    /// </summary>
    static TextPanelWorker Words { get { return Find.TextPanel.GetComponent<TextPanelWorker>(); } }

    /// <summary>
    /// Taps the first active item, then waits one second so the find plays out. When no item is
    /// active, because a word is waiting for a cell, the pass only waits. The 30-pass cap ends the
    /// loop if the level never reports itself empty.
    /// </summary>
    void FindAll()
    {
        for (int i = 0; i < 30 && !Find.isNullItems; i++)
        {
            if (Find.activeItems.Count > 0) Tap(Find.activeItems[0]);
            Play("wait 1");
        }
    }

    [Fact]
    public void FindingEveryItemOfThePlayWithAStrayTapEndsInTheEndDialogAndNextOpensTheNextLevel()
    {
        Start();
        // Sixteen seconds covers the start and the level's story. StartAt in GameTest uses the
        // same wait.
        Play("wait 16");
        Assert.Equal(2, Scene);
        // Seven words for six cells (Candle has two copies, the Key is a needed item): one waits.
        Assert.Equal(6, Words.WordsCount);

        Play(Stray);
        FindAll();
        // The finds come one second apart, so the multiplier never lapses; the multiplier test
        // shows it takes a longer wait to drop. The eight finds therefore score 100 x (1 + ... +
        // 8) = 100 x 36.
        Assert.Equal(3600, AppController.Instance.ScoreValue);   // 100 x 1 + 100 x 2 + ... + 100 x 8
        Assert.Equal("Well done!", Words.messageText.text);

        // The Key may be the last find: its flight to the slot ends during the wait.
        Play("wait 6");
        // The Key is the first needed item. By now it has flown under KeySlot and its TransNeedEl
        // is on.
        GameObject key = Find.needItems[0];
        Assert.Equal("KeySlot", key.transform.parent.name);
        Assert.True(key.GetComponent<TransNeedEl>().enabled);
        Assert.NotNull(GameObject.Find("EndDialog"));
        // The end score is the level score plus a time bonus, so it exceeds 3600 by more than
        // 5000.
        Assert.True(EndScreenController.Instance.score > 3600 + 5000);   // with the time bonus
        Assert.Equal(EndScreenController.Instance.score.ToString(), EndScreenController.Instance.scores.text);
        // The stars are recorded per level and in total, the play count FindGame2 becomes 1, and
        // level 3 opens.
        Assert.Equal(3, AppController.GetStarsForLevel(2));
        Assert.Equal(3, PlayerPrefs.GetInt("starsCount"));
        Assert.Equal(1, PlayerPrefs.GetInt("FindGame2"));
        Assert.Equal(3, AppController.Instance.MaxPlayedLevel);
        Assert.Equal("You found 8 items. 3 more are waiting: play again!", EndScreenController.Instance.scoreMessage.GetComponent<Text>().text);

        // Twelve seconds leaves time for the scene load to finish.
        Play("click NextButton", "wait 12");
        Assert.Equal(3, Scene);
    }

    [Theory]
    [InlineData(1, "", "Book Clock Globe Key Lamp Mirror Teapot Violin")]
    [InlineData(2, "", "Book Globe Hat Key Mirror Teapot Umbrella Violin")]
    // Later plays pick at random, played items first, both copies of a name together.
    [InlineData(3, "candle;lamp", "Candle Candle Key Lamp")]
    public void ThePlayCountChoosesTheItems(int plays, string played, string expected)
    {
        Start();
        // These are set after Start but before the wait, so the level reads them when it chooses
        // its items.
        PlayerPrefs.SetInt("FindGame2", plays);
        PlayerPrefs.SetString("PlayedItems2", played);
        Play("wait 16");
        // Union drops only repeated references. The two Candle copies are separate objects, so
        // both stay, and each Remove below takes one of them: "Candle Candle" needs both copies
        // present.
        List<string> items = Find.selectedItems.Union(Find.activeItems).Select(item => item.name).ToList();
        Assert.Equal(8, items.Count);
        foreach (string name in expected.Split(' '))
            Assert.True(items.Remove(name), name);
    }

    [Fact]
    public void SixStrayTapsWithin15SecondsBlackTheScreenOutAndCost2000()
    {
        Start();
        // Both taps land on the bottom bar, which the stray count ignores.
        Play("wait 16", "tap 960 40", "tap 960 40");   // the bottom bar does not count
        Play(Stray, Stray, Stray, Stray, Stray);
        Tap(Find.activeItems[0]);                       // a find does not count, and starts over
        Play(Stray, Stray, Stray, Stray, Stray, "wait 16", Stray);   // five expire after 15 s
        // Only the last stray is still counted. The five before it expired during the 16 s wait.
        Assert.Equal(1, Find.countPress);
        Assert.False(Find.black.activeSelf);

        // That stray plus these five make six within 15 s. The screen goes black, the score drops
        // from the one find's 100 by 2000, and the multiplier resets to 1.
        Play(Stray, Stray, Stray, Stray, Stray);
        Assert.True(Find.black.activeSelf);
        Assert.Equal(100 - 2000, AppController.Instance.ScoreValue);
        Assert.Equal(1, AppController.Instance.ScoreMultiplierValue);
        // The blackout lifts after about 3 s, and the count then restarts at 0.
        Play(Stray, "wait 3.1");                        // taps on the black screen do not count
        Assert.False(Find.black.activeSelf);
        Assert.Equal(0, Find.countPress);
    }

    [Fact]
    public void TheMultiplierRisesPerFindAndDropsBackWhenItsTimeRunsOut()
    {
        Start();
        Play("wait 16");
        Tap(Find.activeItems[0]);
        Play("wait 1");
        Tap(Find.activeItems[0]);
        // After two finds (x1, then x2) the label shows the multiplier for the next find.
        Assert.Equal("x3", Find.multi.text);
        Play("wait 6");
        // After six idle seconds the multiplier falls back to 1 and the score's panel hides, so
        // the third find scores 100 again: 100 + 200 + 100.
        Assert.Equal(1, AppController.Instance.ScoreMultiplierValue);
        Assert.False(Find.score.transform.parent.gameObject.activeSelf);
        Tap(Find.activeItems[0]);
        Assert.Equal(100 + 200 + 100, AppController.Instance.ScoreValue);
    }

    [Fact]
    public void TheTimerVariantCountsDownAndRecordsAFindInTime()
    {
        Start();
        // The timer is in seconds and is set before the level starts.
        PlayerPrefs.SetInt("timer", 135);
        Play("wait 16");
        Assert.False(Find.multi.gameObject.activeSelf);
        // 02:09 is 129 s, which is 135 - 6: the clock ran for the last 6 s of the 16 s wait.
        Assert.Equal("02:09", Find.score.text);   // the clock starts when the level's story ends
        FindAll();
        // Finishing inside the time sets FindInTime2 and clears the timer preference.
        Assert.Equal(1, PlayerPrefs.GetInt("FindInTime2"));
        Assert.Equal(0, PlayerPrefs.GetInt("timer"));
    }

    [Fact]
    public void TheEndDialogTellsOfMissingStarsStepsThroughItsHelpAndReplays()
    {
        Start();
        Play("wait 16");
        FindAll();
        // The score is forced down before the end so the level earns a single star.
        AppController.Instance.ScoreValue = -10000;
        Play("wait 6");
        Assert.Equal(1, AppController.GetStarsForLevel(2));

        // With too few stars, Next keeps scene 2 and opens the more-stars panel.
        Play("click NextButton", "wait 1.1");
        Assert.Equal(2, Scene);
        GetMoreStarsPanel more = Object.FindObjectOfType<GetMoreStarsPanel>();
        Assert.Equal("You need 3 more ★ to open the next level", more.starsCountInfoText.GetComponentInChildren<Text>().text);
        Play(Stray, "wait 1");
        Assert.False(more.gameObject.activeSelf);

        // Help shows three bubbles in turn. Clicking the last one closes the InfoPanel.
        Play("click HelpButton", "wait 1");
        Assert.NotNull(GameObject.Find("InfoBubble0"));
        Play("click InfoBubble0", "wait 1", "click InfoBubble1", "wait 1");
        Assert.NotNull(GameObject.Find("InfoBubble2"));
        Play("click InfoBubble2", "wait 1");
        Assert.Null(GameObject.Find("InfoPanel"));
        Play("click CollectionButton", "wait 1");
        Assert.NotNull(GameObject.Find("Stand"));
        Play("click CloseStandButton", "wait 1");
        Assert.Null(GameObject.Find("Stand"));

        // Replay reloads scene 2 with the score at 0. The second play's selection includes the
        // first of secondElements.
        Play("click ReplayButton", "wait 12");
        Assert.Equal(2, Scene);
        Assert.Equal(0, AppController.Instance.ScoreValue);
        Assert.Contains(Find.secondElements[0], Find.selectedItems);
    }
}
