/*
 * Drives the game with scripted input and simulated time to check the loading and story screens,
 * the ending screen, animated items, remote settings, language choice and main-thread dispatch.
 * Each test puts its settings in place, calls Start, advances the game with Play commands such as
 * waits and taps, and then reads back the scene, texts and component state. Two tests rewrite
 * resource files that the game loads, and a finally block restores or deletes them so a failed
 * assertion leaves no changed data behind. Reflection sets private static fields of Screen and
 * FirebaseRemoteConfig to fake a screen resize and an older fetch time.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Firebase.RemoteConfig;
using hdoplatform.domain;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LoadingTests : GameTest
{
    [Fact]
    public void TheLoadingScreenPlaysTheLevelsStoryThenThePreScriptOverTheLevel()
    {
        Start();
        // After 5.5 s the game is on the loading screen, scene 7, and the tap is sent there.
        Play("wait 5.5", "tap 900 500");
        Assert.Equal(7, Scene);
        // The story is read from the script panel's Level0text element, and StoryText must show
        // the same string.
        string story = Text("ScriptPanel/Level0text");
        Assert.StartsWith("The attic", story);
        Assert.Equal(story, Text("StoryText"));
        Assert.NotNull(GameObject.Find("ScriptPanel/story_background"));
        // The candle element is animated from exactly two sprites.
        Assert.Equal(2, GameObject.Find("ScriptPanel/candle").GetComponent<AnimatedItemController>().animationSpritesList.Count);

        // The tap came before 2 s; the script then ends by itself and the level opens under its
        // pre-script, which blocks the level's taps until it ends.
        Play("wait 2.5");
        Assert.Equal(2, Scene);
        Assert.StartsWith("Someone", Text("PresceneScriptCanvas/ScriptPanel/note/Text"));
        // While the pre-script's note is up, the level canvas takes no raycasts.
        Assert.False(GameObject.Find("LevelCanvas").GetComponent<CanvasGroup>().blocksRaycasts);
        // 3.5 s more lets the pre-script end: its canvas can no longer be found and the level
        // canvas takes raycasts again.
        Play("wait 3.5");
        Assert.Null(GameObject.Find("PresceneScriptCanvas"));
        Assert.True(GameObject.Find("LevelCanvas").GetComponent<CanvasGroup>().blocksRaycasts);
    }

    [Fact]
    public void AnElementThatEndsAFreeKeypointPlaysItsNextOneWhileTheOthersAdvance()
    {
        // The loading screen plays attic.xml from the build output's Resources folder, so the test
        // swaps in its own script and keeps the original text to put back.
        string script = Path.Combine(AppContext.BaseDirectory, "Resources", "Images", "Map", "Scripts", "attic.xml");
        string original = File.ReadAllText(script);
        // The background holds for 3 s (time steps are 30 a second, at 60 frames), then 1 s, then
        // fades; the note waits for the advance the background's first end brings.
        File.WriteAllText(script, "<script width=\"1920\" height=\"1080\">"
            + "<object image=\"Map/Scripts/story_background.png\" x=\"0\" y=\"0\" alpha=\"1\"><key time=\"0,6\"/><key time=\"0,2\"/><key dt=\"0.1\" alpha=\"0.5\"/></object>"
            + "<object image=\"Map/Scripts/note.png\" x=\"0\" y=\"0\" alpha=\"0\"><key time=\"wait\"/><key dt=\"0.1\" alpha=\"1\"/></object></script>");
        try
        {
            Start();
            Play("wait 5.5");
            // Polls in 0.05 s steps, at most 100 times (5 s), until the note is fully opaque, so
            // the check does not hang on the exact frame the fade ends.
            for (int i = 0; i < 100 && GameObject.Find("ScriptPanel/note").GetComponent<Image>().color.a < 1; i++)
                Play("wait 0.05");
            Assert.Equal(1f, GameObject.Find("ScriptPanel/note").GetComponent<Image>().color.a);
            Play("wait 0.3");
            // The note is full about 3.1 s into the script, so 0.3 s later is about 3.4 s, still
            // inside the background's second 1 s hold that lasts until 4 s, before its fade to
            // 0.5.
            Assert.Equal(1f, GameObject.Find("ScriptPanel/story_background").GetComponent<Image>().color.a);
        }
        finally
        {
            // Puts the script back even when an assertion throws, because the other tests play the
            // same file.
            File.WriteAllText(script, original);
        }
    }

    [Fact]
    public void TheEndingWaitsForATapOr20SecondsThenTheMapOpensDirectly()
    {
        Start();
        Play("wait 8");
        // Moving to level 7 makes the loading screen show common_message_end instead of a level
        // story.
        AppController.Instance.MoveToLevel(7, false);
        Play("wait 5");
        Assert.Equal(7, Scene);
        Assert.Equal(Text("ScriptPanel/common_message_end"), Text("StoryText"));
        // A tap on the ending goes straight to the map, scene 1, without loading a level.
        Play("tap 900 500");
        Assert.Equal(1, Scene);

        AppController.Instance.MoveToLevel(7, false);
        Play("wait 19.5");
        // With no tap the ending is still up at 19.5 s and has moved on by 20.5 s, so the 20 s
        // timeout lies between the two checks.
        Assert.Equal(7, Scene);
        Play("wait 1");
        Assert.Equal(1, Scene);
        // Going through the ending leaves LastPlayedLevel at 2, the level the game was in after 8
        // s.
        Assert.Equal(2, AppController.Instance.LastPlayedLevel);
    }

    [Fact]
    public void AnimatedItemsKeepTheirSizeAndPlaceReplayOnEachTriggerAndMoveInPanoramas()
    {
        // The file holds a single key with dt 0.2 and x 500, y 200; finally deletes it.
        string xml = Path.Combine(AppContext.BaseDirectory, "Resources", "Images", "test_bird.xml");
        File.WriteAllText(xml, "<anim><object><key dt=\"0.2\" x=\"500\" y=\"200\"/></object></anim>");
        try
        {
            Start();
            Play("wait 8");
            GameObject art = GameObject.Find("BackgroundArt");
            // An item on the level art is sized with the art, from its own size at each screen change.
            GameObject box = new GameObject("box", typeof(RectTransform), typeof(Image));
            box.transform.SetParent(GameObject.Find("LevelCanvas").transform, false);
            box.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
            box.AddComponent<AnimatedItemController>();
            Play("wait 0.1");
            Vector2 size = box.GetComponent<RectTransform>().sizeDelta;
            // After one 0.1 s step the 100 x 100 box follows the art's cumulative zoom, e.g. a
            // zoom of 1.5 gives a height of 150.
            Assert.Equal(100 * art.GetComponent<LevelController>().cummulativeZoom, size.y, 2);
            // Taller (the art zooms), wider (it does not), then back.
            foreach (Vector2 screen in new[] { new Vector2(1920, 1200), new Vector2(2400, 1200), new Vector2(1920, 1080) })
            {
                // Reflection sets Screen's private static w and h to fake a resize, and each size
                // gets a 0.1 s step so the item reacts before the next one.
                typeof(Screen).GetField("w", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, (int)screen.x);
                typeof(Screen).GetField("h", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, (int)screen.y);
                Play("wait 0.1");
            }
            // Back at 1920 x 1080 the size must match exactly, so three resizes in a row leave no
            // drift.
            Assert.Equal(size, box.GetComponent<RectTransform>().sizeDelta);

            art.AddComponent<LevelController>();
            art.AddComponent<PanoramaScrollingManager>().enabled = false;
            GameObject bird = new GameObject("bird", typeof(RectTransform), typeof(Image));
            // Components added to an inactive object get Awake only on activation, so the
            // controller first runs with xmlPath, isLooped and the frames already set.
            bird.SetActive(false);
            bird.transform.SetParent(GameObject.Find("LevelCanvas").transform, false);
            AnimatedItemController item = bird.AddComponent<AnimatedItemController>();
            item.xmlPath = "Images/test_bird";
            item.isLooped = false;
            // Its wings beat in two frames of 0.5 s while it flies.
            bird.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Map/Scripts/candle/candle1");
            item.animationSpritesList.Add(Resources.Load<Sprite>("Images/Map/Scripts/candle/candle1"));
            item.animationSpritesList.Add(Resources.Load<Sprite>("Images/Map/Scripts/candle/candle2"));
            // The existing comment gives 0.5 s a frame, so these delays of 50 are in hundredths of
            // a second.
            item.frameDelayList.AddRange(new[] { 50, 50 });
            bird.SetActive(true);
            RectTransform rect = bird.GetComponent<RectTransform>();
            // Two runs from the same start show that the path replays on each trigger, not just
            // the first.
            for (int run = 0; run < 2; run++)
            {
                rect.anchoredPosition = new Vector2(300, -200);
                item.triggerActive = true;
                Play("wait 0.05");
                // Within 0.05 s of the trigger the bird has left 300 but not yet passed 400 on its
                // way to 500.
                Assert.InRange(rect.anchoredPosition.x, 300, 400);
                Play("wait 1");
                // After 1 s the 0.2 s move has ended at x 500, y keeps -200, and the non-looping
                // frames stop on the last one, candle2.
                Assert.Equal(500, rect.anchoredPosition.x, 1);
                Assert.Equal(-200, rect.anchoredPosition.y, 1);
                Assert.Equal("candle2", bird.GetComponent<Image>().sprite.name);
            }

            // A trigger while the frames play starts them over, once.
            item.triggerActive = true;
            Play("wait 0.3");
            item.triggerActive = true;
            Play("wait 0.3");
            // The trigger comes at 0 and again at 0.3 s. At 0.6 s the restarted frames are 0.3 s
            // in, still on candle1. At 1.0 s they are 0.7 s in, past the 0.5 s first frame, on
            // candle2. Without the restart, candle2 would already show at 0.6 s.
            Assert.Equal("candle1", bird.GetComponent<Image>().sprite.name);
            Play("wait 0.4");
            Assert.Equal("candle2", bird.GetComponent<Image>().sprite.name);
        }
        finally
        {
            // Removes the test's own animation file whatever the outcome.
            File.Delete(xml);
        }
    }

    [Fact]
    public void RemoteSettingsAnswerFetchedValuesFallBackToDefaultsAndRefetchAfter12Hours()
    {
        // The fetched config sets ScenesBetweenADs to 3 and gives HintTimeout an empty value.
        RemoteConfig("feature_ScenesBetweenADs=3\nHintTimeout=\n");
        Start();
        Assert.Equal("3", Tag(TAGsManager.feature_ScenesBetweenADs, "3"));
        // An empty fetched HintTimeout reads as its default 30, and the unfetched
        // ScenesBetweenRateDialog reads as 5.
        Assert.Equal("30", Tag(TAGsManager.feature_HintTimeout, "30"));
        Assert.Equal("5", Tag(TAGsManager.feature_ScenesBetweenRateDialog, "5"));
        // An unknown tag has no default and reads as null.
        Assert.Null(AppController.Instance.TAGsManager.getTAGsValue("no_such_tag"));

        RemoteConfig("feature_ScenesBetweenADs=4\n");
        // The server now serves 4, but with the last fetch 11 h ago the cached 3 is kept; at 13 h
        // the 12-hour limit is past and 4 is fetched.
        FetchedHoursAgo(11);
        Assert.Equal("3", Tag(TAGsManager.feature_ScenesBetweenADs, "4"));
        FetchedHoursAgo(13);
        Assert.Equal("4", Tag(TAGsManager.feature_ScenesBetweenADs, "4"));
    }

    [Fact]
    public void TheSystemLanguagePicksTheStringsAndMissingKeysFallBack()
    {
        // With Swedish as the system language, the game ends up on English strings and images.
        Setting("UNITY_LANGUAGE", "Swedish");
        Start();
        Play("wait 5.5");
        Assert.Equal("en", LanguageController.Instance.GetLanguage());
        Assert.Equal("story_image_en", GameObject.Find("StoryImage").GetComponent<Image>().sprite.name);
        Assert.Equal("Loading...", Text("StoryScreen/Message"));
        Assert.Equal("Tap to continue", Text("TapText"));
        // A key with no string comes back as the key itself.
        Assert.Equal("no_such_key", LanguageController.Instance.GetString("no_such_key"));

        Setting("UNITY_LANGUAGE", "Russian");
        Setting("UNITY_DEBUG_BUILD", "1");
        Start();
        Assert.Equal("ru", LanguageController.Instance.GetLanguage());
        // Level0text has an English story, yet under Russian in a debug build it answers "wrong
        // key" instead of falling back.
        Assert.Equal("wrong key", LanguageController.Instance.GetString("Level0text"));
    }

    [Fact]
    public void WorkQueuedFromAnotherThreadRunsOnTheNextFrameAfterScene0LoadsAgain()
    {
        Start();
        Play("wait 1");
        SceneManager.LoadScene(0);
        Play("wait 0.1");
        bool ran = false;
        // The work is queued from a thread-pool thread, and Wait ensures it is queued before the
        // asserts; it runs only when Host.Frame steps one main-thread frame.
        Task.Run(() => UnityMainThreadDispatcher.Instance().Enqueue(Run(() => ran = true))).Wait();
        Assert.False(ran);
        Host.Frame();
        Assert.True(ran);
    }

    /// <summary>
    /// Enqueue takes an IEnumerator, so this wraps an action in a coroutine that runs it on its
    /// first step.
    /// </summary>
    static IEnumerator Run(Action action)
    {
        action();
        yield break;
    }

    /// <summary>
    /// Moves the last fetch back by setting FirebaseRemoteConfig's private static fetchTime, so the
    /// refetch rule can be checked without waiting hours.
    /// </summary>
    static void FetchedHoursAgo(double hours)
    {
        typeof(FirebaseRemoteConfig).GetField("fetchTime", BindingFlags.NonPublic | BindingFlags.Static)
            .SetValue(null, DateTime.UtcNow.AddHours(-hours));
    }
}
