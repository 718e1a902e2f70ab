/*
 * Opens and closes a cross-promotion gallery panel and sends the player to store pages.
 * PressOpenButton blocks clicks, logs an analytics event and, after a short delay, shows the
 * panel. It also hides each assigned canvas and either enables a dedicated camera or lowers the
 * main camera's depth. PressCloseButton reverses those steps and unblocks clicks unless an end
 * screen is active. PressPromoButton builds a store link from the current sub-platform and a promo
 * id; two private helpers map known ids to fixed product links.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Firebase.Analytics;
using UnityEngine.SceneManagement;
using hdoplatform.domain;

public class NewCrossPromoManager : MonoBehaviour
{

	public GameObject thisPanel;
	public GameObject dialogCanvas;
	public GameObject guiCanvas;
	public GameObject PopupCanvas;
	public GameObject BackCanvas;
	public GameObject LevelCanvas;
	public GameObject promoCamera;

	void Start () {
	
	}
	
	void Update () {
	
	}

	public void PressOpenButton()
	{
		// Clicks stay blocked from here until PressCloseButton, and remain blocked if an EndScreen
		// object is active at that point.
		hdoplatform.domain.AppController.IgnoreClicking(true);
		
		FirebaseAnalytics.LogEvent("OpenGallery", FirebaseAnalytics.ParameterLevelName, SceneManager.GetActiveScene().name);

		StartCoroutine(OpenPanel());
	}



	IEnumerator OpenPanel()
	{
		// The panel appears 0.1 s after the press; click blocking is already on during that wait.
		yield return new WaitForSeconds(0.1f);
		thisPanel.SetActive(true);
		AppController.Instance.AudioManager.PlayMenuButton();
		// Each canvas field is optional. An unassigned one is skipped here and again in
		// PressCloseButton.
		if (dialogCanvas != null)
			dialogCanvas.SetActive(false);
		
		if (guiCanvas != null)
		{
			// Before the GUI canvas is hidden, pressMission is cleared and the scroll menu's
			// animator gets the idle trigger.
			if (GameButtonsPanel.Instance != null)
			{
				GameButtonsPanel.Instance.pressMission = false;
				GameButtonsPanel.Instance.scrollMenu.GetComponent<Animator>().SetTrigger("idle");
			}
			guiCanvas.SetActive(false);
		}
		
		if (PopupCanvas != null)
			PopupCanvas.SetActive(false);
		
		if (BackCanvas != null)
			BackCanvas.SetActive(false);
		
		if (LevelCanvas != null)
			LevelCanvas.SetActive(false);

		// Without a promo camera, the main camera's depth is set to -1, but only when a
		// GameLogicDifference instance exists. PressCloseButton sets it to -20 under the same
		// test.
		if (promoCamera != null)
		{
			promoCamera.SetActive(true);
		}
		else if (GameLogicDifference.Instance != null)
		{
			Camera.main.depth = -1;
		}
	}

	public void PressCloseButton()
	{
		AppController.Instance.AudioManager.PlayMenuButton();

		if (dialogCanvas != null)
			dialogCanvas.SetActive(true);
		
		if (guiCanvas != null)
			guiCanvas.SetActive(true);
		
		if (PopupCanvas != null)
			PopupCanvas.SetActive(true);
		
		if (BackCanvas != null)
			BackCanvas.SetActive(true);
		
		if (LevelCanvas != null)
			LevelCanvas.SetActive(true);

		if (promoCamera != null)
		{
			promoCamera.SetActive(false);
		}
		else if (GameLogicDifference.Instance != null)
		{
			Camera.main.depth = -20;
		}

		// GameObject.Find skips inactive objects, so clicking is unblocked unless an active
		// EndScreen exists.
		if(GameObject.Find("EndScreen") == null)
		{
			hdoplatform.domain.AppController.IgnoreClicking(false);
		}
		
		// The panel is hidden last, after every assigned canvas and camera has been restored.
		thisPanel.SetActive(false);
	}

	public void PressPromoButton(string currentPromoID)
	{
		string url = string.Empty;
		
		// Each sub-platform gets its own URI scheme with the promo id appended unchanged, and both
		// Amazon values share one form. Any other sub-platform leaves url empty.
		switch (AppController.Instance.subPlatform)
		{
		case AndroidSubPlatform.GooglePlay:
			url = "market://details?id=" + currentPromoID;
			break;
		
		case AndroidSubPlatform.SamsungGalaxyApps:
			url = "samsungapps://ProductDetail/" + currentPromoID;
			break;
			
		case AndroidSubPlatform.Amazon:
			url = "amzn://apps/android?p=" + currentPromoID;
			break;
			
		case AndroidSubPlatform.AmazonUnderground:
			url = "amzn://apps/android?p=" + currentPromoID;
			break;
			
		default:
			break;
		}
		
		// With an empty url nothing is logged to analytics and nothing is opened; only the error
		// line is printed.
		if (!string.IsNullOrEmpty(url))
		{
			HdoUtils.HdoDebugOut("Open rate url: " + url);
			// The event records the active scene name and the promo id that was pressed.
			Parameter[] parameters = {
				new Parameter(FirebaseAnalytics.ParameterLevelName, SceneManager.GetActiveScene().name),
				new Parameter("GameID", currentPromoID)
			};
			FirebaseAnalytics.LogEvent("OpenGalleryCrossPromo", parameters);
			Application.OpenURL(url);
		}
		else
		{
			HdoUtils.HdoDebugOut("ERROR:: no url to open");
		}
	}
	
	/// <summary>
	/// Maps a promo id to a fixed product-page link. An id not listed here returns an empty string.
	/// </summary>
	private string GetPromoUrl (string currentPromoID)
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
		case "com.zenvozo.hiddenobjectsfairytale.beauty":
			url = "ms-windows-store://pdp/?productid=9nb0lt076vsq";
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
	/// Same mapping with web store links. One listed id maps to an empty string on purpose, and
	/// unlisted ids return empty too, so a caller must treat empty as no link.
	/// </summary>
	private string GetPromoUrlForMacOS (string currentPromoID)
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
}
