// Stand-in for the Google Mobile Ads Unity plugin's GoogleMobileAds.Api.MobileAds, legacy 3.x/4.x API (third-party library; not rebuilt, plain working replacement written from the game's calls).
namespace GoogleMobileAds.Api
{
    public class MobileAds
    {
        /// <summary>Nothing to set up: the stand-in ad service needs no SDK start.</summary>
        public static void Initialize(string appId)
        {
        }
    }
}
