/// <summary>
/// In-app product IDs. They are also the remote-config keys whose values list what each product
/// grants (TAGsManager).
/// </summary>
public static class HdoPurchasing
{
    public const string IapId_FastHint = "fast_hint";
    public const string IapId_UnlockNoAds = "unlock_no_ads";
    public const string IapId_Skip = "skip";
    public const string IapId_GoldMaster = "gold_master";
    public const string IapId_LikeABoss = "like_a_boss";
    public const string IapId_PreviewHintPack = "preview_hint_pack";
}
