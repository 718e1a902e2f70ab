/*
 * Builds the map scene's whole object tree in code and wires each component's fields by hand. It
 * makes a sideways-scrolling map of level buttons, a parallax backdrop behind it, a menu canvas
 * with toggles and a stars counter, and popup panels for options, level stands, rating and the
 * shop. It also makes a cross-promo popup and a cover-flow gallery of games. Several objects are
 * shared: one activity indicator goes to every level button, and one Center marker goes to both
 * the panorama and the parallax managers. The gui canvas's MenuButtons serves the fade panels, and
 * the shop panel is built before the button whose click captures it.
 */
using System.Collections.Generic;
using hdoplatform.domain;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Scene 1, the map.
/// </summary>
static partial class Scenes
{
    // Package IDs of the gallery's games, in NewCrossPromoTopTextChanger's caption order.
    static readonly string[] GalleryGames = { "com.zenvozo.timetrap", "com.zenvozo.holmes", "com.zenvozo.hiddenobjectgames.loveromance", "com.zenvozo.zombies" };

    // ---- scene 1: the map

    static void MainMenu()
    {
        // Unity UI only receives pointer input when the scene has an EventSystem, so it is built
        // before any canvas.
        Build.EventSystem();

        // The map: a panorama that scrolls sideways, with the level buttons on it.
        GameObject canvas = Build.Canvas("LevelCanvas");
        GameObject levelPanel = Build.Panel("LevelPanel", canvas);
        // The strip is 3600 wide and becomes the ScrollRect's content; button n sits at x = 300 +
        // n * 600, so Level0 is at 300 and Level1 at 900.
        GameObject map = Strip("MapPanel", levelPanel, 3600);
        Build.Image(Corner(Build.Ui("BackgroundArt", map, 0, 0, 3600, 1080), 0), "map_background").gameObject.AddComponent<LevelController>();
        ScrollRect scroll = levelPanel.AddComponent<ScrollRect>();
        scroll.content = map.GetComponent<RectTransform>();
        // Turning off vertical scrolling leaves only sideways movement across the panorama.
        scroll.vertical = false;
        // A 1x1 marker at the canvas centre; the same RectTransform is given to the parallax
        // manager below, so both measure against one point.
        RectTransform center = Build.Ui("Center", canvas, 960, 540, 1, 1).GetComponent<RectTransform>();
        GameObject indicator = Build.Inactive(Build.Ui("ActivityIndicator", canvas, 960, 540, 100, 100));
        Build.Image(indicator, "activity_indicator");
        PanoramaScrollingManager panorama = levelPanel.AddComponent<PanoramaScrollingManager>();
        panorama.scrollPanel = scroll.content;
        panorama.buttonsArray = new List<GameObject>();
        panorama.center = center;
        // The same 3600 by 1080 as the map strip and its art; if the strip width changes, this
        // value and the parallax sizeBG must change with it.
        panorama.sizeBG = new Vector2(3600, 1080);
        // The loop runs Levels.Length + 1 times so that button 0 exists; its index in buttonsArray
        // then equals the number in its name. With three levels it makes buttons 0 to 3.
        for (int i = 0; i < Levels.Length + 1; i++)
        {
            // Button n loads build index n + 1, so Level1Button opens the first level.
            GameObject button = Build.Ui("Level" + i + "Button", map, 300 + i * 600, 540, 200, 200);
            // Button 0 stays in buttonsArray but is hidden, so no player sees it.
            if (i == 0) button.SetActive(false);
            panorama.buttonsArray.Add(button);
            SelectLevel select = button.AddComponent<SelectLevel>();
            Build.Button(button, select.OpenSelectedLevel);
            // The highlight and stars start inactive while the lock starts visible.
            select.whiteBackground = Build.Inactive(Build.Ui("Highlight", button, 100, 100, 220, 220));
            Build.Image(select.whiteBackground, "level_highlight");
            select.lockImage = Build.Ui("Lock", button, 100, 100, 80, 80);
            Build.Image(select.lockImage, "level_lock");
            select.starsImage = Build.Inactive(Build.Ui("Stars", button, 100, 20, 180, 60));
            Build.Image(select.starsImage, "stars_0");
            select.countText = Build.Ui("Count", button, 100, 180, 180, 40);
            // The caption is the loop index, so the first visible button reads 1.
            Build.Text(select.countText, (i).ToString());
            select.activityIndicator = indicator;
            // These three are sprites handed to SelectLevel, not objects placed in the scene.
            select.oneStar = Build.Art("stars_1", 180, 60);
            select.twoStar = Build.Art("stars_2", 180, 60);
            select.threeStar = Build.Art("stars_3", 180, 60);
        }

        // Behind the map: hills that follow it at their own speed, and clouds that drift.
        GameObject back = Build.Canvas("BackCanvas", -1);
        GameObject parallaxGO = Build.Panel("Parallax", back);
        GameObject hills = Strip("HillsPanel", parallaxGO, 3600);
        Build.Image(Corner(Build.Ui("Hills", hills, 0, 0, 3600, 1080), 0), "map_hills").gameObject.AddComponent<LevelController>();
        ParallaxScrollviewManager parallax = parallaxGO.AddComponent<ParallaxScrollviewManager>();
        parallax.parallaxValue = -0.5f;
        // The hills strip has no ScrollRect of its own; the parallax manager moves it through this
        // RectTransform.
        parallax.scrollPanel = hills.GetComponent<RectTransform>();
        parallax.center = center;
        parallax.sizeBG = new Vector2(3600, 1080);
        parallax.buttonsArray = new List<GameObject>();
        // Three trees at x 600, 1800 and 3000, spread over the 3600-wide hills strip.
        for (int i = 0; i < 3; i++)
        {
            GameObject tree = Build.Ui("Tree" + i, hills, 600 + i * 1200, 300, 300, 400);
            Build.Image(tree, "map_tree");
            parallax.buttonsArray.Add(tree);
        }
        // The clouds hang on the back canvas, not on the hills strip, so they do not move with the
        // map.
        GameObject clouds = Build.Ui("Clouds", back, 960, 950, 1920, 200);
        Build.Image(clouds, "map_clouds");
        SliderController slider = clouds.AddComponent<SliderController>();
        slider.duration = 30;
        slider.lenght = 1;
        slider.direction = "left";

        // Menu buttons, the stars counter and the panels they open.
        GameObject gui = Build.Canvas("GuiCanvas", 1);
        // This MenuButtons serves the fade panels, the shop, rate, more-games, social and exit
        // buttons; each volume toggle gets its own instance instead.
        MenuButtons menu = gui.AddComponent<MenuButtons>();
        GameObject counter = Build.Ui("StarsCounter", gui, 150, 1010, 180, 60);
        Build.Image(counter, "stars_counter");
        StarsCounterManager stars = counter.AddComponent<StarsCounterManager>();
        // Three 60-wide cells at x 30, 90 and 150 fill the 180-wide counter.
        stars.firstDigit = Digit("Digit1", counter, 30);
        stars.secondDigit = Digit("Digit2", counter, 90);
        stars.thirdDigit = Digit("Digit3", counter, 150);
        // The selector picks the handler from the MenuButtons that VolumeButton creates, since
        // that component does not exist until the call.
        VolumeButton("MusicButton", gui, 1560, 1010, m => m.MusicButton);
        VolumeButton("SoundButton", gui, 1680, 1010, m => m.SoundButton);
        Build.Button(Build.Ui("RateButton", gui, 1800, 1010, 100, 100), menu.LikeButton);
        Build.Button(Build.Ui("MoreGamesButton", gui, 1800, 890, 100, 100), menu.MoreGamesButton);
        Build.Button(Build.Ui("FacebookButton", gui, 1800, 770, 100, 100), menu.FacebookButton);
        Build.Button(Build.Ui("ExitButton", gui, 1800, 70, 100, 100), menu.ExitButton);

        GameObject popups = Build.Canvas("PopupCanvas", 2);
        // FadePanel names the opening button from the panel name, so this makes OptionsButton at x
        // 1440 and the next call makes LevelsButton at 1320.
        GameObject options = FadePanel("OptionsPanel", popups, menu, gui, 1440);
        // Child 0 is the Window that FadePanel creates first; this toggle inside it uses
        // MusicAndSoundButton rather than the separate music and sound handlers.
        VolumeButton("SoundButton", options.transform.GetChild(0).gameObject, 450, 300, m => m.MusicAndSoundButton);
        GameObject levels = FadePanel("LevelsPanel", popups, menu, gui, 1320);
        // Each level gets one stand row in the levels window, placed by its index.
        for (int i = 0; i < Levels.Length; i++)
            Stand(Levels[i], i, levels.transform.GetChild(0).gameObject);
        // The returned panel is not kept here; it sits inactive among the popups.
        RatePanel(popups);
        // The shop panel is built first because the ShopButton's click captures it.
        GameObject shop = ShopPanel(popups);
        Build.Button(Build.Ui("ShopButton", gui, 1200, 1010, 100, 100), () => menu.ShopButton(shop));

        // The old cross-promo popup shows on every visit; the gallery of games opens from its button.
        GameObject promo = Build.Panel("CrossPromoPanel", popups);
        // The promo window starts inactive.
        GameObject popup = Build.Inactive(Build.Ui("Popup", promo, 960, 540, 1200, 800));
        Build.Image(popup, "promo_frame");
        CrossPromoManager crossPromo = promo.AddComponent<CrossPromoManager>();
        crossPromo.promoImage = Build.Ui("PromoImage", popup, 600, 420, 1000, 560);
        Build.Image(crossPromo.promoImage, "promo_default");
        Build.Button(crossPromo.promoImage, crossPromo.PressPromoButton);
        // Five sprites, promo_0 to promo_4, given to the cross-promo manager.
        crossPromo.promoGraphics = new Sprite[5];
        for (int i = 0; i < 5; i++)
            crossPromo.promoGraphics[i] = Build.Art("promo_" + i, 1000, 560);
        Build.Button(Build.Ui("CloseButton", popup, 1150, 750, 80, 80), crossPromo.PressCloseButton);
        PanelFadeAnimationScript promoFade = promo.AddComponent<PanelFadeAnimationScript>();
        // openPanel is set while the component itself is left disabled.
        promoFade.openPanel = true;
        promoFade.enabled = false;
        // MainMenuObjectHolder on the gui canvas holds a reference to the promo panel.
        gui.AddComponent<MainMenuObjectHolder>().CrossPromoPanel = promo;

        GameObject galleryCanvas = Build.Canvas("GalleryCanvas", 3);
        // The gallery manager is given every other canvas built above, plus its own inactive
        // panel.
        NewCrossPromoManager gallery = galleryCanvas.AddComponent<NewCrossPromoManager>();
        gallery.thisPanel = Build.Inactive(Build.Panel("NewCrossPromoPanel", galleryCanvas));
        gallery.guiCanvas = gui;
        gallery.PopupCanvas = popups;
        gallery.BackCanvas = back;
        gallery.LevelCanvas = canvas;
        Build.Image(gallery.thisPanel, "gallery_background");
        Build.Text(Build.Ui("TopText", gallery.thisPanel, 960, 950, 1200, 80), string.Empty, 50).gameObject.AddComponent<NewCrossPromoTopTextChanger>();
        GameObject view = Build.Ui("SelectLevelScrollView", gallery.thisPanel, 960, 500, 1920, 700);
        Build.Image(view, "gallery_view");
        GameObject games = Centred(Build.Ui("GamesPanel", view, 0, 0, 500, 500));
        ScrollRect galleryScroll = view.AddComponent<ScrollRect>();
        galleryScroll.content = games.GetComponent<RectTransform>();
        galleryScroll.vertical = false;
        galleryScroll.inertia = false;
        // With inertia off and no bounds, the content moves only while dragged and may go past its
        // edges.
        galleryScroll.movementType = ScrollRect.MovementType.Unrestricted;
        CoverFlowScroll cover = view.AddComponent<CoverFlowScroll>();
        cover.scrollPanel = galleryScroll.content;
        cover.center = Build.Ui("Center", view, 960, 350, 1, 1).GetComponent<RectTransform>();
        cover.spacingBetweenButtons = 100;
        // Index 1 starts the cover flow on the second entry of GalleryGames.
        cover.startButtonIndex = 1;
        cover.buttonsArray = new GameObject[GalleryGames.Length];
        for (int i = 0; i < GalleryGames.Length; i++)
        {
            // The id is copied into a local because a for loop's i is one shared variable; a
            // lambda capturing i would read GalleryGames.Length after the loop and index out of
            // range.
            string id = GalleryGames[i];
            cover.buttonsArray[i] = Centred(Build.Ui("Game" + i, games, 0, 0, 500, 500));
            Build.Button(cover.buttonsArray[i], () => gallery.PressPromoButton(id));
        }
        EventTrigger trigger = view.AddComponent<EventTrigger>();
        // Each entry is read back as triggers[0] or triggers[1] right after it is added, so these
        // four lines rely on this order.
        trigger.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.BeginDrag });
        trigger.triggers[0].callback.AddListener(data => cover.StartDrag());
        trigger.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.EndDrag });
        trigger.triggers[1].callback.AddListener(data => cover.EndDrug());
        Build.Button(Build.Ui("CloseGalleryButton", gallery.thisPanel, 1850, 1010, 100, 100), gallery.PressCloseButton);
        Build.Button(Build.Ui("GalleryButton", gui, 1800, 650, 100, 100), gallery.PressOpenButton);
    }

    /// <summary>
    /// A wide panel at its parent's left edge and as high, for sideways scrolling; the art on it
    /// (LevelController) is fitted to that height.
    /// </summary>
    static GameObject Strip(string name, GameObject parent, float width)
    {
        // Height 0 is passed because the anchor change below sets the vertical size.
        GameObject go = Build.Ui(name, parent, 0, 0, width, 0);
        RectTransform rect = go.GetComponent<RectTransform>();
        rect.anchorMax = new Vector2(0, 1);
        // A pivot on the left edge, with a zero anchored position, puts the strip's left side at
        // its parent's left so it extends rightward by width.
        rect.pivot = new Vector2(0, 0.5f);
        rect.anchoredPosition = Vector2.zero;
        return go;
    }

    /// <summary>Anchors the object at its parent's centre, as CoverFlowScroll's positions expect.</summary>
    static GameObject Centred(GameObject go)
    {
        RectTransform rect = go.GetComponent<RectTransform>();
        rect.anchorMin = rect.anchorMax = new Vector2(0.5f, 0.5f);
        return go;
    }

    /// <summary>A strip of 13 digit cells (blank, 0-9, ...) moved by StarsCounterManager.</summary>
    static GameObject Digit(string name, GameObject counter, float x)
    {
        // 780 high for 13 cells gives each digit cell the 60 px of the counter's height.
        GameObject digit = Build.Ui(name, counter, x, 30, 60, 780);
        Build.Image(digit, "digits");
        return digit;
    }

    /// <summary>A toggle with MenuButtons and VolumeSetter (which reads the name) and its off image.</summary>
    static void VolumeButton(string name, GameObject parent, float x, float y, System.Func<MenuButtons, UnityAction> click)
    {
        GameObject button = Build.Ui(name, parent, x, y, 100, 100);
        Build.Button(button, click(button.AddComponent<MenuButtons>()));
        button.AddComponent<VolumeSetter>().OffGO = Build.Inactive(Build.Ui("Off", button, 50, 50, 100, 100));
        // The off image name is the lowercased button name, so MusicButton loads musicbutton_off.
        Build.Image(button.GetComponent<VolumeSetter>().OffGO, name.ToLower() + "_off");
    }

    /// <summary>A panel with the fade, opened from a GUI button and closed with its BackButton; returns it (its first child is the window).</summary>
    static GameObject FadePanel(string name, GameObject canvas, MenuButtons menu, GameObject gui, float x)
    {
        // The panel starts inactive until its GUI button opens it.
        GameObject panel = Build.Inactive(Build.Panel(name, canvas));
        GameObject window = Build.Ui("Window", panel, 960, 540, 1600, 900);
        Build.Image(window, "panel_frame");
        // The back button sits near the top-right corner of the 1600 by 900 window.
        Build.Button(Build.Ui("BackButton", window, 1550, 850, 80, 80), () => menu.BackButton(panel));
        panel.AddComponent<PanelFadeAnimationScript>();
        // OptionsPanel becomes OptionsButton; a name without "Panel" would keep its own name for
        // the button.
        Build.Button(Build.Ui(name.Replace("Panel", "Button"), gui, x, 1010, 100, 100), () => menu.OpenPanel(panel));
        return panel;
    }

    /// <summary>One level's stand in the levels panel: its picture (locked until MaxPlayedLevel) and two goals.</summary>
    static void Stand(string level, int index, GameObject window)
    {
        // Rows step down 160 from y 780, so index 0 is at 780 and index 2 at 460.
        GameObject row = Build.Ui(level + "Stand", window, 800, 780 - index * 160, 1400, 150);
        StandRowManager stand = row.AddComponent<StandRowManager>();
        stand.levelName = level;
        stand.levelIndex = index;
        stand.levelImage = Build.Ui(level + "Image", row, 100, 75, 180, 140);
        Build.Button(stand.levelImage, stand.LoadLevel);
        stand.levelImageLock = Build.Ui("Lock", stand.levelImage, 90, 70, 60, 60);
        Build.Image(stand.levelImageLock, "level_lock");
        stand.split = Build.Ui("Split", row, 700, 0, 1400, 4);
        Build.Image(stand.split, "split");
        for (int i = 0; i < 2; i++)
        {
            // Goal 0 is named Item1 and goal 1 Clock.
            GameObject goal = Build.Ui(level + (i == 0 ? "Item1" : "Clock"), row, 400 + i * 300, 75, 140, 140);
            StandItemController item = goal.AddComponent<StandItemController>();
            // The cast gives the conditional a UnityAction type, since method groups alone have
            // none.
            Build.Button(goal, i == 0 ? (UnityAction)item.LoadLevel : item.LoadLevelWithTimer);
            item.CompletedItemSprite = Build.Art("goal_done", 140, 140);
            item.LockImage = Build.Ui("Lock", goal, 70, 70, 60, 60);
            Build.Image(item.LockImage, "level_lock");
            item.Particle = Build.Inactive(Build.Ui("Particle", goal, 70, 70, 140, 140));
            // Only the clock goal goes past this point and gets the 120 time, the clock image and
            // its completed sprite.
            if (i == 0) continue;
            item.time = 120;
            item.ClockImage = Build.Ui("ClockImage", goal, 110, 110, 40, 40);
            Build.Image(item.ClockImage, "clock");
            item.CompletedClockSprite = Build.Art("clock_done", 40, 40);
        }
    }

    /// <summary>The rate dialog that AppController.CheckRateDialog opens (inactive until then).</summary>
    public static GameObject RatePanel(GameObject canvas)
    {
        // This helper is public and returns the panel, which starts inactive.
        GameObject panel = Build.Inactive(Build.Panel("RatePanel", canvas));
        RatePanelManager rate = panel.AddComponent<RatePanelManager>();
        rate.Panel = Build.Ui("Window", panel, 960, 540, 1000, 600);
        Build.Image(rate.Panel, "panel_frame");
        rate.TextRate = Build.Ui("TextRate", rate.Panel, 500, 400, 900, 200);
        Build.Text(rate.TextRate, string.Empty);
        rate.ButtonRate = Build.Ui("ButtonRate", rate.Panel, 300, 120, 300, 100);
        Build.Button(rate.ButtonRate, rate.Rate);
        rate.ButtonRateLater = Build.Ui("ButtonRateLater", rate.Panel, 700, 120, 300, 100);
        Build.Button(rate.ButtonRateLater, rate.CloseDialog);
        // Labels go onto the two buttons with empty text.
        Build.Text(Build.Ui("Text", rate.ButtonRate, 150, 50, 300, 100), string.Empty);
        Build.Text(Build.Ui("Text", rate.ButtonRateLater, 150, 50, 300, 100), string.Empty);
        panel.AddComponent<PanelFadeAnimationScript>();
        return panel;
    }
}
