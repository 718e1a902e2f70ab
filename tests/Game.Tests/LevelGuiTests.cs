/*
 * Plays the level at build index 2 to test its on-screen controls: the hint and its blocking
 * timeout under various features, the magnifier's preview hint, the side menu and its lock, the
 * time jump, the first level's tutorials, and the layout on a 4:3 screen. Active treats a null
 * from GameObject.Find as "not shown". Title reads a dialog's title text. WaitFor advances the
 * game in 0.1 s steps until a condition holds. Settings and preferences are set between Start and
 * the 16 s wait, so the level sees them when it opens.
 */
using System;
using System.Globalization;
using System.Linq;
using hdoplatform.domain;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The level's hint, magnifier, side menu, tutorials and screen fitting (in Attic).</summary>
public class LevelGuiTests : GameTest
{
    static GameButtonsPanel Buttons { get { return GameButtonsPanel.Instance; } }

    static bool Active(string name) { return GameObject.Find(name) != null; }

    static string Title(GameObject dialog) { return dialog.GetComponent<SuggestDialogManager>().TitleText.text; }

    static Vector2 Size(string name) { return GameObject.Find(name).GetComponent<RectTransform>().sizeDelta; }

    /// <summary>
    /// Runs up to 100 steps, or 10 s of game time. The final assert fails the test if the condition
    /// never came true.
    /// </summary>
    void WaitFor(Func<bool> condition)
    {
        for (int i = 0; i < 100 && !condition(); i++) Play("wait 0.1");
        Assert.True(condition());
    }

    [Fact]
    public void TheHintLassoesAnItemBlocksTheButtonAndOffersTheFastHintMeanwhile()
    {
        Start();
        Play("wait 16", "click Hint", "wait 0.1");
        GameObject lasso = GameObject.Find("HintLasso");
        // Single requires that exactly one active item owns the lasso, and throws otherwise.
        GameObject item = GameLogicFind.Instance.activeItems.Single(i => i.GetComponent<PickItem>().lassoGO == lasso);
        Assert.Equal(item.transform.position.x, lasso.transform.position.x, 1);
        // Thirty is the block after a normal hint. The theory below and the tutorial show shorter
        // ones.
        Assert.Equal(30, Buttons.timeout);
        Assert.All(Buttons.hintImages, image => Assert.True(image.activeSelf));

        // A click while blocked opens the instant-hint offer.
        Play("click Hint", "wait 1");
        Assert.Equal("Instant Hint", Title(Buttons.DialogGO));
        Play("click CloseOfferButton", "wait 3");
        Assert.Null(GameObject.Find("HintLasso"));
        Play("wait 9");   // one of the five goes out every 6 s
        // Since the first hint, 0.1 + 1 + 3 + 9 = 13.1 s have passed. At one light every 6 s, two
        // of the five are out.
        Assert.Equal(3, Buttons.hintImages.Count(image => image.activeSelf));
        // Another 17.5 s brings the total to 30.6 s, past the 30 s block, so this click gives a
        // second hint and opens no offer.
        Play("wait 17.5", "click Hint", "wait 0.1");
        Assert.Equal(2, Buttons.countHint);
        Assert.False(Buttons.DialogGO.activeSelf);
    }

    [Theory]
    [InlineData("FeatureFastHint", 4)]
    [InlineData("debug", 5)]
    [InlineData("HintBonusDay", 15)]
    public void TheHintBlockIsShorterWithTheFastHintInADebugBuildAndOnTheBonusDay(string feature, int timeout)
    {
        Start();
        // Setting clears the variable when the test is disposed.
        if (feature == "debug") Setting("UNITY_DEBUG_BUILD", "1");
        if (feature == "FeatureFastHint") AppController.Instance.hdoPlayer.FeatureFastHint = true;
        if (feature == "HintBonusDay") AppController.Instance.IsDayEndedForHintBonus = false;
        Play("wait 16", "click Hint", "wait 0.1");
        Assert.Equal(timeout, Buttons.timeout);
        // A tap while blocked offers nothing to a fast hint owner, the fast hint in a debug
        // build, and on the bonus day the instant hint bonus, once per install.
        Play("click Hint", "wait 0.5");
        // Only the debug build opens the offer dialog on a blocked tap.
        Assert.Equal(feature == "debug", Buttons.DialogGO.activeSelf);
        Assert.Equal(feature == "HintBonusDay", Active("InstantHintBonusDialog"));
        if (feature != "HintBonusDay") return;
        Play("click CloseBonusButton", "wait 0.1", "click Hint", "wait 0.1");
        Assert.False(Active("InstantHintBonusDialog"));
    }

    [Fact]
    public void TheMagnifierShowsAWordsItemForAPreviewHintAndOffersMoreWhenNoneAreLeft()
    {
        Start();
        PlayerPrefs.SetInt(HdoPlayer.FeatureId_PreviewHint, 1);
        Play("wait 16", "click ScopeButton");
        // The chosen word has a single copy and is not the Key.
        TaskObjectScript word = GameLogicFind.Instance.TextPanel.GetComponentsInChildren<TaskObjectScript>().First(w => w.name != "Key" && w.Count == 1);
        Assert.All(GameLogicFind.Instance.TextPanel.GetComponentsInChildren<Button>(), b => Assert.True(b.interactable));

        Play("click TextPanel/" + word.name);
        Assert.True(Buttons.photoHintBG.activeSelf);
        Assert.Equal(word.name.ToLower(), GameObject.Find("PhotoHintImage").GetComponent<Image>().sprite.name);
        // The one preview is used up: the magnifier shows "-", the count is 0, and that word's
        // button is disabled.
        Assert.Equal("-", GameLogicFind.Instance.scope.text);
        Assert.Equal(0, AppController.Instance.hdoPlayer.FeaturePreviewHint);
        Assert.False(word.GetComponent<Button>().interactable);

        // With no preview left, the magnifier button opens the offer instead.
        Play("click PhotoHintClose", "click ScopeButton", "wait 1");
        Assert.False(Buttons.photoHintBG.activeSelf);
        Assert.Equal("Preview Hint", Title(Buttons.DialogGO));
    }

    [Fact]
    public void TheSideMenuOpensAndClosesWithItsLockAndLeadsToTheShopTheSkipOfferAndTheMap()
    {
        Start();
        // The second click comes while the menu is opening, so only one trigger is recorded.
        Play("wait 16", "click MenuButton", "click MenuButton");
        Animator menu = Buttons.scrollMenu.GetComponent<Animator>();
        Assert.Equal(new[] { "menuOpen" }, menu.triggers);
        // Shop closes the menu as it opens the shop, which adds menuClose.
        Play("wait 0.5", "click Shop", "wait 1");
        Assert.Equal(new[] { "menuOpen", "menuClose" }, menu.triggers);
        Assert.Equal(6, Buttons.ShopGO.GetComponentsInChildren<ShopItemScript>().Length);
        Play("click CloseShopButton", "wait 1", "click Shop", "wait 1");
        Assert.False(Buttons.ShopGO.activeSelf);   // closed, the menu lets the tap through
        Play("click MenuButton", "wait 0.5", "click Shop", "wait 1", "click CloseShopButton", "wait 1");
        Assert.False(Buttons.ShopGO.activeSelf);
        Play("click MenuButton", "wait 0.5", "click TimeJump", "wait 1");
        Assert.Equal("Skip level", Title(Buttons.DialogGO));

        // Escape turns the magnifier's word buttons off and, within 3 s, leaves for build index 1.
        Play("click CloseOfferButton", "wait 1", "click ScopeButton", "key escape");
        Assert.All(GameLogicFind.Instance.TextPanel.GetComponentsInChildren<Button>(), b => Assert.False(b.interactable));
        Play("wait 3");
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void TheTimeJumpWithTheSkipShakesTheLevelAndMovesOnOnce()
    {
        Start();
        // With the skip owned, TimeJump moves on instead of offering it.
        AppController.Instance.hdoPlayer.FeatureSkip = true;
        // At 2.9 s the scene is still 2. By 3.1 s the next level is queued and the activity
        // indicator is showing.
        Play("wait 16", "click MenuButton", "wait 0.5", "click TimeJump", "wait 2.9");
        Assert.Equal(2, Scene);
        Play("wait 0.2");
        Assert.Equal(3, AppController.Instance.LevelToLoad);
        Assert.True(Buttons.activityIndicator.activeSelf);
        Play("wait 12");
        Assert.Equal(3, Scene);
        Assert.Equal(3, AppController.Instance.MaxPlayedLevel);   // Garage is open on the map
    }

    [Fact]
    public void TheFirstLevelsTutorialsShowTheMapTheZoomTheMagnifierAndTheHintOnce()
    {
        // Passing true leaves the tutorial preferences unset, so every tutorial runs.
        Start(true);
        WaitFor(() => Active("MapInfo"));
        WaitFor(() => GameObject.Find("ZoomNextButton").GetComponent<Button>().interactable);
        Play("click ZoomNextButton", "wait 0.6");
        Assert.False(Active("MapInfo"));
        Assert.Equal("This is a 360 panorama, you can scroll it", GameObject.Find("ZoomText").GetComponent<Text>().text);
        Play("click ZoomCloseButton", "wait 1.1");
        Assert.False(Active("ZoomInfoPanel"));

        Play("wait 3");
        Assert.False(Active("PhotoHintInfoTab"));   // waits for the side menu to close
        Play("click MenuButton", "wait 0.1");
        Assert.True(Active("PhotoHintInfoTab"));
        // While the tab shows, the level canvas takes no raycasts. It takes them again once the
        // preview is open.
        Assert.False(GameObject.Find("LevelCanvas").GetComponent<CanvasGroup>().blocksRaycasts);
        string word = GameObject.Find("TextPanel").GetComponentInChildren<TaskObjectScript>().name;
        Play("click ScopeButton", "click TextPanel/" + word, "wait 1.1");
        Assert.True(Buttons.photoHintBG.activeSelf);
        Assert.Equal(3, AppController.Instance.hdoPlayer.FeaturePreviewHint);   // free in the tutorial
        Assert.False(Active("SecondPhotoHintInfoTab"));
        Assert.True(GameObject.Find("LevelCanvas").GetComponent<CanvasGroup>().blocksRaycasts);

        Play("click PhotoHintClose", "wait 5.1");
        Assert.True(Active("HintInfoTab"));
        Play("click Hint", "wait 1.1");
        Assert.False(Active("HintInfoTab"));
        // The tutorial's hint blocks for only 3 s.
        Assert.Equal(3, Buttons.timeout);
        // All three preferences are now set, the same keys Start sets to skip these tutorials.
        Assert.Equal(1, PlayerPrefs.GetInt("HintInfoPanelShown"));
        Assert.Equal(1, PlayerPrefs.GetInt("zoomInfoPanelWasShown"));
        Assert.Equal(1, PlayerPrefs.GetInt("mapInfoPanelShown"));
    }

    [Fact]
    public void OnA4To3ScreenTheBarTheSideMenuAndThePhotoFitAndTapsPassTheCobwebsClearPixels()
    {
        // This must be set before Start so the screen size applies from the first frame.
        Setting("UNITY_SCREEN", "1024x768");
        Start();
        Play("wait 16");
        // 2.4 inches high: the bar takes 19 % of the 600 units of height, its buttons 20 %.
        Assert.Equal(120f, Size("MenuButton").y, 2);
        Assert.Equal(0.19f, GameObject.Find("LevelPanel").GetComponent<RectTransform>().anchorMin.y, 3);
        Assert.Equal(Size("MenuButton").x, Size("TimeJump").x, 2);   // the side menu's squares, stacked
        // The TimeJump square sits two of its heights up, stacked above the menu button.
        Assert.Equal(2 * Size("TimeJump").y, GameObject.Find("TimeJump").GetComponent<RectTransform>().anchoredPosition.y, 2);
        string word = GameObject.Find("TextPanel").GetComponentInChildren<TaskObjectScript>().name;
        Play("click ScopeButton", "click TextPanel/" + word, "wait 0.1");
        Assert.Equal(150f, Size("TopBorder").y, 2);
        Play("click PhotoHintClose");
        // The cobweb lies over the Clock, whose word may be the one waiting for a free cell.
        GameObject clock = GameObject.Find("Items/Clock");
        if (!GameLogicFind.Instance.activeItems.Contains(clock))
        {
            // Any item but a Candle is found, since the Candle word has two copies, so that a cell
            // frees for the Clock's word.
            Tap(GameLogicFind.Instance.activeItems.First(item => item.name != "Candle"));
            Play("wait 2");
        }
        Assert.Contains(clock, GameLogicFind.Instance.activeItems);
        Vector3[] corners = new Vector3[4];
        clock.GetComponent<RectTransform>().GetWorldCorners(corners);
        // corners[1] is the top-left corner. The tap goes 5 units inside it, where the cobweb
        // covers the Clock.
        Play(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", corners[1].x + 5, corners[1].y - 5));
        Assert.DoesNotContain(clock, GameLogicFind.Instance.activeItems);

        // The map's panorama fits its art to 768 of 1080 pixels and its buttons with it.
        Play("key escape", "wait 3");
        // 200 x 768 / 1080 comes to about 142.2 units.
        Assert.Equal(200f * 768 / 1080, Size("Level1Button").x, 1);
    }
}
