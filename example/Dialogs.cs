using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The offer and shop dialogs of a level's dialog canvas, and the instant hint bonus prefab that
/// scene 0 gives AppController. Each dialog is a full-screen panel with its fade
/// (PanelFadeAnimationScript), whose first child is the window.
/// </summary>
static partial class Scenes
{
    /// <summary>
    /// GameButtonsPanel.DialogGO and GameButtonsScrollBar.DialogGO, "SuggestDialog": the offer of a
    /// rewarded video for the fast hint, preview hints or a skip (SuggestDialogManager);
    /// "WatchButton" shows the video, "CloseOfferButton" closes it.
    /// </summary>
    public static GameObject OfferDialog(GameObject canvas)
    {
        GameObject dialog = Dialog("SuggestDialog", canvas);
        GameObject window = dialog.transform.GetChild(0).gameObject;
        SuggestDialogManager offer = dialog.AddComponent<SuggestDialogManager>();
        offer.TitleText = Build.Text(Build.Ui("Title", window, 500, 520, 900, 80), string.Empty, 50);
        offer.MessageText = Build.Text(Build.Ui("Message", window, 500, 330, 900, 200), string.Empty);
        GameObject watch = Build.Ui("WatchButton", window, 500, 110, 400, 110);
        Build.Button(watch, offer.WatchVideo);
        offer.WatchButtonText = Build.Text(Build.Panel("Text", watch), string.Empty);
        CloseButton("CloseOfferButton", dialog);
        return dialog;
    }

    /// <summary>
    /// GameButtonsPanel.ShopGO, "ShopPanel": ShopPanelManager puts a ShopItemScript row per product
    /// into "ShopItems"; "CloseShopButton" closes it.
    /// </summary>
    public static GameObject ShopPanel(GameObject canvas)
    {
        GameObject shop = Dialog("ShopPanel", canvas);
        GameObject window = shop.transform.GetChild(0).gameObject;
        ShopPanelManager manager = shop.AddComponent<ShopPanelManager>();
        GameObject items = Build.Ui("ShopItems", window, 500, 290, 900, 540);
        GridLayoutGroup grid = items.AddComponent<GridLayoutGroup>();
        grid.cellSize = new Vector2(900, 85);
        manager.itemsContent = items.transform;
        manager.prices = new[] { "$1.99", "$2.99", "$1.99", "$4.99", "$3.99", "$0.99" };

        GameObject row = new GameObject("ShopItem", typeof(RectTransform));
        ShopItemScript item = row.AddComponent<ShopItemScript>();
        item.Background = Build.Panel("Background", row);
        Build.Image(item.Background, "shop_row");
        item.IconImage = Build.Ui("Icon", row, 40, 40, 70, 70);
        Build.Image(item.IconImage, null);
        item.Name = Build.Ui("Name", row, 300, 60, 400, 40);
        Build.Text(item.Name, string.Empty, 30);
        item.Description = Build.Ui("Description", row, 400, 20, 600, 40);
        Build.Text(item.Description, string.Empty, 20);
        item.Price = Build.Ui("Price", row, 820, 40, 140, 60);
        Build.Text(item.Price, string.Empty);
        item.PurchasedMark = Build.Inactive(Build.Ui("PurchasedMark", row, 820, 40, 60, 60));
        Build.Image(item.PurchasedMark, "purchased");
        manager.shopItemPrefab = Build.Prefab(row);
        CloseButton("CloseShopButton", shop);
        return shop;
    }

    /// <summary>
    /// AppController.instantHintBonusPanelPrefab: the once-per-install instant hint bonus
    /// (HintBonusPanelManager, set to offer the instant hint), which GameButtonsPanel.Hits puts on
    /// "DialogCanvas"; "DownloadButton" opens the promoted game's store page, "CloseBonusButton"
    /// closes it.
    /// </summary>
    public static GameObject InstantHintBonusPrefab()
    {
        GameObject dialog = new GameObject("InstantHintBonusDialog", typeof(RectTransform));
        RectTransform rect = dialog.GetComponent<RectTransform>();
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        Build.Image(dialog, "dim").color = new Color(0, 0, 0, 0.5f);
        GameObject window = Build.Ui("BonusWindow", dialog, 960, 540, 1000, 600);
        Build.Image(window, "dialog_frame");
        HintBonusPanelManager bonus = dialog.AddComponent<HintBonusPanelManager>();
        bonus.showInstantHintBonusDialog = true;
        bonus.titleText = Build.Text(Build.Ui("Title", window, 500, 520, 900, 80), string.Empty, 50).gameObject;
        bonus.description1Text = Build.Text(Build.Ui("Description", window, 600, 330, 700, 200), string.Empty).gameObject;
        bonus.iconImage = Build.Image(Build.Ui("Icon", window, 130, 330, 200, 200), null).gameObject;
        bonus.iconSprites = new Sprite[10];
        for (int i = 0; i < bonus.iconSprites.Length; i++)
            bonus.iconSprites[i] = Build.Art("promo_icon_" + i, 200, 200);
        Build.Button(Build.Ui("DownloadButton", window, 500, 110, 400, 110), bonus.DownloadButton);
        Build.Button(Build.Ui("CloseBonusButton", window, 960, 560, 80, 80), bonus.CloseButton);
        return Build.Prefab(dialog);
    }

    /// <summary>An inactive full-screen dialog that dims what is under it, with its window and fade.</summary>
    static GameObject Dialog(string name, GameObject canvas)
    {
        GameObject dialog = Build.Inactive(Build.Panel(name, canvas));
        Build.Image(Build.Ui("Window", dialog, 960, 540, 1000, 600), "dialog_frame");
        Build.Image(dialog, "dim").color = new Color(0, 0, 0, 0.5f);
        dialog.AddComponent<PanelFadeAnimationScript>();
        dialog.AddComponent<MenuButtons>();
        return dialog;
    }

    /// <summary>The window's close button (MenuButtons.BackButton with the dialog, as the Inspector sets it).</summary>
    static void CloseButton(string name, GameObject dialog)
    {
        MenuButtons menu = dialog.GetComponent<MenuButtons>();
        Build.Button(Build.Ui(name, dialog.transform.GetChild(0).gameObject, 960, 560, 80, 80), () => menu.BackButton(dialog));
    }
}
