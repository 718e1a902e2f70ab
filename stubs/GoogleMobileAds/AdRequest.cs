// Stand-in for the Google Mobile Ads Unity plugin's GoogleMobileAds.Api.AdRequest, legacy 3.x/4.x API (third-party library; not rebuilt, plain working replacement written from the game's calls).
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        // The stand-in ad service serves every request alike, so the request keeps nothing.
        private AdRequest()
        {
        }

        public class Builder
        {
            public Builder()
            {
                TestDevices = new List<string>();
                Keywords = new List<string>();
            }

            // Public here: the game reads their Count (internal in the published plugin).
            public List<string> TestDevices { get; private set; }
            public List<string> Keywords { get; private set; }

            public Builder AddTestDevice(string deviceId)
            {
                TestDevices.Add(deviceId);
                return this;
            }

            public Builder AddKeyword(string keyword)
            {
                if (!Keywords.Contains(keyword)) Keywords.Add(keyword);
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
