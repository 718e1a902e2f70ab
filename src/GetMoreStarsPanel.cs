/*
 * Shows how many more stars the next level needs, then closes on a tap once a second has passed.
 * StartGetMoreStarsPanel fills the text and starts both panel fades, SkipDialog then arms
 * readyToSkip, and Update hides both panels and deactivates the object half a second later.
 */
using System.Collections;
using hdoplatform.domain;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GetMoreStarsPanel : MonoBehaviour 
{
	public GameObject starsCountInfoText;
	public GameObject firstAchieveInfoText;
	bool readyToSkip = false;
    public void StartGetMoreStarsPanel()
	{
		starsCountInfoText.GetComponentInChildren<Text>().text = LanguageController.Instance.GetString("You need %d more stars to open the next level").Replace("%d", (AppController.GetMinStarsForLevel(AppController.GetLevelNameByIndex(SceneManager.GetActiveScene().buildIndex)) - PlayerPrefs.GetInt ("starsCount")).ToString()).Replace(@"\u2605", '★'.ToString());
		starsCountInfoText.GetComponent<PanelFadeAnimationScript>().resetPanel = true;
		starsCountInfoText.GetComponent<PanelFadeAnimationScript>().openPanel = true;
		firstAchieveInfoText.GetComponent<PanelFadeAnimationScript>().resetPanel = true;
		firstAchieveInfoText.GetComponent<PanelFadeAnimationScript>().openPanel = true;
		StartCoroutine(SkipDialog());
    }

	IEnumerator SkipDialog()
	{
		yield return new WaitForSeconds(1f);
		readyToSkip = true;
		yield return null;
	}

	void Update () 
	{
		if (Input.GetButtonDown ("Fire1") && readyToSkip) 
		{
			starsCountInfoText.GetComponent<PanelFadeAnimationScript>().hidePanel = true;
			firstAchieveInfoText.GetComponent<PanelFadeAnimationScript>().hidePanel = true;
			StartCoroutine(CloseDialog());
			// Clearing the flag makes a single tap close the panel only once.
			readyToSkip = false;
		}
	}

	IEnumerator CloseDialog()
	{
		yield return new WaitForSeconds(0.5f);
		gameObject.SetActive(false);
		yield return null;
	}
}
