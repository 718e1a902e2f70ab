/*
 * Registers itself as Instance and fills the optional message Text with the string keyed by the
 * scene name plus "message". It also caches the "Well done!" string in str, which ResetValueStr
 * reads again and returns.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class LocalizationManager : MonoBehaviour {

    public static LocalizationManager Instance;
    public Text message;
    public string str;

    void Awake()
    {
        Instance = this;
    }

	void Start ()
    {
        string levelName = SceneManager.GetActiveScene().name;
        switch (levelName)
        {
            default:
                if (message != null)
                {
                    message.text = LanguageController.Instance.GetString(levelName + "message");
                }
                break;
        }
        str = LanguageController.Instance.GetString("Well done!");
        Debug.Log("Get string " + str);
    }

    public string ResetValueStr()
    {
        str = LanguageController.Instance.GetString("Well done!");
        Debug.Log("TIMETRAP LocalizationManager : ResetValueStr - " + str);
        return str;
    }
}
