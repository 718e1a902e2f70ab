/*
 * Shows a cross-promotion panel for one other app and rewards the player for opening its store
 * page. Awake picks the first ID in a fixed priority list that is neither recorded in the
 * "DownloadedGamesID" preference nor installed, sets icon, title and reward text, and logs an
 * analytics event; with no candidate it closes at once. The reward, chosen by scene build index or
 * the two inspector flags, is kept in itemID and granted by DownloadButton, which also records the
 * ID so later panels skip it. Closing goes through NoButton on an end screen and CloseButton
 * elsewhere.
 */
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Firebase.Analytics;
using Debug = UnityEngine.Debug;

public class HintBonusPanelManager : MonoBehaviour
{

	public GameObject titleText = null;
	public GameObject description1Text = null;
	public GameObject iconImage = null;

	public Sprite[] iconSprites;

	public bool showInstantHintBonusDialog = false;
	public bool showPhotoHintBonusDialog = false;




	private Text titleTextText;
	private Text description1TextText;
	private string currentPromoID;
	private string itemID;
	private bool isEndscreenDialog = false;

	private bool loadSceneInProgress = false;

	void Awake()
	{
		// The dialog counts as an end-screen one only if an object named EndScreen exists when it
		// wakes; this later picks NoButton over CloseButton.
		if (GameObject.Find("EndScreen") != null)
			isEndscreenDialog = true;

		hdoplatform.domain.AppController.IgnoreClicking(false);

		// GetString returns an empty string for a missing key, so Split yields one empty entry
		// that matches no promo ID.
		string[] downloadedGamesIdList = PlayerPrefs.GetString("DownloadedGamesID").Split(',');

		List<string> promoGames = null;

		// The two lists differ only in which of the first two IDs leads; order is priority, since
		// the first eligible entry wins.
		if (SceneManager.GetActiveScene().buildIndex == 7)
			promoGames = new List<string>(new string[] {
				"com.zenvozo.sherlockholmes.trapforhunter",
				"com.zenvozo.find.objects.photohunt",
				"com.zenvozo.findthehiddenobjects.captainnemo",
			"com.zenvozo.seekandfind.aliceinwonderland",
				"com.zenvozo.hiddenitems.alicethroughthelookingglass",
				"com.zenvozo.hiddenobjectgames.loveromance",
				"com.zenvozo.holmes",
				"com.zenvozo.zombies",
				"com.zenvozo.hiddenobjectadventure.aroundtheworld",
				"com.zenvozo.timetrap" });
		else
			promoGames = new List<string>(new string[] {
				"com.zenvozo.find.objects.photohunt",
				"com.zenvozo.sherlockholmes.trapforhunter",
				"com.zenvozo.findthehiddenobjects.captainnemo",
			"com.zenvozo.seekandfind.aliceinwonderland",
				"com.zenvozo.hiddenitems.alicethroughthelookingglass",
				"com.zenvozo.hiddenobjectgames.loveromance",
				"com.zenvozo.holmes",
				"com.zenvozo.zombies",
				"com.zenvozo.hiddenobjectadventure.aroundtheworld",
				"com.zenvozo.timetrap" });

		foreach (var downloadedID in downloadedGamesIdList)
		{
			promoGames.Remove(downloadedID);

		}


		// Entries are tried in turn and cleared if installed, breaking at the first uninstalled
		// one; if all remaining are installed or none remain, currentPromoID stays null.
		for (int i = 0; i < promoGames.Count; i++)
		{
			currentPromoID = promoGames[i];
			if (IsAppInstalled(currentPromoID))
			{
				currentPromoID = null;
			}
			else
				break;
		}

		// A null ID matches no case, so the icon keeps its prefab sprite.
		SetupPromoGraphics();

		// Destroy takes effect only at the end of the frame, so the rest of Awake still runs after
		// closing.
		if (currentPromoID == null)
		{
			if (isEndscreenDialog)
				NoButton();
			else
				CloseButton();
		}

		titleTextText = titleText.GetComponent<Text>();
		description1TextText = description1Text.GetComponent<Text>();

		// Build indexes other than 4, 7 and 20 leave itemID null unless a flag below sets it.
		if (SceneManager.GetActiveScene().buildIndex == 4)
			itemID = HdoPurchasing.IapId_FastHint;
		else if (SceneManager.GetActiveScene().buildIndex == 7)
			itemID = HdoPurchasing.IapId_PreviewHintPack;
		else if (SceneManager.GetActiveScene().buildIndex == 20)
		{

			itemID = "None";
			description1TextText.text = LanguageController.Instance.GetString("Have you enjoyed the game? Do not leave us! Download our new hit and have fun");

		}

		titleTextText.text = LanguageController.Instance.GetString(GetCurrentGameName());


		// The inspector flags override the scene choice, with the instant hint winning when both
		// are set.
		if (showInstantHintBonusDialog)
			itemID = HdoPurchasing.IapId_FastHint;
		else if (showPhotoHintBonusDialog)
			itemID = HdoPurchasing.IapId_PreviewHintPack;

		// Only the two reward IDs replace the description; otherwise the scene-20 text or the
		// prefab text stays.
		if (itemID == HdoPurchasing.IapId_FastHint)
			description1TextText.text = LanguageController.Instance.GetString("Just now! Download our new hit and get Instant Hint as a reward");
		else if (itemID == HdoPurchasing.IapId_PreviewHintPack)
			description1TextText.text = LanguageController.Instance.GetString("Just now! Download our new hit and get 10 x Preview Hints as a reward");


		Parameter[] parameters = {
				new Parameter(FirebaseAnalytics.ParameterLevelName,  SceneManager.GetActiveScene().name),
				new Parameter(FirebaseAnalytics.ParameterLevel, SceneManager.GetActiveScene().buildIndex),
				new Parameter("BonusType", itemID),
			new Parameter ("GameID", currentPromoID)
			};
		FirebaseAnalytics.LogEvent("OpenNewCrossPromo", parameters);
	}

	public void DownloadButton()
	{
		// With no network a dialog is shown and nothing is granted, but the panel still closes
		// below.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Debug.LogError("TIMETRAP ShopResiser : Network Not Reachable");
			hdoplatform.domain.AppController.Instance.DisplayDialog("Error", "No Internet connection!");
		}
		else
		{
			string url = string.Empty;
			// The four listed sub-platforms map to store URI schemes, the last two sharing one;
			// any other leaves url empty, so nothing opens and no reward is given.
			if (hdoplatform.domain.AppController.Instance.subPlatform.Equals(AndroidSubPlatform.GooglePlay))
				url = "market://details?id=" + currentPromoID;
			else if (hdoplatform.domain.AppController.Instance.subPlatform.Equals(AndroidSubPlatform.SamsungGalaxyApps))
				url = "samsungapps://ProductDetail/" + currentPromoID;
			else if (hdoplatform.domain.AppController.Instance.subPlatform.Equals(AndroidSubPlatform.Amazon))
				url = "amzn://apps/android?p=" + currentPromoID;
			else if (hdoplatform.domain.AppController.Instance.subPlatform.Equals(AndroidSubPlatform.AmazonUnderground))
				url = "amzn://apps/android?p=" + currentPromoID;

			if (!string.IsNullOrEmpty(url))
			{

				HdoUtils.HdoDebugOut("Open rate url: " + url);
				Application.OpenURL(url);
				// The reward follows opening the store page; nothing here waits for or checks an
				// install.
				FirebaseAnalytics.LogEvent("ClickInNewPromo", "GameID", currentPromoID);
				if (itemID == HdoPurchasing.IapId_FastHint)
				{
					// When the hint timer object exists, its timer and reward image are hidden and
					// GameButtonsPanel's timer and coroutines stop before fast hint is turned on.
					if (GameObject.Find("Hint/timer") != null)
					{
						GameObject.Find("Hint/timer").SetActive(false);
						GameObject.Find("Hint/rewardImage").SetActive(false);
						GameButtonsPanel.Instance.StopsHintBlockTimer();
						GameButtonsPanel.Instance.StopAllCoroutines();
					}
					hdoplatform.domain.AppController.Instance.hdoPlayer.FeatureFastHint = true;
					// Appends to the comma-separated list Awake excludes; the HasKey check keeps a
					// leading comma off the first entry.
					if (PlayerPrefs.HasKey("DownloadedGamesID"))
					{
						PlayerPrefs.SetString("DownloadedGamesID", PlayerPrefs.GetString("DownloadedGamesID") + "," + currentPromoID);
					}
					else
					{
						PlayerPrefs.SetString("DownloadedGamesID", currentPromoID);
					}
				}
				else if (itemID == HdoPurchasing.IapId_PreviewHintPack)
				{
					if (PlayerPrefs.HasKey("DownloadedGamesID"))
					{
						PlayerPrefs.SetString("DownloadedGamesID", PlayerPrefs.GetString("DownloadedGamesID") + "," + currentPromoID);
					}
					else
					{
						PlayerPrefs.SetString("DownloadedGamesID", currentPromoID);
					}
					// The preview reward adds 10 hints to the player's count.
					hdoplatform.domain.AppController.Instance.hdoPlayer.AddPreviewHint(10);

				}
			}
			else
				HdoUtils.HdoDebugOut("ERROR:: no url to open");
		}

		// Runs whether or not a URL was opened.
		if (isEndscreenDialog)
			NoButton();
		else
			CloseButton();
	}

	/// <summary>
	/// Maps a promo ID to a store product URI; an ID with no case, null included, gives an empty
	/// string.
	/// </summary>
	string GetPromoUrl(string currentPromoID)
	{
		string url = string.Empty;
		switch (currentPromoID)
		{
			case "com.zenvozo.timetrap":
				url = "ms-windows-store://pdp/?productid=9nblggh5l0nh";
				break;
			case "com.zenvozo.holmes":
				url = "ms-windows-store://pdp/?productid=9nn5hk4jp9sv";
				break;
			case "com.zenvozo.zombies":
				url = "ms-windows-store://pdp/?productid=9n4740mmr9kq";
				break;
			case "com.zenvozo.hiddenobjectgames.loveromance":
				url = "ms-windows-store://pdp/?productid=9ncmwzw7fts1";
				break;
			case "com.zenvozo.hiddenobjectadventure.aroundtheworld":
				url = "ms-windows-store://pdp/?productid=9p4rs186113m";
				break;
			case "com.zenvozo.hiddenitems.alicethroughthelookingglass":
				url = "ms-windows-store://pdp/?productid=9N4BB8920QBR";
				break;
			case "com.zenvozo.findthehiddenobjects.captainnemo":
				url = "ms-windows-store://pdp/?productid=9P7HNCKZ1VC5";
				break;
			case "com.zenvozo.seekandfind.aliceinwonderland":
				url = "ms-windows-store://pdp/?productid=9N1GZ74H6ZVG";
				break;
			case "com.zenvozo.sherlockholmes.trapforhunter":
				url = "ms-windows-store://pdp/?productid=9PCBN3N55WZ2";
				break;
			case "com.zenvozo.find.objects.photohunt":
				url = "ms-windows-store://pdp/?productid=9N22RQTJD0B3";
				break;
		}
		return url;
	}

	/// <summary>
	/// Same kind of mapping to web store links; one ID maps explicitly to empty, and one ID here
	/// appears in neither list in Awake.
	/// </summary>
	string GetPromoUrlForMacOS(string currentPromoID)
	{
		string url = string.Empty;
		switch (currentPromoID)
		{
			case "com.zenvozo.timetrap":
				url = "https://itunes.apple.com/us/app/time-trap-hidden-objects-game/id1143551615?mt=12";
				break;
			case "com.zenvozo.holmes":
				url = "https://itunes.apple.com/us/app/detective-sherlock-holmes-hidden-object-games/id1251328032?mt=12";
				break;
			case "com.zenvozo.zombies":
				url = "https://itunes.apple.com/us/app/hidden-objects-zombies-escape/id1289199462?mt=12";
				break;
			case "com.zenvozo.hiddenobjectgames.loveromance":
				url = "https://itunes.apple.com/us/app/romance-hidden-object-games/id1276494555?mt=12";
				break;
			case "com.zenvozo.hiddenobjectadventure.aroundtheworld":
				url = "https://itunes.apple.com/us/app/around-the-world-in-80-days/id1302124359?mt=12";
				break;
			case "com.zenvozo.hiddenobjectsfairytale.beauty":
				url = "https://itunes.apple.com/us/app/beauty-and-the-beast-game/id1321882519?mt=12";
				break;
			case "com.zenvozo.hiddenitems.alicethroughthelookingglass":
				url = "https://itunes.apple.com/us/app/through-the-looking-glass-game/id1331858599?mt=12";
				break;
			case "com.zenvozo.findthehiddenobjects.captainnemo":
				url = "https://itunes.apple.com/us/app/captain-nemo-hidden-objects/id1343095525?mt=12";
				break;
			case "com.zenvozo.seekandfind.aliceinwonderland":
				url = string.Empty;
				break;
		}
		return url;
	}



	/// <summary>
	/// iconSprites must hold at least ten sprites in the order of these cases, or indexing throws.
	/// </summary>
	private void SetupPromoGraphics()
	{

		switch (currentPromoID)
		{
			case "com.zenvozo.hiddenobjectgames.loveromance":
				iconImage.GetComponent<Image>().sprite = iconSprites[0];
				break;
			case "com.zenvozo.holmes":
				iconImage.GetComponent<Image>().sprite = iconSprites[1];
				break;
			case "com.zenvozo.zombies":
				iconImage.GetComponent<Image>().sprite = iconSprites[2];
				break;
			case "com.zenvozo.timetrap":
				iconImage.GetComponent<Image>().sprite = iconSprites[3];
				break;
			case "com.zenvozo.hiddenobjectadventure.aroundtheworld":
				iconImage.GetComponent<Image>().sprite = iconSprites[4];
				break;
			case "com.zenvozo.hiddenitems.alicethroughthelookingglass":
				iconImage.GetComponent<Image>().sprite = iconSprites[5];
				break;
			case "com.zenvozo.seekandfind.aliceinwonderland":
				iconImage.GetComponent<Image>().sprite = iconSprites[6];
				break;
			case "com.zenvozo.findthehiddenobjects.captainnemo":
				iconImage.GetComponent<Image>().sprite = iconSprites[7];
				break;
			case "com.zenvozo.sherlockholmes.trapforhunter":
				iconImage.GetComponent<Image>().sprite = iconSprites[8];
				break;
			case "com.zenvozo.find.objects.photohunt":
				iconImage.GetComponent<Image>().sprite = iconSprites[9];
				break;
		}

	}

	/// <summary>
	/// Returns a localization key for the title; an unknown or null ID falls back to the first
	/// case's key.
	/// </summary>
	private string GetCurrentGameName()
	{
		switch (currentPromoID)
		{
			case "com.zenvozo.hiddenobjectgames.loveromance":
				return "hdo_name_CH";
			case "com.zenvozo.holmes":
				return "hdo_name_HL";
			case "com.zenvozo.zombies":
				return "hdo_name_HZ";
			case "com.zenvozo.hiddenobjectadventure.aroundtheworld":
				return "hdo_name_AW";
			case "com.zenvozo.timetrap":
				return "hdo_name_TT";
			case "com.zenvozo.hiddenitems.alicethroughthelookingglass":
				return "hdo_name_AG";
			case "com.zenvozo.findthehiddenobjects.captainnemo":
				return "hdo_name_NM";
			case "com.zenvozo.seekandfind.aliceinwonderland":
				return "hdo_name_AA";
			case "com.zenvozo.sherlockholmes.trapforhunter":
				return "hdo_name_TH";
			case "com.zenvozo.find.objects.photohunt":
				return "hdo_name_PH";
			default:
				return "hdo_name_CH";
		}
	}
	public bool IsAppInstalled(string bundleID)
	{
		// The Java handles are released at once, not left to the finalizer.
		using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity"))
		using (AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager"))
		{
			AndroidJavaObject launchIntent = null;
			try
			{
				// The call gives null when no launchable package has that ID, and a throwing call
				// is logged and likewise counts as not installed.
				launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
			}
			catch (System.Exception ex)
			{
				Debug.Log("exception" + ex.Message);
			}


			if (launchIntent == null)
				return false;

			launchIntent.Dispose();
			return true;
		}
	}
	public void NoButton()
	{
		HdoUtils.HdoDebugOut("TIMETRAP GameButtonsPanel : Next");
		// Moves to the level held in LevelToLoad, then removes the panel.
		hdoplatform.domain.AppController.Instance.MoveToLevel(hdoplatform.domain.AppController.Instance.LevelToLoad, false);

		Destroy(this.gameObject);
	}

	public void CloseButton()
	{
		HdoUtils.HdoDebugOut("TIMETRAP GameButtonsPanel : Next");

		hdoplatform.domain.AppController.IgnoreClicking(false);

		// Closing loads scene index 1 only from the last scene in the build settings; the flag
		// keeps a second load from starting.
		if ((SceneManager.GetActiveScene().buildIndex == SceneManager.sceneCountInBuildSettings - 1)
			&& loadSceneInProgress == false)
		{
			// StartCoroutine runs up to the first yield at once, so LoadSceneAsync is already
			// called before this panel is destroyed, and the load goes on without it.
			StartCoroutine(LoadSceneAssync());
		}

		Destroy(this.gameObject);
	}

	private IEnumerator LoadSceneAssync()
	{
		loadSceneInProgress = true;
		AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(1);

		// Yields once per frame until loading completes.
		while (!asyncLoad.isDone)
		{
			yield return null;
		}
	}
}
