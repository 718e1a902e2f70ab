/*
 * Checks the map scene reached from the first level: the level stands with their locks and stars,
 * the levels panel, sound toggles, menu links, the rate dialog, and the cross-promo popup and
 * gallery. Every test enters through OpenMap, which can change progress before leaving the level,
 * then works the map with click, drag and wait commands. Progress is written straight to
 * AppController and PlayerPrefs instead of being earned by play. One test calls Start again to
 * check what survives a restart.
 */
using System;
using hdoplatform.domain;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests : GameTest
{
    /// <summary>From the first level the Android back button leads to the map, which opens with its cross-promo popup.</summary>
    void OpenMap(Action progress = null)
    {
        // The progress action runs after 30 s in the level and before the back key, so the map is
        // built from those values; 3 s covers the switch to scene 1.
        Start();
        Play("wait 30");
        if (progress != null) progress();
        Play("key escape", "wait 3");
        Assert.Equal(1, Scene);
    }

    static RectTransform Rect(string name)
    {
        return GameObject.Find(name).GetComponent<RectTransform>();
    }

    static SelectLevel Button(int n)
    {
        // Stands are found by the name Level<n>Button, n counting from 1.
        return GameObject.Find("Level" + n + "Button").GetComponent<SelectLevel>();
    }

    [Fact]
    public void MapOpensPlayedLevelsShowsTheirStarsAndScrolls()
    {
        // MaxPlayedLevel 3, two stars on level 3, and a stars count of 47 for the digit strips.
        OpenMap(() => { AppController.Instance.MaxPlayedLevel = 3; AppController.SetStarsForLevel(3, 2); PlayerPrefs.SetInt("startStarsCount", 47); });
        Play("click CloseButton", "wait 1");
        // Button n loads level n + 1: clicking Level2Button below gives LevelToLoad 3. That is why
        // level 3's two stars show on button 2 and MaxPlayedLevel 3 leaves button 3 locked.
        Assert.False(Button(2).lockImage.activeSelf);
        Assert.True(Button(3).lockImage.activeSelf);
        Assert.True(Button(1).whiteBackground.activeSelf);
        Assert.Equal("stars_2", Button(2).starsImage.GetComponent<Image>().sprite.name);
        // Digit strips of 13 cells of 60: digit n sits at 90 + 60 n.
        Assert.Equal(510f, Rect("Digit3").anchoredPosition.y);
        // For 47, Digit3 shows 7 at 90 + 420 = 510 and Digit2 shows 4 at 90 + 240 = 330.
        Assert.Equal(330f, Rect("Digit2").anchoredPosition.y);

        Play("click Level3Button", "wait 1");
        // A click on a locked stand opens a message dialog instead of loading.
        Assert.Equal("Level locked", GameObject.Find("MessageDialog(Clone)/Title").GetComponent<Text>().text);
        Play("click OkButton", "drag Level2Button 600 540", "wait 2");
        float x = Rect("MapPanel").anchoredPosition.x;
        Assert.True(x < -300);
        // The hills follow the map at 0.55 of its offset, e.g. a map at -400 puts the hills at
        // -220.
        Assert.Equal(x * 0.55f, Rect("HillsPanel").anchoredPosition.x, 1);

        Play("click Level2Button", "wait 1");
        Assert.Equal(7, Scene);
        Assert.Equal(3, AppController.Instance.LevelToLoad);
    }

    [Fact]
    public void LevelStandsLockAboveMaxPlayedLevelAndFivePanelOpensOpenAllLevelsInADebugBuild()
    {
        // With FindGame2 set to 1, the levels panel shows AtticItem1 as goal_done.
        OpenMap(() => PlayerPrefs.SetInt("FindGame2", 1));
        Play("click CloseButton", "wait 1", "click LevelsButton", "wait 1");
        Assert.True(GameObject.Find("AtticImage").GetComponent<Button>().interactable);
        Assert.False(GameObject.Find("GarageImage").GetComponent<Button>().interactable);
        Assert.Equal("goal_done", GameObject.Find("AtticItem1").GetComponent<Image>().sprite.name);
        Assert.NotNull(GameObject.Find("GarageItem1/Lock"));

        Play("click BackButton", "wait 1");
        for (int i = 0; i < 4; i++)
            Play("click OptionsButton", "wait 1", "click BackButton", "wait 1");
        // Four open-close rounds of the options panel without the debug setting change nothing.
        Assert.False(AppController.Instance.OpenAllLevels);
        Assert.True(Button(5).lockImage.activeSelf);
        Setting("UNITY_DEBUG_BUILD", "1");
        Play("click OptionsButton", "wait 1", "click BackButton", "wait 1");
        // A fifth round with UNITY_DEBUG_BUILD set to 1 turns OpenAllLevels on and unlocks button
        // 5.
        Assert.True(AppController.Instance.OpenAllLevels);
        Assert.False(Button(5).lockImage.activeSelf);
    }

    [Fact]
    public void SoundTogglesReachTheSourcesAndSurviveARestart()
    {
        OpenMap();
        AudioManager audio = AppController.Instance.AudioManager;
        Play("click CloseButton", "wait 1", "click MusicButton", "click SoundButton");
        // The map's buttons silence the background and menu sources at once, and the music button
        // shows its off state.
        Assert.Equal(0f, audio.BackgroundSource.volume);
        Assert.Equal(0f, audio.MenuButonSource.volume);
        Assert.True(GameObject.Find("MusicButton").GetComponent<VolumeSetter>().OffGO.activeSelf);

        // The options panel's toggle sets both from the sound volume.
        Play("click OptionsButton", "wait 1", "click Window/SoundButton");
        // With both off, the options toggle turns music to 1 and the click source with it.
        Assert.Equal(1f, AppController.Instance.MusicVolume);
        Assert.Equal(1f, audio.ClickSource.volume);
        Play("click Window/SoundButton");
        // A second click turns the sound back to 0.
        Assert.Equal(0f, AppController.Instance.SoundVolume);

        float clouds = Rect("Clouds").anchoredPosition.x;
        Play("wait 1");
        // The clouds drift left while the map is open.
        Assert.True(Rect("Clouds").anchoredPosition.x < clouds);

        Start();
        Play("wait 3");
        // After a restart the music volume is still 0 and no background music plays, so the toggle
        // is saved.
        Assert.Equal(0f, AppController.Instance.MusicVolume);
        Assert.False(AppController.Instance.AudioManager.BackgroundSource.isPlaying);
    }

    [Fact]
    public void MenuLinksOpenTheirUrlsAndPanelsFade()
    {
        OpenMap();
        Play("click CloseButton", "wait 1");
        // Printed gathers what the clicks print, one [OpenURL] line per link.
        string urls = Printed("click RateButton", "click MoreGamesButton", "click FacebookButton");
        Assert.Contains("[OpenURL] market://details?id=" + Application.identifier, urls);
        Assert.Contains("[OpenURL] https://play.google.com/store/apps/developer?id=Example+Game+Studio", urls);
        Assert.Contains("[OpenURL] https://www.facebook.com/", urls);
        // Opening the rate link counts as having rated.
        Assert.Equal(1, AppController.Instance.PlayerRatedGame);

        Play("click OptionsButton", "wait 1");
        // The options window is at full scale after 1 s, and after Back the panel is gone.
        Assert.Equal(Vector3.one, Rect("OptionsPanel/Window").localScale);
        Play("click BackButton", "wait 1");
        Assert.Null(GameObject.Find("OptionsPanel"));

        Assert.Contains("[Quit]", Printed("click ExitButton"));
        Assert.False(Player.Run("wait 1", output));   // the program stops reading commands
    }

    [Fact]
    public void RateDialogOpensEveryFewLevelsUntilRated()
    {
        OpenMap();
        Play("click CloseButton", "wait 1");
        AppController.Instance.PlayedLevelsRateCount = 4;
        AppController.Instance.CheckRateDialog();
        // At four played levels CheckRateDialog opens nothing.
        Assert.Null(GameObject.Find("RatePanel"));

        // As the end of the fifth level does: the dialog opens and holds the map's clicks.
        AppController.Instance.PlayedLevelsRateCount = 5;
        AppController.Instance.CheckRateDialog();
        Play("wait 1", "click Level1Button", "wait 1");
        // The open dialog offers Later while the click on Level1Button left the game on the map.
        Assert.Equal("Later", GameObject.Find("ButtonRateLater/Text").GetComponent<Text>().text);
        Assert.Equal(1, Scene);
        Play("click ButtonRateLater", "wait 1");
        Assert.Null(GameObject.Find("RatePanel"));
        // Later closes the dialog without rating, so PlayerRatedGame stays 0 and the dialog can
        // open again.
        Assert.Equal(0, AppController.Instance.PlayerRatedGame);

        AppController.Instance.PlayedLevelsRateCount = 5;
        AppController.Instance.CheckRateDialog();
        Assert.Contains("market://", Printed("wait 1", "click ButtonRate", "wait 1"));
        Assert.Equal(1, AppController.Instance.PlayerRatedGame);
        AppController.Instance.PlayedLevelsRateCount = 5;
        AppController.Instance.CheckRateDialog();
        // Once rated, a count of 5 no longer opens the dialog, and Level1Button loads a level
        // again, to scene 7.
        Assert.Null(GameObject.Find("RatePanel"));
        Play("click Level1Button", "wait 1");
        Assert.Equal(7, Scene);
    }

    [Fact]
    public void CrossPromoShowsTheNextUnseenGameAndTheGalleryFollowsTheCoverFlow()
    {
        // With four games already marked seen, the popup offers the next one, promo_4, and appends
        // its id to the seen list.
        OpenMap(() => PlayerPrefs.SetString("OpenedPromoIDs", "com.zenvozo.timetrap,com.zenvozo.hiddenobjectgames.loveromance,com.zenvozo.holmes,com.zenvozo.zombies,"));
        Assert.Equal("promo_4", GameObject.Find("PromoImage").GetComponent<Image>().sprite.name);
        Assert.EndsWith("com.zenvozo.hiddenobjectadventure.aroundtheworld,", PlayerPrefs.GetString("OpenedPromoIDs"));
        // A click on the promo image prints its store link and closes the popup.
        Assert.Contains("aroundtheworld", Printed("click PromoImage", "wait 1"));
        Assert.Null(GameObject.Find("Popup"));

        Play("click GalleryButton", "wait 1");
        // The gallery replaces the level canvas and titles the first game.
        Assert.Null(GameObject.Find("LevelCanvas"));
        Assert.Equal("Promoted game HL", GameObject.Find("TopText").GetComponent<Text>().text);
        Play("drag Game1 300 500", "wait 2");
        // Dragging the first cover moves the cover flow on, and the top text follows to the next
        // game.
        Assert.Equal("Promoted game CH", GameObject.Find("TopText").GetComponent<Text>().text);
        // A click on a cover opens that game's store page.
        Assert.Contains("market://details?id=com.zenvozo.hiddenobjectgames.loveromance", Printed("click Game2"));
        Play("click CloseGalleryButton");
        // Closing the gallery brings the level canvas back and leaves no cross-promo panel.
        Assert.NotNull(GameObject.Find("LevelCanvas"));
        Assert.Null(GameObject.Find("NewCrossPromoPanel"));
    }
}
