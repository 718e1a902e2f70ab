/*
 * Runs the rate-the-game dialog. OpenRateDialog shows the dialog with localized texts and sets
 * AppController.IgnoreClicking(true). The rate and later handlers both end in the same coroutine,
 * which fades the dialog out, resets IgnoreClicking and hides the panel. Rate resolves its URL the
 * same way as the menu's like button and also logs a Rate event.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using UnityEngine.UI;
using hdoplatform.domain;
using Firebase.Analytics;

public class RatePanelManager : MonoBehaviour {

	public GameObject Panel;

	public GameObject TextRate;
	public GameObject ButtonRate;
	public GameObject ButtonRateLater;

	void SetupDialog(){
		Text text = TextRate.GetComponentInChildren<Text>();
		text.text = LanguageController.Instance.GetString ("RateText");

		Text buttonRate = ButtonRate.GetComponentInChildren<Text>();
		buttonRate.text = LanguageController.Instance.GetString ("YesRate");

		Text ratelater = ButtonRateLater.GetComponentInChildren<Text>();
		ratelater.text = LanguageController.Instance.GetString ("btnLater");
	}

	public void OpenRateDialog(){
		this.gameObject.SetActive(true);
		// Texts are filled on every open, after activation, so they follow the language current at
		// that moment.
		SetupDialog();
		this.GetComponent<PanelFadeAnimationScript>().openPanel = true;
		// Paired with IgnoreClicking(false) in CloseDialogCoroutine, which both button handlers
		// reach.
		AppController.IgnoreClicking(true);
	}

	public void Rate(){
		AppController.Instance.AudioManager.PlayMenuButton();
		var url = AppController.Instance.TAGsManager.getTAGsValue(TAGsManager.feature_RateURL);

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
			AppController.Instance.PlayerRatedGame = 1;
			HdoUtils.HdoDebugOut ("Open rate url: "+url);
			FirebaseAnalytics.LogEvent("Rate");
			Application.OpenURL(url);
		} 

		// The dialog closes even when no URL was found, so it never stays open after the tap.
		StartCoroutine(CloseDialogCoroutine());
	}

	public void CloseDialog(){
		AppController.Instance.AudioManager.PlayMenuButton();
		FirebaseAnalytics.LogEvent ("RateLater");
		StartCoroutine(CloseDialogCoroutine());
	}

	IEnumerator CloseDialogCoroutine(){
		GetComponent<PanelFadeAnimationScript>().hidePanel = true;
		yield return new WaitForSeconds(0.5f);
		// Clicks are released before the object deactivates itself, which is the coroutine's last
		// effective step.
		AppController.IgnoreClicking(false);
		gameObject.SetActive(false);
		yield return null;
	}
}
