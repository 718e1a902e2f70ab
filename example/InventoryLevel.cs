using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The inventory level "Lock" (build index 6): a find phase, then the tray (RepositoryCatcher).
/// </summary>
static partial class Scenes
{
    /// <summary>
    /// The find-objects level with a tray: the needed Oiler flies to the tray's free cell when
    /// found; the silver key (TransformKeys) waits in the other cell. Once nothing is left to find,
    /// both are dragged onto their places (PlaceKeysController) over the lock; the key swaps the
    /// lock's images (keysilver, lock2), and with both placed the "end" frames play and the end
    /// dialog opens (RepositoryCatcher.LockEnd), not EndGame's timer.
    /// </summary>
    static void Lock()
    {
        GameObject items;
        LevelGui gui;
        GameLogicFind find = FindLevel("Lock", out items, out gui);
        find.GetComponent<EndGame>().readyToShowEndscreen = false;
        // Places are found by their localPosition from the art's top-left corner
        // (TransformKeys.CheckDistance), as the generated items are laid out.
        items.GetComponent<RectTransform>().pivot = new Vector2(0, 1);
        string[] names = { "Horseshoe", "Bell", "Lantern", "Chain", "Coin", "Anvil" };
        float[] x = { 250, 550, 1450, 1700, 300, 1650 };
        float[] y = { 850, 300, 850, 300, 550, 580 };
        for (int i = 0; i < names.Length; i++)
            find.allActiveItems.Add(FindItem(items, names[i], names[i].ToLower(), x[i], y[i]));
        find.firstElements.AddRange(find.allActiveItems.GetRange(0, 4));

        LevelArt(items, "lock", 960, 560, 300, 360, 1);
        LevelArt(items, "lock2", 960, 560, 300, 360, 0);
        LevelArt(items, "keysilver", 960, 480, 140, 140, 0);
        GameObject end = LevelArt(items, "end", 960, 540, 600, 400, 0);
        AnimatedItemController frames = end.AddComponent<AnimatedItemController>();
        frames.isLooped = false;
        for (int i = 1; i <= 3; i++)
        {
            frames.animationSpritesList.Add(Build.Art("end" + i, 600, 400));
            frames.frameDelayList.Add(20);
        }

        // The tray lies over the word panel (GUIPanelResizer gives both one place).
        GameObject tray = BarElement("RepositoryPanel", gui.canvas, 0, 360, 70);
        tray.transform.SetSiblingIndex(gui.taskPanel.transform.GetSiblingIndex() + 1);
        tray.AddComponent<GridLayoutGroup>().cellSize = new Vector2(60, 60);
        gui.resizer.RepositoryPanel = tray;
        RepositoryCatcher catcher = Build.Add<RepositoryCatcher>(tray);
        // A collider would send the tray's OnMouse messages; the scene's EventTrigger does here.
        EventTrigger trigger = tray.AddComponent<EventTrigger>();
        TransformKeys.AddEventTriggerListener(trigger, EventTriggerType.PointerDown, data => catcher.OnMouseDown());
        TransformKeys.AddEventTriggerListener(trigger, EventTriggerType.PointerUp, data => catcher.OnMouseUp());
        TransformKeys.AddEventTriggerListener(trigger, EventTriggerType.PointerEnter, data => catcher.OnMouseEnter());

        GameObject oiler = FindItem(items, "Oiler", "oiler", 1400, 450);
        oiler.tag = "key";
        TransNeedEl need = oiler.AddComponent<TransNeedEl>();
        need.repoID = "Oiler";
        need.enabled = false;
        // What sits in a place is checked by its TransformKeys' repoID (CheckKeysAtPosition).
        TransformKeys oilerKey = oiler.AddComponent<TransformKeys>();
        oilerKey.repoID = "Oiler";
        oilerKey.enabled = false;
        find.needItems.Add(oiler);
        GameObject oilerCell = Build.Ui("Cell0", tray, 0, 0, 60, 60);
        find.panelUIPoint.Add(oilerCell);

        GameObject keyCell = Build.Ui("Cell1", tray, 0, 0, 60, 60);
        GameObject key = Build.Panel("key_silver", keyCell);
        RectTransform keyRect = key.GetComponent<RectTransform>();
        keyRect.anchorMin = new Vector2(0.1f, 0.1f);
        keyRect.anchorMax = new Vector2(0.9f, 0.9f);
        Build.Image(key, "key_silver");
        TransformKeys transKey = key.AddComponent<TransformKeys>();
        transKey.repoID = "key_silver";
        // A tray item counts as live by its TransNeedEl's repoID (RepositoryCatcher.repoItemsName).
        TransNeedEl keyNeed = key.AddComponent<TransNeedEl>();
        keyNeed.repoID = "key_silver";
        keyNeed.enabled = false;
        key.AddComponent<KeyElController>().waitID = "key_silver";

        catcher.repoSlots.AddRange(new[] { oilerCell, keyCell });
        catcher.repoItems.AddRange(new[] { oiler, key });
        catcher.slots.Add(Place(items, "OilPlace", "Oiler", 1130, 700));
        catcher.slots.Add(Place(items, "KeyHole", "key_silver", 960, 480));

        // The editor's level generator (its "Generate" context menu reads Art/Levels/Lock.xml).
        GenerationItems generator = Build.Add<GenerationItems>(Build.Object("Generator"));
        GameObject template = new GameObject("Item", typeof(RectTransform));
        Build.Image(template, null);
        generator.tmp = Build.Prefab(template);
        generator.canvas = items;
        generator.nameXML = "Lock";
    }

    /// <summary>Level art at (x, y) of the art, under the items, that takes no pointer.</summary>
    static GameObject LevelArt(GameObject items, string name, float x, float y, float width, float height, float alpha)
    {
        GameObject go = Build.Panel(name, items);
        RectTransform rect = go.GetComponent<RectTransform>();
        rect.anchorMin = new Vector2((x - width / 2) / 1920, (y - height / 2) / 1080);
        rect.anchorMax = new Vector2((x + width / 2) / 1920, (y + height / 2) / 1080);
        Image image = Build.Image(go, null);
        image.sprite = Build.Art(name, (int)width, (int)height);
        image.color = new Color(1, 1, 1, alpha);
        image.raycastTarget = false;
        return go;
    }

    /// <summary>A place that waits for waitID; the pointer's enter and exit reach it as OnMouse messages.</summary>
    static GameObject Place(GameObject items, string name, string waitID, float x, float y)
    {
        GameObject go = LevelArt(items, name, x, y, 160, 160, 0);
        go.GetComponent<Image>().raycastTarget = true;
        PlaceKeysController place = go.AddComponent<PlaceKeysController>();
        place.waitID = waitID;
        EventTrigger trigger = go.AddComponent<EventTrigger>();
        TransformKeys.AddEventTriggerListener(trigger, EventTriggerType.PointerEnter, data => place.OnMouseEnter());
        TransformKeys.AddEventTriggerListener(trigger, EventTriggerType.PointerExit, data => place.OnMouseExit());
        return go;
    }
}
