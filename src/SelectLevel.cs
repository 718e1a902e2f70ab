/*
 * Drives one level button on the map. At Start it reads its level number from the object name,
 * decides whether the level is locked, highlights the last played level and sets a star sprite.
 * Update unlocks the button once if the global OpenAllLevels switch turns on. A click on an open
 * button shows the activity indicator and loads scene index number + 1 after a short delay; a
 * click on a locked button shows a dialog.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using hdoplatform.domain;

public class SelectLevel : MonoBehaviour {

	private int currentLevelNumber;
	private int countStar;
	private bool levelIsClosed = true;

	public GameObject whiteBackground;
	public GameObject lockImage;
	public GameObject starsImage;
	public GameObject countText;

	public GameObject activityIndicator;

	public Sprite oneStar;
	public Sprite twoStar;
	public Sprite threeStar;

	void Start () {
		// The name must reduce to digits, so Level12Button gives 12; any other leftover characters
		// make int.Parse throw.
		currentLevelNumber = int.Parse(this.gameObject.name.Replace("Level", string.Empty).Replace("Button", string.Empty));

		int sceneIndex = currentLevelNumber + 1;

		// The button is open when its number is below MaxPlayedLevel or is at most 1; with
		// MaxPlayedLevel 5, buttons 0 to 4 are open and 5 is locked.
		if(currentLevelNumber < AppController.Instance.MaxPlayedLevel || sceneIndex <= 2){
			levelIsClosed = false;
		}else{
			levelIsClosed = true;
		}
		SetLevelClosed();

		// The last played level is stored one-based, so it is highlighted at button number
		// LastPlayedLevel - 1.
		if (currentLevelNumber == AppController.Instance.LastPlayedLevel-1) {
			if(null != whiteBackground) {
				whiteBackground.SetActive(true);
			}
		} else {
			if(null != whiteBackground) {
				whiteBackground.SetActive(false);
			}
		}

		// Stars are looked up by scene index: counts 1 to 3 pick a sprite, any other positive
		// count clears it, and 0 leaves starsImage untouched.
		if (AppController.GetStarsForLevel(currentLevelNumber+1) > 0) {
			starsImage.SetActive(true);
			switch(AppController.GetStarsForLevel(currentLevelNumber+1)) {
			case 1:
				starsImage.GetComponent<Image>().sprite = oneStar;
				break;
			case 2:
				starsImage.GetComponent<Image>().sprite = twoStar;
				break;
			case 3:
				starsImage.GetComponent<Image>().sprite = threeStar;
				break;
			default:
				starsImage.GetComponent<Image>().sprite = null;
				break;
			}
		}
	}

	void OnApplicationQuit(){
		StopAllCoroutines();
	}

	void Update(){
		// Polled every frame; once the button is unlocked, levelIsClosed stays false, so the lock
		// image is updated only once.
		if (AppController.Instance.OpenAllLevels && levelIsClosed) {
			levelIsClosed = false;
			SetLevelClosed();
		}
	}

	public void OpenSelectedLevel(){
		AppController.Instance.AudioManager.PlayMenuButton();
		if (levelIsClosed) {
			HdoUtils.HdoDebugOut("HDO SelectLevel : OnPushSelected - level is closed");
			AppController.Instance.DisplayDialog("level_locked", "step_by_step_msg");
		} else {
			HdoUtils.HdoDebugOut("HDO SelectLevel : OnPushSelected");
			// A second tap within the delay restarts the wait instead of queuing another load.
			StopAllCoroutines();
			StartCoroutine(LoadLevel());
		}
	}

	IEnumerator LoadLevel(){
		activityIndicator.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		AppController.Instance.MoveToLevel(currentLevelNumber+1, false);
	}

	public void SetLevelClosed(){
		if(null != lockImage) {
			lockImage.SetActive(levelIsClosed);
		}
	}
}
