using System.Collections.Generic;
using hdoplatform.domain;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The build's scene list. Each builder makes what the scene file would hold.
/// </summary>
static class Scenes
{
    // Levels in build order (build index 2 onward); Images/Map/gamemap lists the same names.
    public static readonly string[] Levels = { "Attic", "Garage", "Mosaic", "Kitchen", "Lock" };

    public static void Register()
    {
        Host.AddScene("Premenu", Premenu);
        Host.AddScene("MainMenu", MainMenu);
        foreach (string level in Levels)
        {
            string name = level;
            Host.AddScene(name, () => Level(name));
        }
        Host.AddScene("Loading", Loading);
    }

    // ---- scene 0: the managers and the intro

    static void Premenu()
    {
        GameObject app = Build.Object("AppController");
        AudioManager audio = app.AddComponent<AudioManager>();
        GameObject sources = Build.Object("Audio", app);
        audio.BackgroundSource = Build.Audio(sources, "Background");
        audio.MenuSource = Build.Audio(sources, "Menu");
        audio.MenuButonSource = Build.Audio(sources, "MenuButton");
        audio.HintSource = Build.Audio(sources, "Hint");
        audio.PenaltySource = Build.Audio(sources, "Penalty");
        audio.FoundSource = Build.Audio(sources, "Found");
        audio.ClickSource = Build.Audio(sources, "Click");
        audio.RotateSource = Build.Audio(sources, "Rotate");
        audio.SpecificSource = new List<AudioSource>();
        app.AddComponent<TAGsManager>();
        app.AddComponent<LanguageController>();
        app.AddComponent<ADsManager>();
        app.AddComponent<UnityMainThreadDispatcher>();
        AppController controller = app.AddComponent<AppController>();
        controller.subPlatform = AndroidSubPlatform.GooglePlay;
        controller.dialogPrefab = MessageDialogPrefab();

        Build.EventSystem();

        GameObject canvas = Build.Canvas("PremenuCanvas");
        GameObject background = Build.Panel("FrontBackground", canvas);
        Build.Image(background, "premenu_background");
        GameObject front = Build.Ui("FrontImage", canvas, 960, 600, 800, 600);
        Build.Image(front, "premenu_front");
        GameObject story = Build.Ui("StoryText", canvas, 960, 200, 1600, 200);
        GameObject indicator = Build.Inactive(Build.Ui("ActivityIndicator", canvas, 960, 540, 100, 100));
        Build.Image(indicator, "activity_indicator");

        GameObject promo = Build.Inactive(Build.Panel("CrossPromoPanel", canvas));
        GameObject popup = Build.Ui("Popup", promo, 960, 540, 1200, 800);
        Build.Image(popup, "promo_frame");
        GameObject promoImage = Build.Ui("PromoImage", popup, 600, 420, 1000, 560);
        Build.Image(promoImage, "promo_default");
        CrossPromoManager crossPromo = promo.AddComponent<CrossPromoManager>();
        crossPromo.promoImage = promoImage;
        crossPromo.promoGraphics = new Sprite[5];
        for (int i = 0; i < 5; i++)
            crossPromo.promoGraphics[i] = Build.Art("promo_" + i, 1000, 560);
        Build.Button(Build.Ui("CloseButton", popup, 1150, 750, 80, 80), crossPromo.PressCloseButton);
        promo.AddComponent<PanelFadeAnimationScript>();

        GameObject camera = Build.Object("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        PremenuManager premenu = camera.AddComponent<PremenuManager>();
        premenu.activityIndicator = indicator;
        premenu.frontImage = front;
        premenu.frontBackground = background;
        premenu.storyText = Build.Text(story, string.Empty);
        premenu.crossPromoPanel = promo;
    }

    /// <summary>AppController.DisplayDialog's message box, on its own canvas above the scene.</summary>
    static GameObject MessageDialogPrefab()
    {
        GameObject dialog = Build.Canvas("MessageDialog", 100);
        GameObject box = Build.Ui("Box", dialog, 960, 540, 900, 500);
        Build.Image(box, "dialog_frame");
        Build.Text(Build.Ui("Title", dialog, 960, 720, 800, 80), string.Empty, 40);
        Build.Text(Build.Ui("Message", dialog, 960, 540, 800, 200), string.Empty);
        Build.Button(Build.Ui("OkButton", dialog, 960, 360, 240, 90), null);
        return Build.Prefab(dialog);
    }

    // ---- scene 1: the map

    static void MainMenu()
    {
        Build.EventSystem();
        GameObject canvas = Build.Canvas("MapCanvas");
        Build.Image(Build.Panel("MapBackground", canvas), "map_background");
        GameObject indicator = Build.Inactive(Build.Ui("ActivityIndicator", canvas, 960, 540, 100, 100));
        Build.Image(indicator, "activity_indicator");
        for (int i = 0; i < Levels.Length + 1; i++)
        {
            // Button n loads build index n + 1, so Level1Button opens the first level.
            GameObject button = Build.Ui("Level" + i + "Button", canvas, 300 + i * 300, 540, 200, 200);
            if (i == 0) button.SetActive(false);
            SelectLevel select = button.AddComponent<SelectLevel>();
            Build.Button(button, select.OpenSelectedLevel);
            select.whiteBackground = Build.Inactive(Build.Ui("Highlight", button, 100, 100, 220, 220));
            Build.Image(select.whiteBackground, "level_highlight");
            select.lockImage = Build.Ui("Lock", button, 100, 100, 80, 80);
            Build.Image(select.lockImage, "level_lock");
            select.starsImage = Build.Inactive(Build.Ui("Stars", button, 100, 20, 180, 60));
            Build.Image(select.starsImage, "stars_0");
            select.countText = Build.Ui("Count", button, 100, 180, 180, 40);
            Build.Text(select.countText, (i).ToString());
            select.activityIndicator = indicator;
            select.oneStar = Build.Art("stars_1", 180, 60);
            select.twoStar = Build.Art("stars_2", 180, 60);
            select.threeStar = Build.Art("stars_3", 180, 60);
        }
    }

    // ---- the levels

    static void Level(string name)
    {
        Build.EventSystem();
        GameObject canvas = Build.Canvas("LevelCanvas");
        Build.Image(Build.Panel("BackgroundArt", canvas), name.ToLower() + "_background");
    }

    // ---- the last scene: the loading screen with the XML-scripted story

    static void Loading()
    {
        Build.EventSystem();
        GameObject canvas = Build.Canvas("LoadingCanvas");
        canvas.GetComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
        GameObject indicator = Build.Inactive(Build.Ui("ActivityIndicator", canvas, 960, 540, 100, 100));
        Build.Image(indicator, "activity_indicator");

        // Script coordinates run from the top-left corner of a design-size area at the centre.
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
