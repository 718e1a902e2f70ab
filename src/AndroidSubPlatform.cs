/// <summary>
/// The Android store a build is made for; it picks store links, ad units and promo targets.
/// </summary>
public enum AndroidSubPlatform
{
    GooglePlay,
    SamsungGalaxyApps,
    Amazon,
    AmazonUnderground
}
