/*
 * Keeps a Text label showing the localized name of the game nearest the middle of a cover-flow
 * scroll view. Start finds the scroll script and writes the first name. Update rewrites the text
 * only when the nearest-button index changes, and caches that index so unchanged frames skip the
 * lookup.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewCrossPromoTopTextChanger : MonoBehaviour
{
	CoverFlowScroll currentScrollScript;
	Text textField;
	int currentGameIndex;
	
	// Use this for initialization
	void Start ()
	{
		currentScrollScript = GameObject.Find("SelectLevelScrollView").GetComponent<CoverFlowScroll>();
		textField = gameObject.GetComponent<Text>();
		
		currentGameIndex = currentScrollScript.minDistanceButtonIndex;
		
		textField.text = LanguageController.Instance.GetString(GetCurrentGameName());
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (currentGameIndex != currentScrollScript.minDistanceButtonIndex)
		{
			textField.text = LanguageController.Instance.GetString(GetCurrentGameName());

			currentGameIndex = currentScrollScript.minDistanceButtonIndex;
		}
	}

	/// <summary>
	/// Maps indices 0 through 11 to localization keys. Any other index, such as -1 or 12, falls
	/// back to the key for index 0.
	/// </summary>
	string GetCurrentGameName()
	{
		switch (currentScrollScript.minDistanceButtonIndex)
		{
		case 0:
			return "hdo_name_TT";
		case 1:
			return "hdo_name_HL";
		case 2:
			return "hdo_name_CH";
		case 3:
			return "hdo_name_HZ";
		case 4:
			return "hdo_name_AW";
		case 5:
			return "hdo_name_BB";
		case 6:
			return "hdo_name_AG";
		case 7:
			return "hdo_name_NM";
		case 8:
			return "hdo_name_AA";
		case 9:
			return "hdo_name_TH";
		case 10:
			return "hdo_name_PH";
		case 11:
			return "hdo_name_MS";
		default:
			return "hdo_name_TT";
		}
	}
}
