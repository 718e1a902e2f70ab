/*
 * On Start, shows the button and the optional hand, then displays LocalizationManager's reset task
 * text in findText. It logs an error if that text is empty but still displays it. In the END_all
 * scene it also replaces the messageend object's Image with a localized, best-fit Text.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TransitionNext : MonoBehaviour
{
    public GameObject hand;
    public GameObject button;
    public GameObject findText;

    float timeHandVisible;
    float timeHandInVisible = 10;

    void Start()
    {
        button.SetActive(true);  

        if (hand != null)
        {
            hand.SetActive(true); 
        }

        string s = LocalizationManager.Instance.ResetValueStr();
        if (s.Equals(string.Empty))
        {
            HdoUtils.HdoDebugError("TIMETRAP TransitionNext: taskPanelText is empty");
        }
        findText.GetComponent<TextPanelWorker>().DisplayText(true, s);

        if (SceneManager.GetActiveScene().name == "END_all")
        {
            StartCoroutine(AddEndText());
        }
    }

    private IEnumerator AddEndText()
    {
        GameObject messageend = GameObject.Find("messageend");
        Destroy(messageend.GetComponent<Image>());

        // Destroy takes effect only at the end of the frame, and a GameObject holds one Graphic,
        // so the Text is added a frame later.
        yield return null;
        Text messageendText = messageend.AddComponent<Text>();
        messageendText.text = LanguageController.Instance.GetString("messageEND_all");
        messageendText.font = Resources.Load<Font>("Fonts/NotoSans-Bold");
        messageendText.fontSize = 55;
        messageendText.alignment = TextAnchor.MiddleCenter;
        messageendText.resizeTextForBestFit = true;
        messageendText.resizeTextMaxSize = 100;
    }
}
