using System.Collections.Generic;
using hdoplatform.domain;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The last scene, the loading screen, and the story-script panel it shares with the levels'
/// pre-script canvas.
/// </summary>
static partial class Scenes
{
    // ---- the last scene: the static story screen with the XML-scripted story over it

    static void Loading()
    {
        Build.EventSystem();
        GameObject canvas = Build.Canvas("LoadingCanvas");
        GameObject indicator = Build.Inactive(Build.Ui("ActivityIndicator", canvas, 960, 540, 100, 100));
        Build.Image(indicator, "activity_indicator");

        // LoadScreenController loads LevelToLoad and takes LevelToLoad == its own build index for
        // the ending, so it lives in the last scene too: it shows the level's story text (seen
        // when a location has no script) and moves on after 20 s, or on a tap after 2 s.
        GameObject story = Build.Panel("StoryScreen", canvas);
        story.AddComponent<AudioSource>();
        LoadScreenController screen = story.AddComponent<LoadScreenController>();
        screen.image = Build.Panel("StoryImage", story);
        LocalizeImagesScript localized = screen.image.AddComponent<LocalizeImagesScript>();
        Build.Image(screen.image, "story_image");
        localized.translatedSprite_en = Build.Art("story_image_en", 1920, 1080);
        localized.translatedSprite_ru = Build.Art("story_image_ru", 1920, 1080);
        screen.storyText = Build.Ui("StoryText", story, 960, 200, 1600, 200);
        Build.Text(screen.storyText, string.Empty);
        Build.Text(Build.Ui("TapText", story, 960, 60, 800, 60), string.Empty).gameObject
            .AddComponent<TextLocalizationController>().key = "Tap to continue";
        // The scene's caption from the key "Loadingmessage".
        LocalizationManager messages = story.AddComponent<LocalizationManager>();
        messages.message = Build.Text(Build.Ui("Message", story, 960, 440, 800, 60), string.Empty);
        screen.activityIndicator = indicator;

        ScriptPanel(canvas, indicator);
        indicator.transform.SetAsLastSibling();
    }

    /// <summary>
    /// A level whose Levels/&lt;scene&gt; file names a pre_script plays it on this canvas over the
    /// level; the canvas hides itself when the script ends.
    /// </summary>
    static void PresceneScript(string level)
    {
        TextAsset data = Resources.Load<TextAsset>("Levels/" + level);
        if (data == null || !data.text.Contains("pre_script=")) return;
        ScriptPanel(Build.Canvas("PresceneScriptCanvas", 10), null);
    }

    /// <summary>
    /// SetupLoadscreenSceneManager's panel with its element prefabs. Script coordinates run from
    /// the top-left corner of a design-size area at the canvas centre.
    /// </summary>
    static void ScriptPanel(GameObject canvas, GameObject indicator)
    {
        canvas.GetComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
        GameObject script = new GameObject("ScriptPanel", typeof(RectTransform));
        script.transform.SetParent(canvas.transform, false);
        RectTransform scriptRect = script.GetComponent<RectTransform>();
        scriptRect.anchorMin = scriptRect.anchorMax = new Vector2(0.5f, 0.5f);
        scriptRect.pivot = new Vector2(0, 1);
        scriptRect.sizeDelta = new Vector2(1920, 1080);
        scriptRect.anchoredPosition = new Vector2(-960, 540);
        SetupLoadscreenSceneManager setup = script.AddComponent<SetupLoadscreenSceneManager>();
        script.AddComponent<LoadSceneAnimationController>().activityIndicator = indicator;

        GameObject image = new GameObject("ImageElement", typeof(RectTransform));
        image.AddComponent<Image>();
        image.AddComponent<LoadscreenImageAndTextManager>();
        setup.imagePrefab = Build.Prefab(image);

        GameObject text = new GameObject("TextElement", typeof(RectTransform));
        text.AddComponent<Text>().resizeTextForBestFit = true;
        text.AddComponent<LoadscreenImageAndTextManager>();
        setup.textPrefab = Build.Prefab(text);

        GameObject imageWithText = new GameObject("ImageWithTextElement", typeof(RectTransform));
        imageWithText.AddComponent<Image>();
        LoadscreenImageAndTextManager manager = imageWithText.AddComponent<LoadscreenImageAndTextManager>();
        manager.textGO = Build.Panel("Text", imageWithText);
        manager.textGO.AddComponent<Text>().resizeTextForBestFit = true;
        setup.imageWithTextPrefab = Build.Prefab(imageWithText);
    }
}
