using System;
using System.Globalization;
using hdoplatform.domain;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstStartGoesFromTheIntroThroughTheLoadingScreenToTheFirstLevel()
    {
        Start();
        Assert.Equal(0, Scene);
        Play("wait 6");
        Assert.Equal(SceneCount - 1, Scene);
        Play("wait 24");
        Assert.Equal(2, Scene);
        Assert.Equal(2, AppController.Instance.LastPlayedLevel);
    }

    [Fact]
    public void SecondStartGoesToTheSavedLevelAlsoAfterTheDevicesRegionChanged()
    {
        Start();
        Play("wait 30");
        AppController.Instance.LastPlayedLevel = 4;
        // The promo time as saved on a German device; the device is in US English now.
        PlayerPrefs.SetString("TimeFromLastPromo", new DateTime(2026, 1, 25, 18, 0, 0).ToString(new CultureInfo("de-DE")));
        PlayerPrefs.Save();

        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        try
        {
            Start();
            // From the second session on, the intro shows the cross-promo popup and waits for it.
            Play("wait 3");
            Assert.Equal("promo_0", GameObject.Find("PromoImage").GetComponent<Image>().sprite.name);
            Play("click CloseButton", "wait 30");
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        Assert.Equal(4, Scene);
    }

    static int SceneCount { get { return UnityEngine.SceneManagement.SceneManager.sceneCountInBuildSettings; } }
}
