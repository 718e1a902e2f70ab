/*
 * Maps the device system language to a locale code and applies it to SmartLocalization's
 * LanguageManager in Awake. Localized strings and textures are then served through the static
 * Instance. GetString and GetImage rerun detection if lang is still null.
 */
using UnityEngine;
using System;
using SmartLocalization;


public class LanguageController : MonoBehaviour {

    public static LanguageController Instance = null;

    private string lang;
	
	void Awake ()
    {
		Instance = this;
        CheckLanguage();
        if(lang != null)
        {
            LanguageManager.Instance.ChangeLanguage(lang);
        }
	}

    void Start()
    {
    }

    public string GetLanguage()
    {
        return lang;
    }

    private void CheckLanguage()
    {
        lang = Application.systemLanguage.ToString().ToLower();
        // Matching uses the lowercased enum name, and unlisted languages fall back to "en", so
        // lang is never null after this method. All Chinese variants map to "zh-CHS".
        switch(lang)
        {
            case "russian": lang = "ru"; break;
            case "english": lang = "en"; break;
            case "french": lang = "fr"; break;
            case "german": lang = "de"; break;
            case "italian": lang = "it"; break;
            case "japanese": lang = "ja"; break;
            case "koreana": case "korean": lang = "ko"; break;
            case "brazilian": case "portuguese": lang = "pt"; break;
            case "spanish": lang = "es"; break;
            case "ukrainian": lang = "uk"; break;
            case "dutch": lang = "nl"; break;
            case "tchinese": case "chinesetraditional": case "schinese": case "chinese": case "chinesesimplified": lang = "zh-CHS"; break;
            case "arabic": lang = "ar"; break;
            case "czech": lang = "cs"; break;
            case "polish": lang = "pl"; break;
            case "turkish": lang = "tr"; break;
            case "vietnamese": lang = "vi"; break;
            default: lang = "en"; break;
        }

        HdoUtils.HdoDebugOut("TIMETRAP LanguageController : systemLanguage - " + Application.systemLanguage + " | lang - " + lang);
    }
	
    public string GetString(string key)
    {
        if (lang == null)
        {
            CheckLanguage();
            if (lang != null)
                LanguageManager.Instance.ChangeLanguage(lang);
        }
        // Only debug builds turn a missing key into "wrong key"; release builds fall through to
        // GetTextValue.
        if (!LanguageManager.Instance.HasKey(key) && Debug.isDebugBuild)
        {
            Debug.LogWarning("Exeption: key " + key + " doesn't exists");
            return "wrong key";
        }
        string toReturn = LanguageManager.Instance.GetTextValue(key);

		// A null or empty translation returns the key itself instead of blank text.
		if (toReturn == null || toReturn.Equals (string.Empty)) {
			return key;
		}

        // For these locales, a space is added after the ideographic full stop and comma, and the
        // full-width comma becomes an ASCII comma plus a space.
        if (lang.Equals("ja") || lang.Equals("zh-CHT") || lang.Equals("zh-CHS"))
        {
            toReturn = toReturn.Replace("，", ", ");
            toReturn = toReturn.Replace("。", "。 ");
            toReturn = toReturn.Replace("、", "、 ");
        }

        return toReturn;
    }

    public Texture GetImage(string key)
    {
        if (lang == null)
        {
            CheckLanguage();
            if (lang != null)
                LanguageManager.Instance.ChangeLanguage(lang);
        }
        return LanguageManager.Instance.GetTexture(key);
    }
}
