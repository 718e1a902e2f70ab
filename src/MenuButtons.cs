/*
 * Collects click handlers for the menu: opening panels and the shop, toggling sound and music,
 * opening rating and store pages, closing dialogs and quitting. Most handlers first play the menu
 * click through AppController's AudioManager. They then read or write shared settings on
 * AppController.Instance, such as the volumes, the rated flag and the level unlock switch. Each
 * volume change is followed by UpdateVolumes and a VolumeSetter refresh on the same object, and
 * closing a dialog takes two steps: a fade request, then deactivation after a delay.
 */
using UnityEngine;
using System.Collections;
using hdoplatform.domain;
using Firebase.Analytics;

public class MenuButtons : MonoBehaviour {

	void Start () 
	{
	}

	public void PlayClick()
	{
		// Plays this object's own AudioSource at the sound volume read at click time, rather than
		// going through AudioManager.
		GetComponent<AudioSource>().volume = AppController.Instance.SoundVolume;
		GetComponent<AudioSource>().Play();
	}

	public void ShopButton(GameObject ShopGO)
	{
		AppController.Instance.AudioManager.PlayMenuButton();
		// The level name is fixed to Map here, unlike the in-level shop button, which sends the
		// active scene's name and build index.
		FirebaseAnalytics.LogEvent("OpenShop", FirebaseAnalytics.ParameterLevelName, "Map");
		ShopGO.GetComponent<ShopPanelManager>().OpenShopDialog();
		ShopGO.GetComponent<PanelFadeAnimationScript>().resetPanel = true;
		ShopGO.GetComponent<PanelFadeAnimationScript>().openPanel = true;
	}

	public void OpenPanel(GameObject OpenGO){

		AppController.Instance.AudioManager.PlayMenuButton();

		// Each panel open bumps the counter, and in a debug build every level is unlocked from
		// the fifth open onward.
		AppController.Instance.trickCounter++;

		if (AppController.Instance.trickCounter >= 5 && AppController.isDebugBuild) {
			HdoUtils.HdoDebugWarning("All levels are opened now");
			AppController.Instance.OpenAllLevels = true;
		}

		// The panel is activated before the fade flags are set, so a panel without
		// PanelFadeAnimationScript simply appears.
		OpenGO.SetActive (true);

		if (OpenGO.GetComponent<PanelFadeAnimationScript> () != null) {
			OpenGO.GetComponent<PanelFadeAnimationScript> ().resetPanel = true;
			OpenGO.GetComponent<PanelFadeAnimationScript> ().openPanel = true;
		}
	}

	public void FacebookButton()
	{
		AppController.Instance.AudioManager.PlayMenuButton();
		Application.OpenURL("https://www.facebook.com/ExampleGameStudio");
	}

	public void SoundButton()
	{
		AppController.Instance.AudioManager.PlayMenuButton();
		var curSoundVolume = AppController.Instance.SoundVolume;
		// Works as an on/off toggle: at or above 0.99 it mutes, at or below 0.01 it goes to full,
		// and a value in between, say 0.5, is left unchanged, though UpdateVolumes and SetOffGO
		// still run.
		if (curSoundVolume >= 0.99f) {
			AppController.Instance.SoundVolume = 0f;
		} else if (curSoundVolume <= 0.01f) {
			AppController.Instance.SoundVolume = 1f;
		}
		AppController.Instance.AudioManager.UpdateVolumes ();
		this.gameObject.GetComponent<VolumeSetter>().SetOffGO();
	}

	public void MusicButton()
	{
		AppController.Instance.AudioManager.PlayMenuButton();
		var curMusicVolume = AppController.Instance.MusicVolume;
		if (curMusicVolume >= 0.99f) {
			AppController.Instance.MusicVolume = 0f;
		} else if (curMusicVolume <= 0.01f) {
			AppController.Instance.MusicVolume = 1f;
		}
		AppController.Instance.AudioManager.UpdateVolumes ();
		this.gameObject.GetComponent<VolumeSetter>().SetOffGO();
	}

	public void MusicAndSoundButton()
	{
		AppController.Instance.AudioManager.PlayMenuButton();
		// Only the sound volume decides the branch and music is forced to match it, so with sound
		// at 1 and music at 0 a click sets both to 0.
		var curSoundVolume = AppController.Instance.SoundVolume;
		if (curSoundVolume >= 0.99f) {
			AppController.Instance.MusicVolume = 0f;
			AppController.Instance.SoundVolume = 0f;
		} else if (curSoundVolume <= 0.01f) {
			AppController.Instance.SoundVolume = 1f;
			AppController.Instance.MusicVolume = 1f;
		}
		AppController.Instance.AudioManager.UpdateVolumes ();
		this.gameObject.GetComponent<VolumeSetter>().SetOffGO();
	}

	public void LikeButton()
	{
		AppController.Instance.AudioManager.PlayMenuButton();
		var url = AppController.Instance.TAGsManager.getTAGsValue(TAGsManager.feature_RateURL);
		// A rate URL from TAGsManager takes precedence; only when it is null is a store URI built
		// from the app identifier, and a subplatform matching no branch leaves it null.
		if (url == null) {
			if (AppController.Instance.subPlatform.Equals (AndroidSubPlatform.GooglePlay)) {
				url = "market://details?id=" + Application.identifier;
			} else if (AppController.Instance.subPlatform.Equals (AndroidSubPlatform.SamsungGalaxyApps)) {
				url = "samsungapps://ProductDetail/" + Application.identifier;

			}else if (AppController.Instance.subPlatform.Equals (AndroidSubPlatform.Amazon)) {
				url = "amzn://apps/android?p=" + Application.identifier;

			}else if (AppController.Instance.subPlatform.Equals (AndroidSubPlatform.AmazonUnderground)) {
				url = "amzn://apps/android?p=" + Application.identifier;

			}
		}

		if (url != null) {
			// The player is marked as having rated as soon as the page is opened, with no check
			// that a rating was left.
			AppController.Instance.PlayerRatedGame = 1;
			HdoUtils.HdoDebugOut ("Open rate url: "+url);
			Application.OpenURL(url);

		} else {
			HdoUtils.HdoDebugOut("ERROR:: no url to open");
		}
	}

	public void MoreGamesButton()
	{
		AppController.Instance.AudioManager.PlayMenuButton();
		// Starts empty, so the check below uses IsNullOrEmpty, and an unmatched subplatform logs
		// an error instead of opening a page.
		string url = string.Empty;

		if (AppController.Instance.subPlatform.Equals (AndroidSubPlatform.GooglePlay)) {
			url = "https://play.google.com/store/apps/developer?id=Example+Game+Studio";
		} else if (AppController.Instance.subPlatform.Equals (AndroidSubPlatform.SamsungGalaxyApps)) {
			url = "http://www.samsungapps.com/appquery/sellerProductList.as?SellerID=SELLER_ID";

		}else if (AppController.Instance.subPlatform.Equals (AndroidSubPlatform.Amazon)) {
			url = "https://www.amazon.com/s/ref=bl_sr_mobile-apps?_encoding=UTF8&field-brandtextbin=ExampleGameStudio&node=2350149011";

		}else if (AppController.Instance.subPlatform.Equals (AndroidSubPlatform.AmazonUnderground)) {
			url = "https://www.amazon.com/s/ref=bl_sr_mobile-apps?_encoding=UTF8&field-brandtextbin=ExampleGameStudio&node=2350149011";

		}
		if (!string.IsNullOrEmpty(url)) {
			HdoUtils.HdoDebugOut ("Open more games url: "+url);
			Application.OpenURL(url);

		} else {
			HdoUtils.HdoDebugOut("ERROR:: no url to open");
		}
	}

	public void BackButton(GameObject dialog)
	{
		AppController.Instance.AudioManager.PlayMenuButton();
		if (dialog.GetComponent<PanelFadeAnimationScript>() != null) {
			dialog.GetComponent<PanelFadeAnimationScript>().hidePanel = true;
		}
		// The dialog is deactivated after the delay whether or not it had a fade script.
		StartCoroutine(CloseDialog(dialog));
	}

	IEnumerator CloseDialog(GameObject dialog)
	{
		// Half a second passes between requesting the hide and deactivating the object.
		yield return new WaitForSeconds(0.5f);
		dialog.SetActive(false);
		yield return null;
	}

	public void ExitButton()
	{
		Application.Quit();
	}
}
