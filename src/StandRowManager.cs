/*
 * Sets up one level entry in one of two modes. With no levelImage it is a row in the
 * level-selection strip, hidden by progress; with one it is a bottom-panel button locked by
 * progress.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using hdoplatform.domain;

public class StandRowManager : MonoBehaviour {
	public List<GameObject> buttons;

	public GameObject levelImage;
	public GameObject levelImageLock;
	public GameObject split;

	public string levelName;
	public int levelIndex;

	// Use this for initialization
	void Start () {
		if (null == levelImage && GameLogicFind.Instance == null) {
			if (levelIndex == 0) {
				GameObject.Find ("LeftButton").SetActive (false);
				GameObject.Find ("RightButton").SetActive (false);
			}
			split.SetActive(false);
			gameObject.SetActive (false);
			return;
		}

		// Rows after MaxPlayedLevel - 2 are hidden, so with MaxPlayedLevel 5 indices above 3
		// disappear; Start still continues after hiding.
		if (null == levelImage && AppController.GetIndexByLevelName (levelName) > AppController.Instance.MaxPlayedLevel - 2) {
			split.SetActive(false);
			gameObject.SetActive (false);
		}


		//выбор уровня
		if (null == levelImage) {
			if (levelName == SceneManager.GetActiveScene().name) {
				GameObject panel = gameObject.transform.parent.gameObject;
				// Shifts the strip left 510 units per index so the current level's row is in view.
				panel.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-levelIndex * 510, panel.GetComponent<RectTransform> ().anchoredPosition.y);
			}
		}

		//нижняя панель
		if (levelImage != null) {
			if (AppController.GetIndexByLevelName (levelName) < AppController.Instance.MaxPlayedLevel) {
				levelImage.GetComponent<Button>().interactable = true;
				levelImageLock.SetActive (false);
			} else {
				levelImage.GetComponent<Button>().interactable = false;
			}
		}
    }

	//загрузка уровня при нажатии на кнопку выбора уровня
	public void LoadLevel () {
		AppController.Instance.AudioManager.PlayMenuButton ();

		bool animation = SceneManager.GetActiveScene().buildIndex > 1;

		AppController.Instance.MoveToLevel (AppController.GetIndexByLevelName (levelName) + 1, animation);
	}
	
}
