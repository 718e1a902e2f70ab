/*
 * Turns a scene object into a tappable trigger and plays a scripted reaction chosen by the
 * object's name. Awake makes sure a Button exists and, a frame later, points its click at
 * OnPushObj. The tap turns off raycasts and starts the coroutine for the known name. The reactions
 * swap frames by changing the alpha of objects found by name, set AnimatedItemController triggers,
 * play sounds and show text. They end by opening the end dialog or flagging the end screen. The
 * door reaction adds this component to the "key" object, so a tap on the key then runs the key
 * reaction.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using hdoplatform.domain;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//бросание элемента на определенное место
public class MoveTo : MonoBehaviour
{
    private bool levelEndStarted = false;

    private GameObject level;
    private Button thisButton;

    private void Awake()
    {
        // Any CanvasGroup is removed first, so it can no longer override this object's alpha,
        // raycasts or interactability.
        Destroy(gameObject.GetComponent<CanvasGroup>());

        // An existing Button is reused and the PickItem behaviour dropped. Otherwise the Image
        // must accept raycasts before an added Button can receive taps.
        if (GetComponent<Button>() != null)
        {
            Destroy(gameObject.GetComponent<PickItem>());
            thisButton = GetComponent<Button>();
        }
        else
        {
            GetComponent<Image>().raycastTarget = true;
            thisButton = gameObject.AddComponent<Button>();
        }

        thisButton.interactable = true;
        StartCoroutine(ReplaceClickListeners(thisButton));
    }

    private IEnumerator ReplaceClickListeners(Button thisButton)
    {
        // Clearing only after a frame has passed also removes listeners added during that first
        // frame, for example by a PickItem whose Destroy does not take effect until the frame
        // ends.
        yield return null;
        thisButton.onClick.RemoveAllListeners();
        yield return null;
        thisButton.onClick.AddListener(() => { OnPushObj(); });
    }

    // Use this for initialization
    private void Start()
    {
        level = gameObject.transform.parent.gameObject;
    }

    public void OnPushObj()
    {
        // Turning off raycasts stops a second tap from starting the sequence again; stopping
        // coroutines cancels ReplaceClickListeners if it is still pending.
        GetComponent<Image>().raycastTarget = false;
        StopAllCoroutines();
        ActivateTrigger();
    }

    private void ActivateTrigger()
    {
        // Names are compared exactly and case-sensitively. An object whose name matches none of
        // these only loses its raycasts and does nothing else.
        if (gameObject.name == "arm")
        {
            StartCoroutine(ActivateArm());
        }

        if (gameObject.name == "door1")
        {
            StartCoroutine(ActivateDoor());
        }

        if (gameObject.name == "key")
        {
            StartCoroutine(ActivateKey());
        }

        if (gameObject.name == "fence")
        {
            StartCoroutine(ActivateFence());
        }
        if (gameObject.name == "mask")
        {
            StartCoroutine(ActivateMask());
        }

    }

    private IEnumerator ActivateMask()
    {
        // Only sets the trigger flag on this object's own AnimatedItemController; the single yield
        // lets it run as a coroutine like the other reactions.
        GetComponent<AnimatedItemController>().triggerActive = true;
        yield return null;
    }

    private IEnumerator ActivateFence()
    {
        // GameObject.Find returns only active objects, so "catscript", "fence2" and "fence3" must
        // stay active (hidden through alpha only), or these lines throw a NullReferenceException.
        GameObject.Find("catscript").GetComponent<AnimatedItemController>().triggerActive = true;

        // Alpha 0 hides this frame and alpha 1 shows fence2; after 0.3 s fence2 is hidden and
        // fence3 shown, giving a three-frame swap without deactivating anything.
        GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        GameObject.Find("fence2").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        yield return new WaitForSeconds(0.3f);
        GameObject.Find("fence2").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        GameObject.Find("fence3").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
    }
    private IEnumerator ActivateArm()
    {
        GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        GameObject itemToActivate = GameObject.Find("armplay");
        itemToActivate.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        AppController.Instance.AudioManager.PlaySpecificSound(1);
        itemToActivate.GetComponent<AnimatedItemController>().triggerActive = true;
        GameLogicFind.Instance.TextPanel.GetComponent<TextPanelWorker>()
            .DisplayText(true, LanguageController.Instance.GetString("Well done!"));
        // The end dialog opens one second after the "Well done!" text appears.
        yield return new WaitForSeconds(1f);
        GameLogicFind.Instance.gameObject.GetComponent<EndGame>().DialogTrue();
    }

    private IEnumerator ActivateDoor()
    {
        GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        GameObject.Find("door2").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        AppController.Instance.AudioManager.PlaySpecificSound(2);
        // From the tap, door3 replaces door2 at 0.3 s and three animations start together; sound 3
        // follows at about 1.3 s and the key text at about 3.3 s.
        yield return new WaitForSeconds(0.3f);
        GameObject.Find("door2").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        GameObject.Find("door3").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        GameObject.Find("faust1").GetComponent<AnimatedItemController>().triggerActive = true;
        GameObject.Find("boom").GetComponent<AnimatedItemController>().triggerActive = true;
        GameObject.Find("key1").GetComponent<AnimatedItemController>().triggerActive = true;
        yield return new WaitForSeconds(1f);
        AppController.Instance.AudioManager.PlaySpecificSound(3);
        yield return new WaitForSeconds(2f);
        GameLogicFind.Instance.TextPanel.GetComponent<TextPanelWorker>()
            .DisplayText(true, LanguageController.Instance.GetString("key"));
        GameObject.Find("key").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        // Adding MoveTo makes the revealed key tappable through its own Awake. Because its name is
        // "key", that tap runs ActivateKey.
        GameObject.Find("key").AddComponent<MoveTo>();
    }

    private IEnumerator ActivateKey()
    {
        // As the last sibling, the key is drawn above the rest of its siblings while it flies.
        gameObject.transform.SetAsLastSibling();
        var startPosition = gameObject.transform.position;
        // Screen.width / 2 and Screen.height / 2 are integer divisions, so odd screen sizes round
        // the centre down.
        var movetoPosition = new Vector3(Screen.width / 2, Screen.height / 2, startPosition.z);
        var size = 1f;
        // dist counts down from 1.5 to below 1, so each loop sums about half a second of
        // deltaTime. Scale grows by about 0.5, to roughly 1.5. At 100 units per second the key
        // moves at most about 50 units toward the centre, not all the way.
        var dist = 1.5f;
        while (dist >= 1f)
        {
            dist -= Time.deltaTime;
            if (size <= 1.5f)
            {
                size += Time.deltaTime;
            }
            gameObject.transform.localScale = new Vector3(size, size, 1f);
            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, movetoPosition, 100f * Time.deltaTime);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        GameLogicFind.Instance.TextPanel.GetComponent<TextPanelWorker>().DisplayText(true, LanguageController.Instance.GetString("Well done!"));
        dist = 1.5f;
        // The return leg mirrors the first. Scale drops back to about 1 and the key moves up to
        // about 50 units back toward startPosition.
        while (dist >= 1f)
        {
            dist -= Time.deltaTime;
            if (size >= 1f)
            {
                size -= Time.deltaTime;
            }
            gameObject.transform.localScale = new Vector3(size, size, 1f);
            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position,
                startPosition, 100f * Time.deltaTime);

            yield return new WaitForSeconds(Time.deltaTime);
        }

        dist = 1.5f;
        // Scale is forced to exactly 1, because the loop stops within one deltaTime of it.
        gameObject.transform.localScale = new Vector3(1f, 1f, 1f);

        // The target lies 50 units left of and 150 units above the screen's top-left corner. The
        // key takes 2 s to get there while spinning 360 degrees per second, with endless linear
        // loops.
        movetoPosition = new Vector3(-50f, Screen.height + 150);

        transform.DOMove(movetoPosition, 2f, false);
        transform.DOLocalRotate(Vector3.forward * 360,
            1, RotateMode.LocalAxisAdd).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);
        transform.DOPlay();
        yield return new WaitForSeconds(1);
        // The end-screen flag is set after 1 s, halfway through the 2 s exit move.
        GameLogicFind.Instance.gameObject.GetComponent<EndGame>().readyToShowEndscreen = true;
    }

    private IEnumerator ScaleTo(GameObject obj)
    {

        GetComponent<Button>().interactable = false;
        var canvas = GameObject.Find("LevelCanvas");

        var scroll = canvas.GetComponentInChildren<ScrollRect>();
        var RT = obj.GetComponent<RectTransform>();

        var newNormalizedPosition = (RT.anchorMin + RT.anchorMax) / 2f;

        var originalScale = canvas.GetComponent<CanvasScaler>().scaleFactor;
        var targetScale = Mathf.Max(2, originalScale + 0.5f);

        var elapsedTime = 0f;
        float time = 2;

        while (elapsedTime < time)
        {
            var position = Vector2.Lerp(scroll.normalizedPosition,
                newNormalizedPosition, (elapsedTime / time));
            canvas.GetComponent<CanvasScaler>().scaleFactor = Mathf.Lerp(originalScale, targetScale, (elapsedTime / time));
            scroll.normalizedPosition = position;
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        if (!levelEndStarted)
        {
            var levelParams = AppController.getLevelParameters(SceneManager.GetActiveScene().name);
            if (levelParams.ItemScore > 0)
            {
                GameObject.Find("GameController").GetComponent<EndGame>().DialogTrue();
            }
            else
            {
                AppController.Instance.MoveToLevel(SceneManager.GetActiveScene().buildIndex + 1, false);
            }

            levelEndStarted = true;
        }
    }
}
