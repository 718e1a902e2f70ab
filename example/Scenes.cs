using System.Collections.Generic;
using hdoplatform.domain;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The build's scene list. Each builder makes what the scene file would hold.
/// </summary>
static partial class Scenes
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
        controller.instantHintBonusPanelPrefab = InstantHintBonusPrefab();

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
        Build.Button(promoImage, crossPromo.PressPromoButton);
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
}
