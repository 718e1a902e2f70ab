/*
 * On Start, replaces the attached Text's content with LanguageController's string for key.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextLocalizationController : MonoBehaviour {

    public string key;

	// Use this for initialization
	void Start () {
        this.gameObject.GetComponent<Text>().text = LanguageController.Instance.GetString(this.key);
	}
}
