/*
 * Plays each mode level by tapping its items directly and checks how it scores, hints and ends.
 * Each test starts at its level with StartAt, reads the level's singleton logic object for item
 * lists and texts, and drives taps, waits and the hint button GameButtonsPanel.Hits. Each test
 * ends by waiting for the end dialog and comparing EndScreenController's score with the formula
 * that level uses.
 */
using System.Linq;
using hdoplatform.domain;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The find-pairs (Garage, 3), puzzle (Mosaic, 4) and spot-the-difference (Kitchen, 5) levels.</summary>
public class ModeLevelTests : GameTest
{
    static string Words(GameObject panel)
    {
        // Sorting the texts keeps the comparison independent of the order of the child objects.
        return string.Join(",", panel.GetComponentsInChildren<Text>().Select(t => t.text).OrderBy(t => t));
    }

    [Fact]
    public void PairsScoreTogetherAMismatchMovesTheHighlightTheHintLassosThePartner()
    {
        StartAt(3);
        GameLogicFindPair pair = GameLogicFindPair.Instance;
        // The bracketed counts are items left, two to a pair.
        Assert.Equal("Hammer (2),Tyre (4),Wrench (2)", Words(pair.TextPanel));
        GameObject tyre = pair.activeItems.First(item => item.name == "Tyre");
        GameObject wrench = pair.activeItems.First(item => item.name == "Wrench");
        // The partner is the last Wrench in activeItems; the first is the one tapped.
        GameObject partner = pair.activeItems.Last(item => item.name == "Wrench");
        Tap(tyre);
        Tap(wrench);
        Assert.False(tyre.GetComponent<Outline>().enabled);
        Assert.True(wrench.GetComponent<Outline>().enabled);
        // Tyre then Wrench is a mismatch: no points, and the outline moves from the tyre to the
        // wrench.
        Assert.Equal(0, AppController.Instance.ScoreValue);

        GameButtonsPanel.Instance.Hits(null);
        // With a wrench selected, the hint lasso lands on its partner.
        Assert.Equal(partner.transform.position.x, GameObject.Find("HintLasso").transform.position.x, 1);
        Tap(partner);
        Play("wait 2");
        Assert.Equal("Hammer (2),Tyre (4)", Words(pair.TextPanel));
        // A pair scores 100 and leaves activeItems.
        Assert.Equal(100, AppController.Instance.ScoreValue);
        Assert.DoesNotContain(wrench, pair.activeItems);
        Tap(tyre);
        // The last Tyre is another tyre, so this pair brings Tyre (4) down to Tyre (2).
        Tap(pair.activeItems.Last(item => item.name == "Tyre"));
        Play("wait 2");
        Assert.Equal("Hammer (2),Tyre (2)", Words(pair.TextPanel));

        // At most four rounds; the two pairs left need two, and Count reaching 0 stops the loop.
        for (int i = 0; i < 4 && pair.activeItems.Count > 0; i++)
        {
            GameObject first = pair.activeItems[0];
            Tap(first);
            Tap(pair.activeItems.Last(item => item.name == first.name));
            Play("wait 2");
        }
        Assert.Equal("Well done!", Words(pair.TextPanel));
        Play("wait 3");
        Assert.NotNull(GameObject.Find("EndDialog"));
        // After "Well done!" and 3 s, the end dialog adds a 10000 bonus to the level score.
        Assert.Equal(AppController.Instance.ScoreValue + 10000, EndScreenController.Instance.score);
    }

    [Fact]
    public void TapsAndTheHintTurnPiecesUprightThenTheLevelEndsWithATimeScore()
    {
        StartAt(4);
        GameLogicPuzzle puzzle = GameLogicPuzzle.Instance;
        Assert.Equal("Solve the puzzle", puzzle.findText.text);
        // Every piece starts turned away from 0.
        Assert.All(puzzle.allActiveItems, piece => Assert.NotEqual(0, Mathf.Round(piece.transform.eulerAngles.z)));
        GameObject five = puzzle.allActiveItems[4];
        float start = five.transform.eulerAngles.z;
        Tap(five);
        Play("wait 0.5");
        // One tap turns a piece 90 degrees and wraps past 360, e.g. 270 becomes 0.
        Assert.Equal((start + 90) % 360, five.transform.eulerAngles.z, 1);
        Assert.True(AppController.Instance.AudioManager.RotateSource.isPlaying);

        // With a turn step as large as the piece's angle, the turn from 270 to 0 ends at once; the
        // piece still turns on the next tap.
        float step = AppController.Instance.GUIParams.Timings.PuzzleRotationAngleSpeed;
        AppController.Instance.GUIParams.Timings.PuzzleRotationAngleSpeed = 90;
        for (int i = 0; i < 4; i++)
        {
            start = Mathf.Round(five.transform.eulerAngles.z);
            Tap(five);
            Play("wait 0.1");
            Assert.Equal((start + 90) % 360, Mathf.Round(five.transform.eulerAngles.z));
        }
        // Puts the step back so the rest of the test turns at the normal speed.
        AppController.Instance.GUIParams.Timings.PuzzleRotationAngleSpeed = step;

        int turned = puzzle.allActiveItems.Count(piece => piece.transform.eulerAngles.z != 0);
        GameButtonsPanel.Instance.Hits(null);
        Play("wait 1");
        // One hint turns exactly one piece upright.
        Assert.Equal(turned - 1, puzzle.allActiveItems.Count(piece => piece.transform.eulerAngles.z != 0));
        GameButtonsPanel.Instance.StopsHintBlockTimer();

        // At most 30 taps; each finds a piece not at 0, turns it, and waits 0.4 s for the turn.
        for (int i = 0; i < 30; i++)
        {
            GameObject piece = puzzle.allActiveItems.FirstOrDefault(p => p.transform.eulerAngles.z != 0);
            if (piece == null) break;
            Tap(piece);
            Play("wait 0.4");
        }
        Assert.Equal("Well done!", puzzle.findText.text);
        // With every piece upright the hint gives nothing and does not block the button.
        GameButtonsPanel.Instance.Hits(null);
        Assert.Equal(1, GameButtonsPanel.Instance.countHint);
        GameButtonsPanel.Instance.Hits(null);
        Assert.False(GameButtonsPanel.Instance.DialogGO.activeSelf);

        // The clock shows whole seconds, rounded down; the score is 5000 x 120 s / the time, at
        // least 5 s.
        string[] clock = GameObject.Find("ScoreHolder/Score").GetComponent<Text>().text.Split(':');
        // Turns the clock's mm:ss into seconds, e.g. 1:05 gives 65.
        float seconds = int.Parse(clock[0]) * 60 + int.Parse(clock[1]);
        Play("wait 3");
        Assert.NotNull(GameObject.Find("EndDialog"));
        // The clock rounds down, so the real time lies in [seconds, seconds + 1) and the bounds
        // come from both ends, with 600000 = 5000 x 120. For 65 shown, the score lies between
        // 600000 / 66 = 9090 and 600000 / 65 = 9230.
        Assert.InRange(EndScreenController.Instance.score, (int)(600000 / Mathf.Max(5, seconds + 1)), (int)(600000 / Mathf.Max(5, seconds)));
        Assert.Equal(3, AppController.GetStarsForLevel(4));
    }

    [Fact]
    public void DifferencesAreCircledOnBothPicturesTheHintScrollsBothAndTheLastEndsTheLevel()
    {
        StartAt(5);
        GameLogicDifference logic = GameLogicDifference.Instance;
        // ScrollToFinger holds the two scroll views, levelLeft and levelRight.
        ScrollToFinger views = Object.FindObjectOfType<ScrollToFinger>();
        Tap(logic.selectedElementsLeft.First(item => item.name == "Clock"));
        // One tap on a left item circles it on both pictures.
        Assert.Equal(2, Object.FindObjectsOfType<Image>().Count(image => image.name == "Circle(Clone)"));
        Tap(logic.selectedElementsRight.First(item => item.name == "Kettle"));
        Assert.Equal(1000 + 2000, AppController.Instance.ScoreValue);
        Assert.Equal("x3", DifferenceTimer.Instance.multi.text);
        // Two finds in a row score 1000 then 2000, the multiplier reads x3 for the next, and
        // countDiff reads 3.
        Assert.Equal(3, logic.countDiff);
        Assert.Equal(0, DifferenceTimer.Instance.countPress);   // a find is no random tap

        GameButtonsPanel.Instance.Hits(null);
        Play("wait 1.2");
        GameObject cup = logic.selectedElementsLeft[0];
        Assert.Equal(cup.name, GameObject.Find("HintLasso").transform.parent.name);
        Assert.InRange(views.levelLeft.normalizedPosition.x, 0.3f, 0.35f);
        // The hint puts the lasso on the cup and scrolls the left view to about a third across,
        // with the right view at the same place.
        Assert.Equal(views.levelLeft.normalizedPosition.x, views.levelRight.normalizedPosition.x, 4);
        Tap(logic.selectedElementsRight.First(item => item.name == "Cup"));
        Play("drag ViewRight 400 600", "wait 1");
        // Dragging the right view scrolls the left one to its end as well, so the two stay
        // together.
        Assert.Equal(1, views.levelLeft.normalizedPosition.x, 2);
        Tap(logic.selectedElementsLeft.First(item => item.name == "Towel"));
        Play("drag ViewLeft 1300 600", "wait 1");
        Tap(logic.selectedElementsRight[0]);
        Assert.Equal("Well done!", logic.TextPanel.GetComponent<TextPanelWorker>().messageText.text);
        float time = DifferenceTimer.Instance.timeSpend;
        Play("wait 3.1");
        // After the last find the timer stops: timeSpend is unchanged 3.1 s later.
        Assert.Equal(time, DifferenceTimer.Instance.timeSpend);
        Assert.NotNull(GameObject.Find("EndDialog"));
        // The end score is the level score plus 10000 x 120 / (120 + time), e.g. after 60 s the
        // bonus is 10000 x 120 / 180, about 6666.
        Assert.Equal((int)(AppController.Instance.ScoreValue + 10000 * 120 / (120 + time)), EndScreenController.Instance.score);
    }
}
