/*
 * Checks the map's shop rows, interstitials on leaving a level, rewarded videos and the instant
 * hint bonus, seeing ads and store links only through the lines the game prints. Tests change
 * conditions with settings such as ADS_FAIL and UNITY_INTERNET or with remote config before Start,
 * or with HdoPlayer features and PlayerPrefs after it. They then compare the printed [Ad] and
 * [OpenURL] lines and the resulting scene or state.
 */
using System.Linq;
using hdoplatform.domain;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The shop, the offers' rewarded videos, the interstitials and the instant hint bonus.</summary>
public class ShopAdsTests : GameTest
{
    /// <summary>
    /// The ad units are tried in order: Highest, then High, then ADMOB_GOOGLEPLAY_AD_UNIT_ID.
    /// </summary>
    const string Highest = "ca-app-pub-0000000000000000/0000000001", High = "ADMOB_GOOGLEPLAY_HIGH_AD_UNIT_ID";

    static GameButtonsPanel Buttons { get { return GameButtonsPanel.Instance; } }

    [Fact]
    public void TheMapsShopListsTheProductsAndMarksWhatThePlayerOwns()
    {
        Start();
        // FeatureSkip is set before the shop opens, so skip shows as owned.
        AppController.Instance.hdoPlayer.FeatureSkip = true;
        Play("wait 30", "key escape", "wait 3", "click CloseButton", "wait 1", "click ShopButton", "wait 1");
        ShopItemScript[] rows = GameObject.Find("ShopItems").GetComponentsInChildren<ShopItemScript>();
        // Six rows, in this fixed order.
        Assert.Equal(new[] { "fast_hint", "unlock_no_ads", "skip", "gold_master", "like_a_boss", "preview_hint_pack" }, rows.Select(r => r.name));
        Assert.Equal("Skip any level", Text("skip/Description"));
        Assert.Equal("fast_hint", GameObject.Find("fast_hint/Icon").GetComponent<Image>().sprite.name);
        Assert.Equal(new[] { "skip" }, rows.Where(r => r.PurchasedMark.activeSelf).Select(r => r.name));
        Assert.Equal("$1.99", Text("fast_hint/Price"));

        // The bundles count as owned with all three lasting features; the pack never does.
        AppController.Instance.hdoPlayer.FeatureFastHint = true;
        AppController.Instance.hdoPlayer.FeatureUnlockNoAds = true;
        Play("click CloseShopButton", "wait 1", "click ShopButton", "wait 1");
        rows = GameObject.Find("ShopItems").GetComponentsInChildren<ShopItemScript>();
        Assert.Equal(6, rows.Length);
        // Only the pack still shows a price.
        Assert.Equal(new[] { "preview_hint_pack" }, rows.Where(r => r.Price.activeSelf).Select(r => r.name));
    }

    [Fact]
    public void AnInterstitialShowsOnLeavingTheLevelAndTheMapOpensWhenItCloses()
    {
        Start();
        Play("wait 30");
        string shown = Printed("key escape");
        Assert.Contains("[Ad] interstitial " + Highest + " shown", shown);
        // The interstitial shows on the back key while the game is still in the level, scene 2;
        // the map opens once the ad closes.
        Assert.Equal(2, Scene);
        Play("wait 3");
        Assert.Equal(1, Scene);
        Assert.Equal(1, AppController.Instance.ScenesPlayedFromLastAD);   // reset by the ad, the map counted
    }

    /// <summary>
    /// ADS_FAIL lists failing units. With the highest failing, High shows; with both failing, the
    /// default unit shows; with all failing, none does. No network, owning no-ads, or a remote gap
    /// of 2 scenes also show none. The map opens in every case.
    /// </summary>
    [Theory]
    [InlineData("ADS_FAIL", Highest, High)]
    [InlineData("ADS_FAIL", Highest + "," + High, "ADMOB_GOOGLEPLAY_AD_UNIT_ID")]
    [InlineData("ADS_FAIL", "all", null)]
    [InlineData("UNITY_INTERNET", "0", null)]
    [InlineData("FeatureUnlockNoAds", "", null)]
    [InlineData("FIREBASE_REMOTE_CONFIG", "feature_ScenesBetweenADs=2", null)]
    public void FailedUnitsFallThroughAndWithoutAnAdTheMapStillOpens(string variable, string value, string unit)
    {
        // Remote config and settings go in before Start; no-ads is a player feature and is set
        // after it.
        if (variable == "FIREBASE_REMOTE_CONFIG") RemoteConfig(value);
        else if (variable != "FeatureUnlockNoAds") Setting(variable, value);
        Start();
        if (variable == "FeatureUnlockNoAds") AppController.Instance.hdoPlayer.FeatureUnlockNoAds = true;
        if (variable == "FIREBASE_REMOTE_CONFIG") Tag(TAGsManager.feature_ScenesBetweenADs, "2");   // fetched off the main thread
        string shown = Printed("wait 30", "key escape", "wait 3");
        // Removing \r lets the expected line match either newline style.
        Assert.Equal(unit == null ? "" : "[Ad] interstitial " + unit + " shown\n", shown.Replace("\r", ""));
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void WatchedVideosGivePreviewHintsEndTheHintBlockAndSkipTheLevel()
    {
        Start();
        // With no preview hints left, the scope button leads to the video offer.
        PlayerPrefs.SetInt(HdoPlayer.FeatureId_PreviewHint, 0);
        string shown = Printed("wait 16", "click ScopeButton", "wait 1", "click WatchButton", "wait 1");
        Assert.Contains("[Ad] rewarded video shown", shown);
        Assert.Equal(3, AppController.Instance.hdoPlayer.FeaturePreviewHint);
        // A watched video gives 3 preview hints and takes down the hint wall.
        Assert.False(Buttons.WallGO.activeSelf);

        Play("click Hint", "wait 0.1", "click Hint", "wait 1", "click WatchButton", "wait 1");
        Assert.False(AppController.Instance.IsDayEndedForHintBonus);
        // During the hint block the second Hint click offers a video; watching it clears the block
        // and the hint images.
        Assert.All(Buttons.hintImages, image => Assert.False(image.activeSelf));
        Play("click Hint", "wait 0.1");
        // The next hint raises countHint to 2.
        Assert.Equal(2, Buttons.countHint);

        Play("click MenuButton", "wait 0.5", "click TimeJump", "wait 1", "click WatchButton", "wait 2");
        // TimeJump with a watched video skips from level 2 to level 3.
        Assert.Equal(3, AppController.Instance.LevelToLoad);
    }

    [Fact]
    public void WithoutNetworkTheVideoIsNotReadyAndItsRequestRetriesUntilOnline()
    {
        Setting("UNITY_INTERNET", "0");
        Start();
        PlayerPrefs.SetInt(HdoPlayer.FeatureId_PreviewHint, 0);
        Play("wait 16", "click ScopeButton", "wait 1", "click WatchButton", "wait 1");
        // With UNITY_INTERNET at 0 the video cannot load.
        Assert.Equal("Video is not ready yet, try again later", Text("MessageDialog(Clone)/Message"));
        Play("click OkButton");
        Setting("UNITY_INTERNET", null);
        Play("wait 31", "click ScopeButton", "wait 1", "click WatchButton", "wait 1");
        // Once the setting is cleared, 31 s lets the retried request succeed.
        Assert.Equal(3, AppController.Instance.hdoPlayer.FeaturePreviewHint);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheBonusOffersTheFirstGameNotYetDownloadedAndRewardsOpeningItsStorePage(bool online)
    {
        Start();
        // The bonus is open for today, and one game is marked downloaded, so the first game not
        // yet downloaded is offered.
        AppController.Instance.IsDayEndedForHintBonus = false;
        PlayerPrefs.SetString("DownloadedGamesID", "com.zenvozo.find.objects.photohunt");
        Play("wait 16", "click Hint", "wait 0.1", "click Hint", "wait 0.5");
        Assert.Equal("Promoted game TH", Text("InstantHintBonusDialog/BonusWindow/Title"));
        Assert.Equal("promo_icon_8", GameObject.Find("BonusWindow/Icon").GetComponent<Image>().sprite.name);
        Assert.Equal("Just now! Download our new hit and get Instant Hint as a reward", Text("BonusWindow/Description"));

        if (!online) Setting("UNITY_INTERNET", "0");
        string urls = Printed("click DownloadButton", "wait 0.1");
        Assert.Null(GameObject.Find("InstantHintBonusDialog"));
        // Offline the dialog still closes, but no store page opens, no fast hint is given, no id
        // is recorded, and a no-connection message shows.
        Assert.Equal(online, urls.Contains("[OpenURL] market://details?id=com.zenvozo.sherlockholmes.trapforhunter"));
        Assert.Equal(online, AppController.Instance.hdoPlayer.FeatureFastHint);
        Assert.Equal(online, PlayerPrefs.GetString("DownloadedGamesID").EndsWith(",com.zenvozo.sherlockholmes.trapforhunter"));
        Assert.Equal(online, !Buttons.hintImages.Any(image => image.activeSelf));
        if (!online) Assert.Equal("No Internet connection!", Text("MessageDialog(Clone)/Message"));
    }
}
