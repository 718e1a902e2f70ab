/*
 * Handles the in-level buttons for opening the shop, returning to the map and using a time jump,
 * and logs each of these actions to Firebase Analytics. With the skip feature, the time jump
 * shakes one or two rects and then loads the next scene by build index. Without it, the time jump
 * opens a suggestion dialog instead. Awake publishes the component through the static Instance,
 * and isMovingToNextLevel lets only the first finished shake start a load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using hdoplatform.domain;
using Firebase.Analytics;
using DG.Tweening;

public class GameButtonsScrollBar : MonoBehaviour {

	/// <summary>
	/// Assigned in every Awake, so a later instance replaces an earlier one, and other scripts can
	/// rely on it only after this component has woken.
	/// </summary>
	public static GameButtonsScrollBar Instance;

	public GameObject DialogGO;

	RectTransform scrollBar;
	Vector3 startPos;
	Vector3 needPos;

	public RectTransform rect1;
	public RectTransform rect2;

	bool pressMission;
	bool moveScrollBar;

	/// <summary>
	/// Latches to true on the first MoveToNextLvl call, because with both rects shaking, each
	/// finished tween calls MoveToNextLvl.
	/// </summary>
	bool isMovingToNextLevel = false;

	void Awake(){
		Instance = this;
	}

	void Start(){
		if (scrollBar != null) {
			startPos = scrollBar.anchoredPosition;
			needPos = new Vector3 (scrollBar.anchoredPosition.x, 75, 0);
		}
	}

	public void ShopInGame(){
		AppController.Instance.AudioManager.PlayMenuButton();
		Parameter[] parameters = {
			new Parameter(FirebaseAnalytics.ParameterLevelName, SceneManager.GetActiveScene().name),
			new Parameter(FirebaseAnalytics.ParameterLevel, SceneManager.GetActiveScene().buildIndex)
		};
		FirebaseAnalytics.LogEvent("OpenShop", parameters);

		GameButtonsPanel.Instance.ShopGO.GetComponent<ShopPanelManager>().OpenShopDialog();
		GameButtonsPanel.Instance.ShopGO.GetComponent<PanelFadeAnimationScript>().resetPanel = true;
		GameButtonsPanel.Instance.ShopGO.GetComponent<PanelFadeAnimationScript>().openPanel = true;
		GameButtonsPanel.Instance.Menu();
	}

	public void MapInGame(){
		GameButtonsPanel.Instance.activityIndicator.SetActive(true);

		AppController.Instance.AudioManager.PlayMenuButton();

		FirebaseAnalytics.LogEvent("LoadMenuBeforeEndLevel");

		// Loads the fixed build index 1 rather than a scene relative to the current one.
		AppController.Instance.MoveToLevel(1, false);
	}

	public void JumpTimeInGame(){

		AppController.Instance.AudioManager.PlayMenuButton();

		if (AppController.Instance.hdoPlayer.FeatureSkip) {
			FirebaseAnalytics.LogEvent("UseTimeJump");
			ShakeDisplay(rect1);
			if(rect2 != null) {
				ShakeDisplay(rect2);
			}

		} else {

			if(null != DialogGO) {

				GameButtonsPanel.Instance.closeMenuIfNeeded();
				GameButtonsPanel.Instance.removeWordsHighlightingIfNeeded();

				DialogGO.GetComponent<SuggestDialogManager>().OpenDialog(SuggestDialogManager.DialogType.Skip);
				DialogGO.GetComponent<PanelFadeAnimationScript>().resetPanel = true;
				DialogGO.GetComponent<PanelFadeAnimationScript>().openPanel = true;
			}
		}
	}

	void ShakeDisplay(Transform target) {
		// DOTween shake of 3 seconds, strength 5, vibrato 30 and randomness 90, without snapping
		// and with fade-out; MoveToNextLvl runs when it finishes, so with rect2 set it is called
		// twice.
		target.DOShakePosition(3, 5, 30, 90, false, true).OnComplete(() => MoveToNextLvl());
	}

	void MoveToNextLvl(){
		GameButtonsPanel.Instance.activityIndicator.SetActive(true);
		if (!isMovingToNextLevel) {
			isMovingToNextLevel = true;
			// For example, from build index 7 this loads index 8.
			AppController.Instance.MoveToLevel(SceneManager.GetActiveScene().buildIndex + 1, false);
		}
	}
}
