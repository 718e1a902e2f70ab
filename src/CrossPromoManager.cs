/*
 * Picks one app ID from a remotely configured list, shows its promo image in a fading panel, and
 * opens that app's store page when the promo is tapped. WaitToStart calls GetPackageID once,
 * shortly after start. GetPackageID checks session and time counters kept in PlayerPrefs, prefers
 * IDs never shown and not installed, and stores its pick in currentPromoID. Both button handlers
 * read that ID, hide the panel and deactivate it half a second later. Each shown ID is appended to
 * OpenedPromoIDs, which ArrangeIDs uses to push already shown IDs to the back.
 */
using System;
using System.Collections;
using System.Globalization;
using hdoplatform.domain;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CrossPromoManager : MonoBehaviour
{
	/// <summary>
	/// The parent of this object is the panel that is switched on when a promo is shown.
	/// </summary>
	public GameObject promoImage;
	public Sprite[] promoGraphics;

	/// <summary>
	/// Set only by GetPackageID when it returns true; the promo button builds its store link from
	/// it.
	/// </summary>
	string currentPromoID;

	/// <summary>
	/// Once true, GetPackageID passes both its session-count gate and its spacing test.
	/// </summary>
	bool isMainMenu;

    void Start () {
		StartCoroutine(WaitToStart());
	}

	/// <summary>
	/// In the main menu, isMainMenu is set before GetPackageID, so a promo shows whenever any
	/// listed app qualifies, and a miss only hides this object. In other scenes a miss also tells
	/// the PremenuManager on the main camera that it may skip ahead.
	/// </summary>
	IEnumerator WaitToStart()
	{
		yield return new WaitForFixedUpdate();
		yield return new WaitForFixedUpdate();
		if (SceneManager.GetActiveScene().name == "MainMenu")
        {
			isMainMenu = true;
			if (GetPackageID())
			{
				// The ID is added to the comma-separated OpenedPromoIDs only once, so ArrangeIDs
				// moves it to the back on later picks.
				if (!PlayerPrefs.GetString("OpenedPromoIDs").Contains(currentPromoID))
				{
					PlayerPrefs.SetString("OpenedPromoIDs", PlayerPrefs.GetString("OpenedPromoIDs") + currentPromoID + ",");
				}
				SetupPromoGraphics();
				promoImage.transform.parent.gameObject.SetActive(true);
				GetComponent<PanelFadeAnimationScript>().enabled = true;
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
		else if (GetPackageID())
		{
			if (!PlayerPrefs.GetString("OpenedPromoIDs").Contains(currentPromoID))
			{
				PlayerPrefs.SetString("OpenedPromoIDs", PlayerPrefs.GetString("OpenedPromoIDs") + currentPromoID + ",");
			}
			SetupPromoGraphics();
			promoImage.transform.parent.gameObject.SetActive(true);
			GetComponent<PanelFadeAnimationScript>().enabled = true;
		}
		else
		{
			Camera.main.GetComponent<PremenuManager>().SetReadyToSkip(true);
			gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// Setting hidePanel starts the fade, and CloseDialog deactivates the object 0.5 seconds later.
    /// In the scene with build index 0 the pre-menu is also allowed to skip.
    /// </summary>
    public void PressCloseButton()
	{
		gameObject.GetComponent<PanelFadeAnimationScript>().hidePanel = true;
		StartCoroutine(CloseDialog());
		if (SceneManager.GetActiveScene().buildIndex == 0)
		{
			Camera.main.GetComponent<PremenuManager>().SetReadyToSkip(true);
		}
	}

	public void PressPromoButton()
	{
		string url = String.Empty;
		// Each store has its own URL scheme, and both Amazon sub-platforms share one. Any other
		// sub-platform leaves the URL empty, so nothing opens and no analytics event is logged,
		// but the panel still closes.
		if (AppController.Instance.subPlatform.Equals(AndroidSubPlatform.GooglePlay))
		{
			url = "market://details?id=" + currentPromoID;
		}
		else if (AppController.Instance.subPlatform.Equals(AndroidSubPlatform.SamsungGalaxyApps))
		{
			url = "samsungapps://ProductDetail/" + currentPromoID;
		}
		else if (AppController.Instance.subPlatform.Equals(AndroidSubPlatform.Amazon))
		{
			url = "amzn://apps/android?p=" + currentPromoID;
		}
		else if (AppController.Instance.subPlatform.Equals(AndroidSubPlatform.AmazonUnderground))
		{
			url = "amzn://apps/android?p=" + currentPromoID;
		}
		
		if (!string.IsNullOrEmpty(url))
		{
			HdoUtils.HdoDebugOut("Open promo url: "+ url);
			FirebaseAnalytics.LogEvent("OpenOldCrossPromo", "GameID", currentPromoID);
			Application.OpenURL(url);
		}
		else
		{
			HdoUtils.HdoDebugOut("ERROR:: no url to open");
		}
		gameObject.GetComponent<PanelFadeAnimationScript>().hidePanel = true;
		StartCoroutine(CloseDialog());
		if (SceneManager.GetActiveScene().buildIndex == 0)
		{
			Camera.main.GetComponent<PremenuManager>().SetReadyToSkip(true);
		}
	}

	/// <summary>
	/// Returns true and sets currentPromoID when a promo should show now. Gate one passes once
	/// SessionCount reaches the promo_startPromoSessionCount tag, or in the main menu. Gate two
	/// passes when enough sessions or hours have gone by since the last promo, on the exact session
	/// that reaches the start count, or in the main menu. With a start count of 3, session 3 passes
	/// both gates whatever the counters hold. The tags go through int.Parse and float.Parse, so a
	/// tag that is not a number throws.
	/// </summary>
	public bool GetPackageID()
	{
		
		// The time is kept in the invariant culture, so a change of the device's language or
		// region between sessions reads it back alike.
		DateTime timeFromLastPromo;
		if (!PlayerPrefs.HasKey("TimeFromLastPromo") || !DateTime.TryParse(PlayerPrefs.GetString("TimeFromLastPromo"), CultureInfo.InvariantCulture, DateTimeStyles.None, out timeFromLastPromo))
		{
			// The first run, or a time saved in another culture's format, starts the clock at
			// now, so the hours-since-last-promo test starts from zero.
			timeFromLastPromo = DateTime.Now;
			PlayerPrefs.SetString ("TimeFromLastPromo", timeFromLastPromo.ToString (CultureInfo.InvariantCulture));	
		}

		if (AppController.Instance.SessionCount >= int.Parse(AppController.Instance.TAGsManager.getTAGsValue(TAGsManager.promo_startPromoSessionCount)) || isMainMenu)
		{
			Debug.Log("SessionCount > promo_startPromoSessionCount = " + int.Parse(AppController.Instance.TAGsManager.getTAGsValue(TAGsManager.promo_startPromoSessionCount)));
			if (PlayerPrefs.GetInt("SessionsFromLastPromo") >= int.Parse(AppController.Instance.TAGsManager.getTAGsValue(TAGsManager.promo_sessionsBetweenPromo)) ||
				(float)DateTime.Now.Subtract (timeFromLastPromo).TotalHours >= float.Parse (AppController.Instance.TAGsManager.getTAGsValue (TAGsManager.promo_timeBetweenPromo), NumberStyles.Any, CultureInfo.InvariantCulture) || AppController.Instance.SessionCount <= int.Parse(AppController.Instance.TAGsManager.getTAGsValue(TAGsManager.promo_startPromoSessionCount)) || isMainMenu)
            {
				// IDs may be separated by commas or semicolons, and empty entries are dropped, so
				// an empty tag yields no candidates and false.
				string[] packageID = ArrangeIDs(AppController.Instance.TAGsManager.getTAGsValue(TAGsManager.promo_applicationIDForPromo).Split(new[] { ",", ";" }, StringSplitOptions.RemoveEmptyEntries));
				if (packageID.Length > 0)
				{
					Debug.Log("packageID.Length = " + packageID.Length + "; packageID : " + packageID);
					string delayedID = string.Empty;
					// The first ID with no PlayerPrefs key of its own that is not installed wins
					// at once. An ID that has such a key but is not installed is kept only as a
					// fallback, and only the first one met is kept. Installed apps are skipped.
					for (int i = 0; i < packageID.Length; i++)
					{
						if (PlayerPrefs.HasKey(packageID[i]) && !IsAppInstalled(packageID[i]))
						{
							Debug.Log("packageID["+ i + "] = " + packageID[i] + " has been shown before");
							if (delayedID == string.Empty)
							{
								delayedID = packageID[i];
							}
						}
						else
						{
							if (!PlayerPrefs.HasKey(packageID[i]) && !IsAppInstalled(packageID[i]))
							{
								Debug.Log("packageID["+ i + "] = " + packageID[i] + " hasn't been shown before" + "\nshow promo for " + packageID[i]);
								currentPromoID = packageID[i];
								ResetPromoTimer();
								return true;
							}
							else if(IsAppInstalled(packageID[i]))
							{
								Debug.Log("packageID["+ i + "] = " + packageID[i] + " has been already installed");
							}
						}
					}
					if (delayedID != string.Empty)
					{
						Debug.Log("show promo for delayedID = "+delayedID);
						currentPromoID = delayedID;
						ResetPromoTimer();
						return true;
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
            else
            {
				Debug.Log(PlayerPrefs.GetInt("SessionsFromLastPromo") + " = SessionsFromLastPromo ? promo_sessionsBetweenPromo = " + int.Parse(AppController.Instance.TAGsManager.getTAGsValue(TAGsManager.promo_sessionsBetweenPromo)));
				Debug.Log((float)DateTime.Now.Subtract (timeFromLastPromo).TotalHours + " = TimeFromLastPromo ? promo_timeBetweenPromo = " + float.Parse (AppController.Instance.TAGsManager.getTAGsValue (TAGsManager.promo_timeBetweenPromo), NumberStyles.Any, CultureInfo.InvariantCulture));
				// Only a session that passes the start gate but fails the spacing test adds one to
				// SessionsFromLastPromo; a chosen promo resets it to zero.
				PlayerPrefs.SetInt("SessionsFromLastPromo", PlayerPrefs.GetInt("SessionsFromLastPromo") + 1);
				return false;
			}
		}
		else
		{
			Debug.Log("SessionCount < promo_startPromoSessionCount = " + int.Parse(AppController.Instance.TAGsManager.getTAGsValue(TAGsManager.promo_startPromoSessionCount)));
			return false;
		}
	}

	/// <summary>
	/// Moves each ID found in OpenedPromoIDs to the end of the array, in place, by shifting the
	/// later entries left by one. For A,B,C with opened "A,B," the first pass gives B,C,A and the
	/// second gives C,A,B. Never-shown IDs come first, and an ID recorded earlier stays ahead of
	/// IDs recorded later.
	/// </summary>
	private string[] ArrangeIDs(string[] listOfIDs)
	{
		string[] openedPromoIDs = PlayerPrefs.GetString("OpenedPromoIDs").Split(new[] { "," },StringSplitOptions.RemoveEmptyEntries);
		if (openedPromoIDs.Length > 0)
		{
			for (int j = 0; j < openedPromoIDs.Length; j++)
			{
				for (int i = 0; i < listOfIDs.Length; i++)
				{
					if (openedPromoIDs[j] == listOfIDs[i])
					{
						for (int m = i; m < listOfIDs.Length; m++)
						{
							if (m + 1 < listOfIDs.Length)
							{
								listOfIDs[m] = listOfIDs[m + 1];
							}
						}
						listOfIDs[listOfIDs.Length - 1] = openedPromoIDs[j];
						break;
					}
				}
			}
		}
		return listOfIDs;
	}

    /// <summary>
    /// Runs on every successful pick, so both spacing counters restart from the moment a promo is
    /// chosen.
    /// </summary>
    private void ResetPromoTimer()
    {
		PlayerPrefs.SetString ("TimeFromLastPromo", DateTime.Now.ToString (CultureInfo.InvariantCulture));
		PlayerPrefs.SetInt("SessionsFromLastPromo", 0);
	}

	/// <summary>
	/// getLaunchIntentForPackage returns null for a package that is not installed or has no launch
	/// activity. An exception from the call is logged and also counts as not installed. A found
	/// intent is disposed before returning true.
	/// </summary>
	public bool IsAppInstalled(string bundleID)
	{
		// The Java handles are released at once, not left to the finalizer.
		using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity"))
		using (AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager"))
		{
			
			Debug.Log(" ********LaunchOtherApp ");
			AndroidJavaObject launchIntent = null;
			try
			{
				launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage",bundleID);
			}
			catch (Exception ex)
			{
				Debug.Log("exception" + ex.Message);
			}
			if (launchIntent == null)
				return false;
			launchIntent.Dispose();
			return true;
		}
	}

	/// <summary>
	/// The sprite index follows the fixed order of the five cases. An ID outside them leaves the
	/// image's current sprite unchanged.
	/// </summary>
	void SetupPromoGraphics()
	{
		switch (currentPromoID)
		{
			case "com.zenvozo.timetrap":
				promoImage.GetComponent<Image>().sprite = promoGraphics[0];
				break;
			case "com.zenvozo.holmes":
				promoImage.GetComponent<Image>().sprite = promoGraphics[1];
				break;
			case "com.zenvozo.zombies":
				promoImage.GetComponent<Image>().sprite = promoGraphics[2];
				break;
			case "com.zenvozo.hiddenobjectgames.loveromance":
				promoImage.GetComponent<Image>().sprite = promoGraphics[3];
				break;
			case "com.zenvozo.hiddenobjectadventure.aroundtheworld":
				promoImage.GetComponent<Image>().sprite = promoGraphics[4];
				break;
		}
	}

	/// <summary>
	/// Maps the same five IDs to store product links and returns an empty string for any other ID.
	/// </summary>
	string GetPromoUrl(string currentPromoID)
	{
		string _promoUrl = string.Empty;
		switch (currentPromoID)
		{
			case "com.zenvozo.timetrap":
				_promoUrl = "ms-windows-store://pdp/?productid=9nblggh5l0nh";
				break;
			case "com.zenvozo.holmes":
				_promoUrl = "ms-windows-store://pdp/?productid=9nn5hk4jp9sv";
				break;
			case "com.zenvozo.zombies":
				_promoUrl = "ms-windows-store://pdp/?productid=9n4740mmr9kq";
				break;
			case "com.zenvozo.hiddenobjectgames.loveromance":
				_promoUrl = "ms-windows-store://pdp/?productid=9ncmwzw7fts1";
				break;
			case "com.zenvozo.hiddenobjectadventure.aroundtheworld":
				_promoUrl = "ms-windows-store://pdp/?productid=9p4rs186113m";
				break;
		}
		return _promoUrl;
	}
	IEnumerator CloseDialog()
	{
		yield return new WaitForSeconds(0.5f);
		gameObject.SetActive(false);
		yield return null;
	}
}
