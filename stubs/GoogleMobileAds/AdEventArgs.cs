// Stand-in for the Google Mobile Ads Unity plugin's event arguments, legacy 3.x/4.x API (third-party library; not rebuilt, plain working replacement written from the game's calls).
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    /// <summary>The reward of a watched rewarded video.</summary>
    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }
}
