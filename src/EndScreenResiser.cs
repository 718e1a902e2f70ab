/*
 * During Awake, puts the localized replay prompt into the score message's Text component and then
 * hides that object, so it starts inactive with its text ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndScreenResiser : MonoBehaviour {

	public GameObject Panel;
	public GameObject InterfaceGO;
	public GameObject Stars;
	public GameObject Score;
	public GameObject ScoreMessage;
	public GameObject ButtonReplay;
	public GameObject ButtonNext;
    public GameObject ButtonMenu;

	void Awake () {
		ResizeDialog ();
	}


	void ResizeDialog () {

		Text message = ScoreMessage.GetComponent<Text> ();
		message.text = LanguageController.Instance.GetString ("replay_prompt_msg");
		ScoreMessage.SetActive (false);
	}

}
