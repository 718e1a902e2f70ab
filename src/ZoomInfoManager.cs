using System.Collections;
using hdoplatform.domain;
using UnityEngine;
using UnityEngine.UI;

public class ZoomInfoManager : MonoBehaviour
{
    public Sprite wheelZoom;      // set sprites in Unity editor
    public Sprite touchZoom;      // set sprites in Unity editor
    public bool waitBeforeSetup;  // function SetupInfoPanel() has to be called from the animation
    public bool readyToClose;     // indicate if InfoPanel can be closed now
    public bool isClosing;        // indicate panel is already closing
    public GameObject zoomImage;  // reference, set in editor
    public GameObject zoomText;   // reference, set in editor
    public GameObject scrollImage;// reference, set in editor
    public GameObject nextButton; // reference, set in editor
    public GameObject closeButton;// reference, set in editor
    private void Start()
    {
    }
    /// <summary>
    /// Polled every frame so that an animation event can request setup by raising waitBeforeSetup
    /// instead of calling SetupInfoPanel directly.
    /// </summary>
    private void Update()
    {
        if (waitBeforeSetup)
        {
            AppController.IgnoreClicking(true);
            gameObject.GetComponent<Image>().enabled = true;
            gameObject.GetComponent<Animator>().enabled = true;
            SetupInfoPanel();
            waitBeforeSetup = false;
        }

        // Any nonzero scroll-wheel movement counts, but it only closes the panel once readyToClose
        // has been set.
        if (Input.GetAxis("Mouse ScrollWheel") > 0f || Input.GetAxis("Mouse ScrollWheel") < 0f)
        {
            if (readyToClose)
            {
                CloseButton();
            }
        }
    }

    public void SetupInfoPanel()
    {
        // Stores the shown flag before anything else, so the panel is marked as seen even if it is
        // closed early.
        PlayerPrefs.SetInt("zoomInfoPanelWasShown", 1);
        waitBeforeSetup = false;
        // The wheel sprite is chosen whenever a mouse is present, even on devices that also have
        // touch.
        if (Input.mousePresent) // check if zooming with a mouse scrollWheel is possible
        {
            zoomImage.GetComponent<Image>().sprite = wheelZoom;
        }
        else // otherwise touch gestures to zoom will be used - mobiles/touchPanel
        {
            zoomImage.GetComponent<Image>().sprite = touchZoom;
        }
        StartCoroutine(ReadyToNext());
    }

    /// <summary>
    /// Timeline: after 1 s the close countdown starts (close enabled at 1.5 s, auto-close at 5.5
    /// s); at 2.5 s the panel may close and Next becomes clickable; the 4 s wait here would close
    /// at 6.5 s, but the earlier auto-close stops this coroutine first.
    /// </summary>
    private IEnumerator ReadyToNext()
    {
        yield return new WaitForSeconds(1f);
        StartCoroutine(ReadyToClose());
        AppController.IgnoreClicking(true);
        yield return new WaitForSeconds(1.5f);
        readyToClose = true;
        nextButton.GetComponent<Button>().interactable = true;
        yield return new WaitForSeconds(4f);
        CloseButton();
    }

    public void NextButton()
    {
        // Stops both pending auto-close countdowns so the second page gets its own full timer.
        StopAllCoroutines();
        readyToClose = false;
        closeButton.SetActive(true);
        scrollImage.SetActive(true);
        nextButton.SetActive(false);
        zoomImage.SetActive(false);
        zoomText.GetComponent<Text>().text = LanguageController.Instance.GetString("This is a 360 panorama, you can scroll it");
        StartCoroutine(ReadyToClose());
    }

    private IEnumerator ReadyToClose()
    {
        yield return new WaitForSeconds(0.5f);
        closeButton.GetComponent<Button>().interactable = true;
        yield return new WaitForSeconds(4f);
        CloseButton();
    }

    public void CloseButton()
    {
        // Guards against double closing from the scroll wheel, a button and the timers all racing
        // to call this.
        if (!isClosing)
        {
            isClosing = true;
            closeButton.GetComponent<Button>().interactable = false;
            // Stops the auto-close timers, which also end in CloseButton; ClosePanelAfterSecond is
            // started afterwards so this call does not cancel it.
            StopAllCoroutines();
            gameObject.GetComponent<Animator>().SetTrigger("closeZoomInfoPanel");
            StartCoroutine(ClosePanelAfterSecond());
        }
    }

    private IEnumerator ClosePanelAfterSecond()
    {
        // Waits one second for the close animation before clicks are allowed again and the panel
        // is hidden.
        yield return new WaitForSeconds(1f);
        AppController.IgnoreClicking(false);
        gameObject.SetActive(false);
    }
}
