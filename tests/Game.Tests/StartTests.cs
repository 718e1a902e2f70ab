using hdoplatform.domain;
using UnityEngine;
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
    public void SecondStartGoesToTheSavedLevel()
    {
        Start();
        Play("wait 30");
        AppController.Instance.LastPlayedLevel = 4;
        PlayerPrefs.Save();

        Start();
        // From the second session on, the intro shows the cross-promo popup and waits for it.
        Play("wait 3", "click CloseButton", "wait 30");
        Assert.Equal(4, Scene);
    }

    static int SceneCount { get { return UnityEngine.SceneManagement.SceneManager.sceneCountInBuildSettings; } }
}
