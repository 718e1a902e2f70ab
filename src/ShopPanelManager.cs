using System.Collections.Generic;
using hdoplatform.domain;
using UnityEngine;

/// <summary>
/// The shop dialog: one ShopItemScript row per product, marked when the player owns it.
/// </summary>
public class ShopPanelManager : MonoBehaviour
{
    public GameObject shopItemPrefab;   // a row with ShopItemScript
    public Transform itemsContent;      // the rows' parent, e.g. a scroll view's content
    public string[] prices;             // shown price of each product, in the order of productIDs

    // Product, name and description (language keys), icon (Images/IAPIcons/<id>).
    private static readonly string[] productIDs = {
        HdoPurchasing.IapId_FastHint,
        HdoPurchasing.IapId_UnlockNoAds,
        HdoPurchasing.IapId_Skip,
        HdoPurchasing.IapId_GoldMaster,
        HdoPurchasing.IapId_LikeABoss,
        HdoPurchasing.IapId_PreviewHintPack
    };
    private static readonly string[] productNames = {
        "Instant Hint",
        "No Ads",
        "Skip level",
        "Gold Master",
        "Like a Boss",
        "Preview Hints pack"
    };
    private static readonly string[] productDescriptions = {
        "Hints without waiting, forever",
        "Play without ads",
        "Skip any level",
        "Instant Hint, Skip level, No Ads and unlimited Preview Hints",
        "Instant Hint, Skip level, No Ads and 50 Preview Hints",
        "A pack of Preview Hints"
    };

    private List<ShopItemScript> rows = new List<ShopItemScript>();

    /// <summary>
    /// Shows the dialog with its rows; the rows are made on the first opening and their marks
    /// refreshed on each one. The caller starts the fade-in (PanelFadeAnimationScript).
    /// </summary>
    public void OpenShopDialog()
    {
        HdoUtils.HdoDebugOut("ShopPanelManager : OpenShopDialog");

        for (int i = 0; i < productIDs.Length; i++)
        {
            if (rows.Count <= i)
            {
                GameObject row = Instantiate(shopItemPrefab);
                row.name = productIDs[i];
                row.transform.SetParent(itemsContent, false);
                rows.Add(row.GetComponent<ShopItemScript>());
            }
            string price = (prices != null && i < prices.Length) ? prices[i] : string.Empty;
            rows[i].SetupShopItem(IsPurchased(productIDs[i]), productIDs[i],
                LanguageController.Instance.GetString(productNames[i]),
                LanguageController.Instance.GetString(productDescriptions[i]),
                price, productIDs[i]);
        }
        // Shown after the rows are made, so the panel's fade (PanelFadeAnimationScript), which
        // wakes on the first showing, counts them.
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Whether the player owns what the product gives for ever. The bundles count as owned when all
    /// three lasting features are; the preview hint pack can always be bought again.
    /// </summary>
    private bool IsPurchased(string productID)
    {
        HdoPlayer player = AppController.Instance.hdoPlayer;
        if (productID == HdoPurchasing.IapId_FastHint)
        {
            return player.FeatureFastHint;
        }
        if (productID == HdoPurchasing.IapId_UnlockNoAds)
        {
            return player.FeatureUnlockNoAds;
        }
        if (productID == HdoPurchasing.IapId_Skip)
        {
            return player.FeatureSkip;
        }
        if (productID == HdoPurchasing.IapId_GoldMaster || productID == HdoPurchasing.IapId_LikeABoss)
        {
            return player.FeatureFastHint && player.FeatureSkip && player.FeatureUnlockNoAds;
        }
        return false;
    }
}
