/*
 * Stores each feature as a PlayerPrefs int, so a missing key reads as 0 and its flag as off. The
 * preview-hint count is seeded on its first read from a remote-config value, read through
 * TAGsManager under the key plus "_InitialCount". AddPreviewHint and TakePreviewHint both read the
 * count through that getter, so the seeding happens before either changes it.
 */
using UnityEngine;

namespace hdoplatform.domain
{
    /// <summary>
    /// The player's features, kept in PlayerPrefs: the preview-hint count and the paid features,
    /// which stay off until granted.
    /// </summary>
    public class HdoPlayer
    {
        public static string FeatureId_PreviewHint = "feature_PreviewHint";

        public int FeaturePreviewHint
        {
            get
            {
                if (!PlayerPrefs.HasKey(FeatureId_PreviewHint))
                {
                    int initialCount;
                    // A remote value that does not parse as an integer falls back to 3.
                    if (!int.TryParse(AppController.Instance.TAGsManager.getTAGsValue(FeatureId_PreviewHint + "_InitialCount"), out initialCount))
                        initialCount = 3;
                    // Saved at once, so the remote value is read only until the key exists.
                    PlayerPrefs.SetInt(FeatureId_PreviewHint, initialCount);
                }
                return PlayerPrefs.GetInt(FeatureId_PreviewHint);
            }
        }

        public bool FeatureFastHint
        {
            get { return PlayerPrefs.GetInt("FeatureFastHint") == 1; }
            set { PlayerPrefs.SetInt("FeatureFastHint", value ? 1 : 0); }
        }

        public bool FeatureSkip
        {
            get { return PlayerPrefs.GetInt("FeatureSkip") == 1; }
            set { PlayerPrefs.SetInt("FeatureSkip", value ? 1 : 0); }
        }

        public bool FeatureUnlockNoAds
        {
            get { return PlayerPrefs.GetInt("FeatureUnlockNoAds") == 1; }
            set { PlayerPrefs.SetInt("FeatureUnlockNoAds", value ? 1 : 0); }
        }

        public void AddPreviewHint(int count)
        {
            // Going through the getter means adding 5 before any read gives 3 + 5 = 8 with the
            // default.
            PlayerPrefs.SetInt(FeatureId_PreviewHint, FeaturePreviewHint + count);
        }

        public void TakePreviewHint(int count)
        {
            // Clamped at zero: with 2 left, taking 3 stores 0, not -1.
            PlayerPrefs.SetInt(FeatureId_PreviewHint, Mathf.Max(0, FeaturePreviewHint - count));
        }
    }
}
