/*
 * Drives the game's AdMob interstitial and rewarded video ads and logs their requests and showings
 * to Firebase Analytics. Interstitials come in three tiers; each request destroys any held
 * interstitial first, and a failed Highest load falls back to High, High to Low.
 * NortevikShowInterstitial shows a loaded tier or, failing that, loads the next level at once;
 * after a shown ad closes or is left, the SDK handlers set a flag that Update turns into the level
 * load and a cleanup. The rewarded video is preloaded from Start, shown with the reward type to
 * grant, and reloaded after each close.
 */
using System;
using System.Collections;
using UnityEngine;
using GoogleMobileAds.Api;
using hdoplatform.domain;
using Firebase.Analytics;
using UnityEngine.SceneManagement;

public class ADsManager: MonoBehaviour {
    public GameObject dialog;
    public static string TEST_AD_UNIT_ID = "ca-app-pub-0000000000000000/0000000000";

    /// <summary>
    /// Set by the interstitial close and leave handlers and cleared by Update, which then loads the
    /// level; this hands the work from the SDK callbacks to Unity's frame loop.
    /// </summary>
    private bool isInterstitialClosed = false;
    /// <summary>
    /// The SDK's shared rewarded video object, taken in Start; every rewarded call in this class
    /// goes through it, so Start must have run first.
    /// </summary>
    private RewardBasedVideoAd rewardBasedVideo;
    private InterstitialAd _InterstitialHighest;
	private InterstitialAd _InterstitialHigh;
	private InterstitialAd _InterstitialLow;

	/// <summary>
	/// Each flag turns true in its tier's load handler and false when CleanUpInterstitialAd
	/// destroys that ad; NortevikShowInterstitial and HandleInterstitialOpened read them in the
	/// order High, Low, Highest.
	/// </summary>
	private bool isHighestInterstitialLoaded = false;
	private bool isHighInterstitialLoaded = false;
	private bool isLowInterstitialLoaded = false;

    private bool isRequestInProgress = false;
	/// <summary>
	/// Set by the rewarded handler and read, then cleared, by the close handler, which grants a
	/// reward only when it is set.
	/// </summary>
	private bool isRewardedVideoWatched = false;
    /// <summary>
    /// The reward to grant on close, stored by ShowRewardedVideo before the ad is shown.
    /// </summary>
    private SuggestDialogManager.DialogType currentRewardType = SuggestDialogManager.DialogType.Default;

    /// <summary>
    /// Counts offline calls to NortevikShowInterstitial; nothing here resets it, so the analytics
    /// event at 5 is logged once per instance.
    /// </summary>
    private int noInternetConnectionCount = 0;

	void Start() {
        string appid = "ca-app-pub-0000000000000000~0000000000";

        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize(appid);
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Called when an ad request has successfully loaded.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown. This and the close handler touch the game's objects, so
        // they run on the main thread: the SDK may raise its events on another one.
        rewardBasedVideo.OnAdOpening += (sender, args) => UnityMainThreadDispatcher.Instance().Enqueue(() => HandleRewardBasedVideoOpened(sender, args));
        // Called when the ad starts to play.
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        rewardBasedVideo.OnAdClosed += (sender, args) => UnityMainThreadDispatcher.Instance().Enqueue(() => HandleRewardBasedVideoClosed(sender, args));
        // Called when the ad click caused the user to leave the application.
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

        StartCoroutine(DelayPermissionRequest());
    }

    /// <summary>
    /// Yields three fixed-update steps and then starts the first rewarded video load.
    /// </summary>
    private IEnumerator DelayPermissionRequest()
    {
        yield return new WaitForFixedUpdate();
        yield return new WaitForFixedUpdate();
        yield return new WaitForFixedUpdate();

        Debug.Log("We already have WRITE_EXTERNAL_STORAGE permission and start request rewarded video");
        RequestRewardedVideo();
    }

    /// <summary>
    /// Destroys any held interstitial when the component is disabled, so held ads are released with
    /// it.
    /// </summary>
    void OnDisable() {
        CleanUpInterstitialAd ();
    }

    /// <summary>
    /// Destroys all three interstitial slots, nulls them and clears their loaded flags; every
    /// interstitial request calls it first, so at most one interstitial is held at a time. Null
    /// slots are skipped, so a call with nothing held does nothing.
    /// </summary>
    private void CleanUpInterstitialAd()
    {
        if (_InterstitialHighest != null) {
            _InterstitialHighest.Destroy ();
			_InterstitialHighest = null;
			isHighestInterstitialLoaded = false;
		}
		if (_InterstitialHigh != null) {
			_InterstitialHigh.Destroy ();
			_InterstitialHigh = null;
			isHighInterstitialLoaded = false;
		}
		if (_InterstitialLow != null) {
			_InterstitialLow.Destroy ();
			_InterstitialLow = null;
			isLowInterstitialLoaded = false;
		}
    }

    void Update()
    {
        // Clearing the flag first means each setting of it loads the level once; the cleanup after
        // it empties the slots that HandleInterstitialClosed compares the sender against.
        if (isInterstitialClosed)
        {
            isInterstitialClosed = false;
            Debug.Log("TIMETRAP ADsManager : Invoke onCloseAction callback");
            AppController.Instance.helperCallbackLoadLevel();
            CleanUpInterstitialAd();
        }
    }

	public void RequestInterstitialHighestAd() {

        // The tag value sets how many scenes must pass between ads; if it does not parse as an
        // integer, 1 is used. For example, with a tag of "3" and ScenesPlayedFromLastAD of 2, the
        // method returns without requesting anything.
        int maxScenesBetweenAds = 0;
        if (!int.TryParse(AppController.Instance.TAGsManager.getTAGsValue(TAGsManager.feature_ScenesBetweenADs), out maxScenesBetweenAds))
            maxScenesBetweenAds = 1;
        Debug.Log("TIMETRAP DEBUG: maxScenesBetweenAds = " + maxScenesBetweenAds);
        if (AppController.Instance.ScenesPlayedFromLastAD < maxScenesBetweenAds)
        {
            Debug.Log("TIMETRAP ADsManager : NortevikShowInterstitial : ScenesPlayedFromLastAD < maxScenesBetweenAds");
            return;
        }

        string adUnitId = "ca-app-pub-0000000000000000/0000000001";
        // Debug builds always request the test unit instead of the live one.
        if (Debug.isDebugBuild)
        {
            adUnitId = TEST_AD_UNIT_ID;
        }
        if (adUnitId.Equals(string.Empty))
        {
            HdoUtils.HdoDebugError("TIMETRAP ADsManager : RequestInterstitialAd | adUnitId is empty");
            return;
        }
        Debug.Log("TIMETRAP ADsManager : RequestHighInterstitialAd with ID - " + adUnitId);

        this.CleanUpInterstitialAd();

        // Create an ad request.
        var builder = new AdRequest.Builder();
        // Test device IDs and keywords both come from tag strings; AddTestDevices and AddKeywords
        // split them.
        AddTestDevices(builder, AppController.Instance.TAGsManager.getTAGsValue(TAGsManager.feature_ADsTestDeviceIDs));
        AddKeywords(builder, AppController.Instance.TAGsManager.getTAGsValue(TAGsManager.feature_AdMobKeywords));
        // The ad created below reports loads to HandleInterstitialHighestLoaded and failures to
        // HandleInterstitialHighestFailedToLoad, which falls back to the High tier; the loaded
        // flag is set only by that load handler, not by LoadAd.
        AdRequest request = builder.Build();
        // Initialize an InterstitialAd.
        _InterstitialHighest = new InterstitialAd(adUnitId);
        // Called when an ad request has successfully loaded.
		_InterstitialHighest.OnAdLoaded += HandleInterstitialHighestLoaded;
		// Called when an ad request failed to load.
        _InterstitialHighest.OnAdFailedToLoad += HandleInterstitialHighestFailedToLoad;
        // Called when an ad is shown.
        _InterstitialHighest.OnAdOpening += HandleInterstitialOpened;
        // Called when the ad is closed.
        _InterstitialHighest.OnAdClosed += HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        _InterstitialHighest.OnAdLeavingApplication += HandleInterstitialLeftApplication;

        // Load the interstitial with the request.
        _InterstitialHighest.LoadAd(request);

        // Logs the request with the unit ID and the active scene's name and build index.
        Parameter[] parameters = new Parameter[] {
            new Parameter("AdUnitID", adUnitId),
            new Parameter(FirebaseAnalytics.ParameterLevelName, SceneManager.GetActiveScene().name),
            new Parameter(FirebaseAnalytics.ParameterLevel, (long)SceneManager.GetActiveScene().buildIndex),
        };
        FirebaseAnalytics.LogEvent ("RequestInterstitialHighestAd", parameters);
	}

	/// <summary>
	/// Works like RequestInterstitialHighestAd, with the same scene gate, but the unit ID comes
	/// from a tag and a failed load falls back to the Low tier.
	/// </summary>
	public void RequestInterstitialHighAd() {

        int maxScenesBetweenAds = 0;
        if (!int.TryParse(AppController.Instance.TAGsManager.getTAGsValue(TAGsManager.feature_ScenesBetweenADs), out maxScenesBetweenAds))
            maxScenesBetweenAds = 1;
        Debug.Log("TIMETRAP DEBUG: maxScenesBetweenAds = " + maxScenesBetweenAds);
        if (AppController.Instance.ScenesPlayedFromLastAD < maxScenesBetweenAds)
        {
            Debug.Log("TIMETRAP ADsManager : NortevikShowInterstitial : ScenesPlayedFromLastAD < maxScenesBetweenAds");
            return;
        }

        string adUnitId = AppController.Instance.TAGsManager.getTAGsValue(TAGsManager.feature_AdmobAndroidHighID);
		if (Debug.isDebugBuild) {
			adUnitId = TEST_AD_UNIT_ID;
		}
        if (adUnitId.Equals(string.Empty))
        {
            HdoUtils.HdoDebugError("TIMETRAP ADsManager : RequestInterstitialAd | adUnitId is empty");
            return;
        }
        Debug.Log("TIMETRAP ADsManager : RequestHighInterstitialAd with ID - " + adUnitId);

		this.CleanUpInterstitialAd();

        // Create an ad request.
        var builder = new AdRequest.Builder();
        AddTestDevices(builder, AppController.Instance.TAGsManager.getTAGsValue(TAGsManager.feature_ADsTestDeviceIDs));
        AddKeywords(builder, AppController.Instance.TAGsManager.getTAGsValue(TAGsManager.feature_AdMobKeywords));
        AdRequest request = builder.Build();
        // Initialize an InterstitialAd.
		_InterstitialHigh = new InterstitialAd(adUnitId);
        // Called when an ad request has successfully loaded.
		_InterstitialHigh.OnAdLoaded += HandleInterstitialHighLoaded;
		// Called when an ad request failed to load.
		_InterstitialHigh.OnAdFailedToLoad += HandleInterstitialHighFailedToLoad;
        // Called when an ad is shown.
        _InterstitialHigh.OnAdOpening += HandleInterstitialOpened;
        // Called when the ad is closed.
        _InterstitialHigh.OnAdClosed += HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        _InterstitialHigh.OnAdLeavingApplication += HandleInterstitialLeftApplication;

        // Load the interstitial with the request.
		_InterstitialHigh.LoadAd(request);

        Parameter[] parameters = new Parameter[] {
            new Parameter("AdUnitID", adUnitId),
            new Parameter(FirebaseAnalytics.ParameterLevelName, SceneManager.GetActiveScene().name),
            new Parameter(FirebaseAnalytics.ParameterLevel, (long)SceneManager.GetActiveScene().buildIndex),
        };
        FirebaseAnalytics.LogEvent ("RequestInterstitialHighAd", parameters);
    }

	/// <summary>
	/// Last tier of the fallback chain: no scene gate, the unit ID comes from a tag, and a failed
	/// load only cleans up, so no further request follows from it.
	/// </summary>
	public void RequestInterstitialLowAd() {
        string adUnitId = AppController.Instance.TAGsManager.getTAGsValue(TAGsManager.feature_AdmobAndroidID);
		if (Debug.isDebugBuild) {
			adUnitId = TEST_AD_UNIT_ID;
		}
        if (adUnitId.Equals(string.Empty))
        {
            HdoUtils.HdoDebugError("TIMETRAP ADsManager : RequestInterstitialAd | adUnitId is empty");
            return;
        }
        Debug.Log("TIMETRAP ADsManager : RequestLowInterstitialAd with ID - " + adUnitId);

		this.CleanUpInterstitialAd();

        // Create an ad request.
        var builder = new AdRequest.Builder();
        AddTestDevices(builder, AppController.Instance.TAGsManager.getTAGsValue(TAGsManager.feature_ADsTestDeviceIDs));
        AddKeywords(builder, AppController.Instance.TAGsManager.getTAGsValue(TAGsManager.feature_AdMobKeywords));
        AdRequest request = builder.Build();
        // Initialize an InterstitialAd.
		_InterstitialLow = new InterstitialAd(adUnitId);
        // Called when an ad request has successfully loaded.
		_InterstitialLow.OnAdLoaded += HandleInterstitialLoaded;
		// Called when an ad request failed to load.
		_InterstitialLow.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        // Called when an ad is shown.
        _InterstitialLow.OnAdOpening += HandleInterstitialOpened;
        // Called when the ad is closed.
        _InterstitialLow.OnAdClosed += HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        _InterstitialLow.OnAdLeavingApplication += HandleInterstitialLeftApplication;

        // Load the interstitial with the request.
		_InterstitialLow.LoadAd(request);

        Parameter[] parameters = new Parameter[] {
            new Parameter("AdUnitID", adUnitId),
            new Parameter(FirebaseAnalytics.ParameterLevelName, SceneManager.GetActiveScene().name),
            new Parameter(FirebaseAnalytics.ParameterLevel, (long)SceneManager.GetActiveScene().buildIndex),
        };
        FirebaseAnalytics.LogEvent ("RequestInterstitialLowAd", parameters);
    }

	/// <summary>
	/// Offline, it schedules itself again by method name after 30 seconds and stops; each offline
	/// call schedules its own retry. An already loaded video is kept rather than replaced.
	/// </summary>
	public void RequestRewardedVideo() {
        if (Application.internetReachability == NetworkReachability.NotReachable) {
			Debug.LogError("TIMETRAP ADsManager : Network Not Reachable, try in 30 sek");
			Invoke("RequestRewardedVideo", 30f);
			return;
        }

        if (rewardBasedVideo.IsLoaded()) {
            return;
        }

        string adUnitId = "ca-app-pub-0000000000000000/0000000002";
        if (adUnitId.Equals(string.Empty))
        {
            HdoUtils.HdoDebugError("TIMETRAP ADsManager : RequestInterstitialAd | adUnitId is empty");
            return;
        }
        Debug.Log("TIMETRAP ADsManager : RequestLowInterstitialAd with ID - " + adUnitId);

        // Unlike the interstitial requests, this one adds no test devices or keywords.
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, adUnitId);
    }

    /// <summary>
    /// Returns true when a loaded video is shown; otherwise it starts a load and returns false, so
    /// the caller must try again later. The type is stored before Show so the close handler grants
    /// the matching reward.
    /// </summary>
    public bool ShowRewardedVideo(SuggestDialogManager.DialogType type)
    {
        if (rewardBasedVideo.IsLoaded())
        {
            this.currentRewardType = type;
            rewardBasedVideo.Show();
            return true;
        }
        else {
            RequestRewardedVideo();
            print("Reward based video ad is not ready yet");
        }
        return false;
    }

    /// <summary>
    /// Returns true only when an ad was shown; the level then loads later, from Update after the ad
    /// closes or is left. Otherwise it loads the level at once and logs why no ad ran.
    /// </summary>
    public bool NortevikShowInterstitial()
	{
        bool isShouldShowAd = true;
        string noAdsReason = string.Empty;

        // The checks run in order and the first match sets the reason: offline, NoAds unlocked, no
        // tier loaded, then build index 19 while the isLastDialogShown key has never been saved.
        if (Application.internetReachability == NetworkReachability.NotReachable && isShouldShowAd)
        {
            noAdsReason = "NoInternetConnection";
            // The event fires only when the count reaches exactly 5; later offline calls just keep
            // counting.
            noInternetConnectionCount++;
            if (noInternetConnectionCount == 5)
            {
                FirebaseAnalytics.LogEvent("NoInternetConnectionForAds");
            }
            isShouldShowAd = false;
        } else if (AppController.Instance.hdoPlayer.FeatureUnlockNoAds && isShouldShowAd) {
			noAdsReason = "NoAdsEnabled";
			Debug.Log ("TIMETRAP ADsManager : NortevikShowInterstitial : user has NoAds feature");
			isShouldShowAd = false;
		} else if (!isHighInterstitialLoaded && !isLowInterstitialLoaded && !isHighestInterstitialLoaded && isShouldShowAd) {
			noAdsReason = "AdsNotReady";
			Debug.Log ("TIMETRAP ADsManager : NortevikShowInterstitial : no ads ready");
			isShouldShowAd = false;
        } else if (SceneManager.GetActiveScene().buildIndex == 19 && !PlayerPrefs.HasKey("isLastDialogShown") && isShouldShowAd) {
            noAdsReason = "ShowLastDialog";
            isShouldShowAd = false;
		}

		if (isShouldShowAd) {
			Debug.Log ("TIMETRAP ADsManager : NortevikShowInterstitial - show ads");
			// The scene counter is reset before Show, so it stays reset even if Show throws.
			AppController.Instance.ScenesPlayedFromLastAD = 0;
			try {
				// HandleInterstitialOpened checks the flags in this same order, so its logged
				// label names the tier shown here.
				if (isHighInterstitialLoaded) {
					_InterstitialHigh.Show ();
				} else if(isLowInterstitialLoaded)  {
					_InterstitialLow.Show ();
				} else if(isHighestInterstitialLoaded)  {
					_InterstitialHighest.Show ();
				}
			} catch (Exception ex) {
				// A throwing Show falls through to the not-shown path below, which loads the level
				// itself.
				isShouldShowAd = false;
				HdoUtils.HdoDebugError ("TIMETRAP ADsManager : NortevikShowInterstitial | _Interstitial.Show exception: " + ex.Message);
			}
		}

        if (!isShouldShowAd) {
			Debug.Log ("TIMETRAP ADsManager : NortevikShowInterstitial - Invoke onCloseAction callback");
            FirebaseAnalytics.LogEvent("AdsNotShowing", "Reason", noAdsReason);
			AppController.Instance.helperCallbackLoadLevel();
			return false;
		}
		return true;
	}

	/// <summary>
	/// Splits the tag string on commas, semicolons and spaces, dropping empty pieces, and registers
	/// each piece as a test device; for example "a1, b2;;c3" adds three IDs.
	/// </summary>
	void AddTestDevices(AdRequest.Builder builder, string tagString) {
        string[] seps = { ",", ";", " " };
		string[] deviceIDs = tagString.Split(seps, StringSplitOptions.RemoveEmptyEntries);
		foreach (string dID in deviceIDs) {
			Debug.Log("TIMETRAP ADsManager : AddTestDevices - " + dID);
			builder.AddTestDevice (dID);
		}
		Debug.Log("TIMETRAP ADsManager : builder.TestDevices count - " + builder.TestDevices.Count);
	}

	/// <summary>
	/// Splits keywords the same way as AddTestDevices, so no keyword can contain a space, comma or
	/// semicolon.
	/// </summary>
	void AddKeywords(AdRequest.Builder builder, string tagString) {
        string[] seps = { ",", ";", " " };
        string[] keywords = tagString.Split(seps, StringSplitOptions.RemoveEmptyEntries);
		foreach (string keyword in keywords) {
			builder.AddKeyword (keyword);
		}
		Debug.Log("TIMETRAP ADsManager : builder.Keywords count - " + builder.Keywords.Count);
	}

	/// <summary>
	/// The three load handlers only set their tier's flag and log; the Low tier's handler is
	/// HandleInterstitialLoaded.
	/// </summary>
	public void HandleInterstitialHighestLoaded(object sender, EventArgs args)
	{
		isHighestInterstitialLoaded = true;
		DateTime time = DateTime.Now;
		Debug.Log("TIMETRAP ADsManager : Interstitial Highest was loaded at "+ time.ToLongDateString());
	}

	public void HandleInterstitialHighLoaded(object sender, EventArgs args)
	{
		isHighInterstitialLoaded = true;
		DateTime time = DateTime.Now;
		Debug.Log("TIMETRAP ADsManager : Interstitial High was loaded at "+ time.ToLongDateString());
	}

	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		isLowInterstitialLoaded = true;
		DateTime time = DateTime.Now;
		Debug.Log("TIMETRAP ADsManager : Interstitial Low was loaded at "+ time.ToLongDateString());
	}


	/// <summary>
	/// Destroys the failed ad and requests the High tier; that request can still stop at its scene
	/// gate or an empty ID, which ends the chain there.
	/// </summary>
	public void HandleInterstitialHighestFailedToLoad(object sender, AdFailedToLoadEventArgs e)
	{
		Debug.Log("TIMETRAP ADsManager : Interstitial Highest failed Start");
		CleanUpInterstitialAd ();
		RequestInterstitialHighAd();
		Debug.Log("TIMETRAP ADsManager : Interstitial Highest failed to load: \"" + e.Message + "\"");
	}

	/// <summary>
	/// Same pattern one tier down: a High failure requests the Low tier.
	/// </summary>
	public void HandleInterstitialHighFailedToLoad(object sender, AdFailedToLoadEventArgs e)
	{
		Debug.Log("TIMETRAP ADsManager : Interstitial High failed Start");
		CleanUpInterstitialAd ();
		RequestInterstitialLowAd();
		Debug.Log("TIMETRAP ADsManager : Interstitial High failed to load: \"" + e.Message + "\"");
	}

	/// <summary>
	/// End of the chain: the Low ad is destroyed and nothing new is requested.
	/// </summary>
	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs e)
	{
		CleanUpInterstitialAd ();
		Debug.Log("TIMETRAP ADsManager : Interstitial Low failed to load: \"" + e.Message + "\"");
	}

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        Debug.Log("TIMETRAP ADsManager : Interstitial was closed");
        // An ad left through a click has already loaded the level and been destroyed; its late
        // close loads nothing more.
        if (sender == _InterstitialHighest || sender == _InterstitialHigh || sender == _InterstitialLow)
            isInterstitialClosed = true;
    }

	/// <summary>
	/// Picks the tier label from the loaded flags, not from the sender.
	/// </summary>
	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		Debug.Log("TIMETRAP ADsManager : HandleInterstitialOpened");
		string adUnitsID = string.Empty;
		if (isHighInterstitialLoaded) {
			adUnitsID = "InterstitialHigh";
		} else if (isLowInterstitialLoaded) {
			adUnitsID = "InterstitialLow";
		} else if (isHighestInterstitialLoaded) {
			adUnitsID = "InterstitialHighest";
		}
        Parameter[] parameters = new Parameter[] {
            new Parameter("AdUnitID", adUnitsID),
            new Parameter(FirebaseAnalytics.ParameterLevelName, SceneManager.GetActiveScene().name),
            new Parameter(FirebaseAnalytics.ParameterLevel, (long)SceneManager.GetActiveScene().buildIndex),
        };
        FirebaseAnalytics.LogEvent("OpenInterstitial", parameters);
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
	{
		Debug.Log("TIMETRAP ADsManager : HandleInterstitialClosing");
	}

	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		Debug.Log("TIMETRAP ADsManager : HandleInterstitialLeftApplication - Destroy ads");
        // Leaving the app through an ad click loads the level from Update, as closing does, and
        // not from the SDK's thread.
        isInterstitialClosed = true;
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
    }

    /// <summary>
    /// Turns on the wall object; the close handler turns it off for the FastHint, PreviewHint and
    /// Skip rewards and for an unwatched video.
    /// </summary>
    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        GameButtonsPanel.Instance.WallGO.SetActive(true);
        Debug.Log("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoStarted event received");
    }

    /// <summary>
    /// Grants the stored reward only if the rewarded event set the flag, then clears it so the next
    /// video starts unrewarded. The next video is requested at the end in every case.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoClosed event received");

        if (isRewardedVideoWatched)
        {
            switch (currentRewardType)
            {
                case SuggestDialogManager.DialogType.FastHint:
                    GameButtonsPanel.Instance.WallGO.SetActive(false);
                    AppController.Instance.IsDayEndedForHintBonus = false;
                    // The hint objects are looked up by name; when no timer is found, only the
                    // wall and the day flag change.
                    if (GameObject.Find("Hint/timer") != null)
                    {
                        GameObject.Find("Hint/timer").SetActive(false);
                        GameObject.Find("Hint/rewardImage").SetActive(false);
                        GameObject.Find("GuiPanel").GetComponent<GameButtonsPanel>().StopsHintBlockTimer();
                        GameObject.Find("GuiPanel").GetComponent<GameButtonsPanel>().StopAllCoroutines();
                    }
                    break;
                case SuggestDialogManager.DialogType.PreviewHint:
                    GameButtonsPanel.Instance.WallGO.SetActive(false);
                    // Each rewarded view adds 3 preview hints.
                    AppController.Instance.hdoPlayer.AddPreviewHint(3);
                    break;
                case SuggestDialogManager.DialogType.Skip:
                    GameButtonsPanel.Instance.WallGO.SetActive(false);
                    // Moves to the next build index after a one-second wait in LoadSceneAfterWait.
                    StartCoroutine(LoadSceneAfterWait());
                    break;
                default:
                    break;
            }

            isRewardedVideoWatched = false;
        } else GameButtonsPanel.Instance.WallGO.SetActive(false);

        RequestRewardedVideo();
    }

    /// <summary>
    /// Only sets the flag; the amount and type are logged but the reward granted comes from
    /// currentRewardType.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        isRewardedVideoWatched = true;

        Debug.Log("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoLeftApplication event received");
    }

    /// <summary>
    /// Waits one second, then moves to the next scene by build index: from index 7 it loads 8.
    /// </summary>
    private IEnumerator LoadSceneAfterWait()
    {
        yield return new WaitForSeconds(1);
        AppController.Instance.MoveToLevel(SceneManager.GetActiveScene().buildIndex + 1, false);
    }
}
