// Stand-in for the Google Mobile Ads Unity plugin's GoogleMobileAds.Api.RewardBasedVideoAd, legacy 3.x/4.x API (third-party library; not rebuilt, plain working replacement: no network, every ad loads and shows).
using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The one rewarded-video slot. LoadAd raises OnAdLoaded on the next frame (OnAdFailedToLoad when
    /// the setting ADS_FAIL names the ad unit or says "all"). Show() on a loaded video prints
    /// "[Ad] rewarded video shown" and raises OnAdOpening, OnAdStarted, OnAdRewarded (1 "coins") and
    /// OnAdClosed, one per frame over the next four frames; IsLoaded() is false from Show() until the
    /// next LoadAd has loaded. A new instance (without handlers) after Host.OnReset.
    /// </summary>
    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance;
        private bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        static RewardBasedVideoAd()
        {
            UnityEngine.Host.OnReset += () => { instance = null; };
        }

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null) instance = new RewardBasedVideoAd();
                return instance;
            }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            AdService.Load(this, adUnitId, () =>
            {
                loaded = true;
                if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
            }, e => { if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, e); });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[Ad] rewarded video shown");
            AdService.Later(this, 1, () => { if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty); });
            AdService.Later(this, 2, () => { if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty); });
            AdService.Later(this, 3, () =>
            {
                if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "coins", Amount = 1 });
            });
            AdService.Later(this, 4, () => { if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty); });
        }
    }
}
