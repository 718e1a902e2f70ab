/*
 * Sets a music or sound toggle button's look from the stored volume when it wakes and on each
 * SetOffGO call.
 */
using UnityEngine;
using hdoplatform.domain;
using UnityEngine.UI;

public class VolumeSetter : MonoBehaviour {
	public GameObject OffGO;

	void Awake () {
		SetOffGO ();
	}

	/// <summary>
	/// Only volumes of at least 0.99 or at most 0.01 change anything: the first shows the image and
	/// hides OffGO, the second hides it and shows OffGO; 0.5 changes nothing.
	/// </summary>
	public void SetOffGO() {
		if (gameObject.name == "MusicButton") {
			if (AppController.Instance.MusicVolume >= 0.99f) {
				GetComponent<Image> ().color = new Color (1, 1, 1, 1);
				OffGO.SetActive (false);
			} else if (AppController.Instance.MusicVolume <= 0.01f) {
				GetComponent<Image> ().color = new Color (1, 1, 1, 0);
				OffGO.SetActive (true);
			}
		}
		if (gameObject.name == "SoundButton") {
			if (AppController.Instance.SoundVolume >= 0.99f) {
				GetComponent<Image> ().color = new Color (1, 1, 1, 1);
				OffGO.SetActive (false);
			} else if (AppController.Instance.SoundVolume <= 0.01f) {
				GetComponent<Image> ().color = new Color (1, 1, 1, 0);
				OffGO.SetActive (true);
			}
		}
	}
}
