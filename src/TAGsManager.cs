/*
 * Serves app settings by key from Firebase Remote Config, with a local table of defaults as a
 * fallback. Start builds the defaults, checks Firebase dependencies and, if they are available,
 * registers the defaults and starts a fetch. A successful fetch is activated and sets
 * isConfigFetched, after which Update starts a new fetch once the last one is over 12 hours old.
 * getTAGsValue reads the remote value while Firebase is up and uses GetDefaultValue otherwise, or
 * when the remote value is empty.
 */
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using UnityEngine;
using Firebase.RemoteConfig;
using Firebase;
using Firebase.Analytics;
using hdoplatform.domain;

public class TAGsManager : MonoBehaviour {

	/// <summary>
	/// Lookups use each constant's string value, which does not always match the field name, as
	/// with HintTimeout.
	/// </summary>
	public static String TAGs_IS_LOADED = "TAGs_IS_LOADED";

	public static String iap_PreviewHintPackSize = "iap_PreviewHintPackSize";
	public static String feature_PreviewHint_InitialCount = "feature_PreviewHint_InitialCount";
	public static String feature_PreviewHint_DefaultRewards = "feature_PreviewHint_DefaultRewards";
	public static String feature_ScenesBetweenADs = "feature_ScenesBetweenADs";
	public static String feature_HintTimeout = "HintTimeout";
	public static String feature_ADsTestDeviceIDs = "ADsTestDeviceIDs";
	public static String feature_AdmobAndroidID = "AdmobAndroidID";
	public static String feature_AdmobAndroidHighID = "AdmobAndroidHighID";
	public static String feature_AdMobKeywords = "AdMobKeywords";

	public static String feature_ScenesBetweenRateDialog = "feature_ScenesBetweenRateDialog";
	public static String feature_RateURL = "feature_RateURL";

	public static String feature_PhotoHintGiftLevels = "feature_PhotoHintGiftLevels";
	public static String feature_PhotoHintGiftCount = "feature_PhotoHintGiftCount";
	public static String feature_TestID = "feature_TestID";

	public static String openAllScenes = "openAllScenes";

    /// <summary>
    /// Used both in the preview-hint pack's purchase default and in its separate Size key.
    /// </summary>
    public static int iap_PreviewHintPackDefaultSize = 10;

	public static string promo_startPromoSessionCount = "promo_startPromoSessionCount";
	public static string promo_sessionsBetweenPromo = "promo_sessionsBetweenPromo";
	public static string promo_timeBetweenPromo = "promo_timeBetweenPromo";
	public static string promo_applicationIDForPromo = "promo_applicationIDForPromo";

	/// <summary>
	/// Both flags are written from task continuations, which may run off Unity's main thread, and
	/// are read in Update.
	/// </summary>
	private bool firebaseIsInitialized = false;
	private bool isConfigFetched = false;
	/// <summary>
	/// Values are strings held as object; GetDefaultValue returns them through ToString.
	/// </summary>
	private Dictionary<string, object> _defaultValues = new Dictionary<string, object>();

	// Use this for initialization
	void Start () {
		// Building the defaults before the dependency check means GetDefaultValue works even if
		// Firebase turns out to be unavailable.
		AddDefaultValues ();
		Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => 
		{
			// If the check itself faulted, task.Result throws inside the continuation and
			// firebaseIsInitialized stays false.
			var dependencyStatus = task.Result;
			if (dependencyStatus == Firebase.DependencyStatus.Available)
			{
				// Set a flag here indicating that Firebase is ready to use by your
				// application.
				firebaseIsInitialized = true;
				FirebaseRemoteConfig.SetDefaults(_defaultValues);
				InitializeFirebaseComponents ();
			}
			else
			{
				UnityEngine.Debug.LogError(System.String.Format(
					"Could not resolve all Firebase dependencies: {0}", dependencyStatus));
				firebaseIsInitialized = false;
				// Firebase Unity SDK is not safe to use here.
			}
		});
	}

	void Update() {
		if (firebaseIsInitialized && isConfigFetched) {
			// Hours since the last fetch; the fetch time is in UTC.
			double hoursSinceFetch = (DateTime.UtcNow.Subtract (FirebaseRemoteConfig.Info.FetchTime)).TotalHours;
			// Refetches once more than 12 hours have passed.
			if ((float)hoursSinceFetch > 12) {
				// Clearing the flag first stops Update from starting another fetch every frame
				// while this one is pending.
				isConfigFetched = false;
				InitializeFirebaseComponents ();
			}
		}
	}

	void InitializeFirebaseComponents() {
		// Parallelize asynchronous Firebase component initialization using WhenAll().
		System.Threading.Tasks.Task.WhenAll(new Task[] {
			InitializeRemoteConfig()
		}).ContinueWith(task => {
			// A failed fetch (no network, say) activates nothing and leaves the refetch timer off,
			// so it is not retried at once; the values in use stay.
			if (task.IsFaulted) {
				return;
			}
			// Fetched values take effect only on activation, and the flag set afterwards lets
			// Update measure the age from FetchTime.
			FirebaseRemoteConfig.ActivateFetched ();
			isConfigFetched = true;
		});
	}
		
	Task InitializeRemoteConfig() {
		// A zero cache expiration sends each fetch to the server; the 12-hour limit is kept by
		// Update instead.
		Task fetchTask = FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero);
		return fetchTask;
	}
		
	/// <summary>
	/// Dictionary.Add throws on a repeated key, so every key here must be distinct and this must
	/// run only once per instance.
	/// </summary>
	private void AddDefaultValues() {
		_defaultValues.Add(HdoPurchasing.IapId_FastHint, "FastHint:Ever");
		_defaultValues.Add(HdoPurchasing.IapId_UnlockNoAds, "UnlockNoAds:Ever");
		_defaultValues.Add(HdoPurchasing.IapId_Skip, "Skip:Ever");
		_defaultValues.Add(HdoPurchasing.IapId_GoldMaster, "FastHint:Ever, Skip:Ever, UnlockNoAds:Ever, PreviewHint:Ever");
		_defaultValues.Add(HdoPurchasing.IapId_LikeABoss, "FastHint:Ever, Skip:Ever, UnlockNoAds:Ever, PreviewHint:50");
		_defaultValues.Add(HdoPurchasing.IapId_PreviewHintPack, "PreviewHint:" + iap_PreviewHintPackDefaultSize);
		_defaultValues.Add(HdoPurchasing.IapId_PreviewHintPack + "Size", iap_PreviewHintPackDefaultSize.ToString ());

		_defaultValues.Add(HdoPlayer.FeatureId_PreviewHint + "_InitialCount", "3");

		_defaultValues.Add(HdoPlayer.FeatureId_PreviewHint + "_DefaultRewards", "0");

		_defaultValues.Add(feature_ScenesBetweenADs, "0");
		_defaultValues.Add(feature_ADsTestDeviceIDs, "TEST_DEVICE_ID");

		_defaultValues.Add (feature_HintTimeout, "30");

		// Only Android sub-platforms get ad unit and rate URL defaults, and macOS gets only a rate
		// URL; on other platforms those keys have no default and GetDefaultValue returns null.
		if (Application.platform == RuntimePlatform.Android) {
			if (AppController.Instance.subPlatform.Equals (AndroidSubPlatform.GooglePlay)) {
				_defaultValues.Add (feature_AdmobAndroidID, "ADMOB_GOOGLEPLAY_AD_UNIT_ID");
				_defaultValues.Add (feature_AdmobAndroidHighID, "ADMOB_GOOGLEPLAY_HIGH_AD_UNIT_ID");
				_defaultValues.Add (feature_RateURL, "market://details?id=" + Application.identifier);
			} else if (AppController.Instance.subPlatform.Equals (AndroidSubPlatform.SamsungGalaxyApps)) {
				_defaultValues.Add (feature_AdmobAndroidID, "ADMOB_SAMSUNG_AD_UNIT_ID");
				_defaultValues.Add (feature_AdmobAndroidHighID, "ADMOB_SAMSUNG_HIGH_AD_UNIT_ID");
				_defaultValues.Add (feature_RateURL, "samsungapps://ProductDetail/" + Application.identifier);
			} else if (AppController.Instance.subPlatform.Equals (AndroidSubPlatform.Amazon)) {
				_defaultValues.Add (feature_AdmobAndroidID, "ADMOB_AMAZON_AD_UNIT_ID");
				_defaultValues.Add (feature_AdmobAndroidHighID, "ADMOB_AMAZON_HIGH_AD_UNIT_ID");
				_defaultValues.Add (feature_RateURL, "amzn://apps/android?p=" + Application.identifier);
			} else if (AppController.Instance.subPlatform.Equals (AndroidSubPlatform.AmazonUnderground)) {
				// AmazonUnderground uses the same values as Amazon.
				_defaultValues.Add (feature_AdmobAndroidID, "ADMOB_AMAZON_AD_UNIT_ID");
				_defaultValues.Add (feature_AdmobAndroidHighID, "ADMOB_AMAZON_HIGH_AD_UNIT_ID");
				_defaultValues.Add (feature_RateURL, "amzn://apps/android?p=" + Application.identifier);
			}
		} else if (Application.platform == RuntimePlatform.OSXPlayer) {
			_defaultValues.Add(feature_RateURL, "https://itunes.apple.com/us/app/your-app/idYOUR_APP_ID?mt=12");
		}

		_defaultValues.Add(feature_ScenesBetweenRateDialog, "5");

		_defaultValues.Add(feature_PhotoHintGiftCount, "3");
		_defaultValues.Add (feature_PhotoHintGiftLevels, "5,14");
		_defaultValues.Add (feature_TestID, "TEST_ID ");
		_defaultValues.Add (feature_AdMobKeywords, "");

		_defaultValues.Add (openAllScenes, "NO");

		_defaultValues.Add (promo_startPromoSessionCount, "2");
		_defaultValues.Add (promo_sessionsBetweenPromo, "2");
		_defaultValues.Add (promo_timeBetweenPromo, "12");
		_defaultValues.Add (promo_applicationIDForPromo, "com.zenvozo.timetrap,com.zenvozo.hiddenobjectgames.loveromance,com.zenvozo.holmes,com.zenvozo.zombies,com.zenvozo.hiddenobjectadventure.aroundtheworld");
	}
		
	public string getTAGsValue(string key) {
		string value = string.Empty;
		if (firebaseIsInitialized) {
			value = FirebaseRemoteConfig.GetValue(key).StringValue;
			// An empty remote string counts as unset, so remote config cannot replace a default
			// with an empty value; a key with neither value yields null.
			if (value == string.Empty) {
				value = GetDefaultValue (key);
			}
			UnityEngine.Debug.Log ("TIMETRAP TAGsManager : TAGs was loaded | currTAG:key = " + value + ":" + key);
			return value;
		} else {
			// Before Firebase is ready, every read goes straight to the local table.
			return GetDefaultValue (key);
		}
	}
		
	private string GetDefaultValue(string key) {
		UnityEngine.Debug.Log ("TIMETRAP TAGsManager : TAGs not updated -> load default");
		object value;
		if (_defaultValues.TryGetValue (key, out value)) {
			UnityEngine.Debug.Log ("TIMETRAP TAGsManager : _defaultValues | currTAG:key = " + value + ":" + key);
			return value.ToString();
		} else {
			UnityEngine.Debug.Log ("ERROR : TIMETRAP TAGsManager : getTAGsValue - " + key + " - no such key in _defaultValues");
			return null;
		}
	}
} 
