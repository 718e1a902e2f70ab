// Stand-in for the Google Mobile Ads Unity plugin's GoogleMobileAds.Api.InterstitialAd, legacy 3.x/4.x API (third-party library; not rebuilt, plain working replacement: no network, every ad loads and shows).
using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A full-screen ad. LoadAd raises OnAdLoaded on the next frame (OnAdFailedToLoad when the
    /// setting ADS_FAIL names this ad unit or says "all"). Show() on a loaded ad prints
    /// "[Ad] interstitial &lt;unit id&gt; shown" and raises OnAdOpening on the next frame and OnAdClosed
    /// on the frame after; the ad is then used up. Destroy() drops the ad and its pending events.
    /// </summary>
    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;
        private bool destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            if (destroyed) return;
            loaded = false;
            AdService.Load(this, adUnitId, () =>
            {
                loaded = true;
                if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
            }, e => { if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, e); });
        }

        public bool IsLoaded()
        {
            return loaded && !destroyed;
        }

        public void Show()
        {
            if (!IsLoaded()) return;
            loaded = false;
            Console.WriteLine("[Ad] interstitial " + adUnitId + " shown");
            AdService.Later(this, 1, () => { if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty); });
            AdService.Later(this, 2, () => { if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty); });
        }

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
            AdService.Drop(this);
        }
    }
}
