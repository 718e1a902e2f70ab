using System.Collections;
using hdoplatform.domain;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The offer dialog (GameButtonsPanel.DialogGO): a rewarded video in return for a fast hint,
/// preview hints or skipping the level. ADsManager grants the reward when the video closes.
/// </summary>
public class SuggestDialogManager : MonoBehaviour
{
    public enum DialogType
    {
        Default,
        FastHint,
        PreviewHint,
        Skip
    }

    public Text TitleText;
    public Text MessageText;
    public Text WatchButtonText;

    private DialogType currentType = DialogType.Default;

    /// <summary>
    /// Shows the dialog with the texts of the offer. The caller starts the fade-in
    /// (PanelFadeAnimationScript).
    /// </summary>
    public void OpenDialog(DialogType type)
    {
        HdoUtils.HdoDebugOut("SuggestDialogManager : OpenDialog - " + type);
        currentType = type;
        gameObject.SetActive(true);

        string title = string.Empty;
        string message = string.Empty;
        switch (type)
        {
            case DialogType.FastHint:
                title = "Instant Hint";
                message = "Watch a video and use the hint right away";
                break;
            case DialogType.PreviewHint:
                title = "Preview Hint";
                message = "Watch a video and get 3 Preview Hints";
                break;
            case DialogType.Skip:
                title = "Skip level";
                message = "Watch a video and skip this level";
                break;
        }
        TitleText.text = LanguageController.Instance.GetString(title);
        MessageText.text = LanguageController.Instance.GetString(message);
        if (WatchButtonText != null)
        {
            WatchButtonText.text = LanguageController.Instance.GetString("Watch video");
        }
    }

    /// <summary>
    /// The watch button: closes the dialog and shows the rewarded video of the offer.
    /// </summary>
    public void WatchVideo()
    {
        AppController.Instance.AudioManager.PlayMenuButton();
        StartCoroutine(CloseDialogAndShowVideo());
    }

    private IEnumerator CloseDialogAndShowVideo()
    {
        GetComponent<PanelFadeAnimationScript>().hidePanel = true;
        // The wait matches the fade-out.
        yield return new WaitForSeconds(0.5f);

        ADsManager adsManager = FindObjectOfType<ADsManager>();
        bool isShown = adsManager != null && adsManager.ShowRewardedVideo(currentType);
        // Deactivating stops this coroutine, so it is the last step that needs it.
        gameObject.SetActive(false);
        if (!isShown)
        {
            HdoUtils.HdoDebugOut("SuggestDialogManager : no rewarded video for " + currentType);
            AppController.Instance.DisplayDialog("Error", "Video is not ready yet, try again later");
        }
    }
}
