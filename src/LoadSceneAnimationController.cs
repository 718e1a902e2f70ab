/*
 * Coordinates a loading or intro screen whose child elements animate through keypoints, and leaves
 * it once all of them finish. Taps, or moveNext set by an element, advance every element together,
 * but only after a two-second delay. When all elements report their end,
 * CheckForEndOfAllAnimations picks the exit. The last build scene loads AppController.LevelToLoad
 * or returns to scene 1, scene 0 opens the last played level, and level scenes hide this screen's
 * parent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class LoadSceneAnimationController : MonoBehaviour
{
    public GameObject activityIndicator;
    public List<GameObject> activeElements;

    public bool moveNext = false;
    public bool isAnimationEnded = false;

    private bool isSkipable = false;
    private bool loadSceneInProgress = false;

    private void Awake()
    {
        // Replaced with an empty list, so elements must be added at runtime before
        // StartAllAnimations.
        activeElements = new List<GameObject>();
        StartCoroutine(MakeSkipable());   
    }

    public void StartAllAnimations()
    {
        foreach (GameObject element in activeElements)
        {
            element.GetComponent<LoadscreenImageAndTextManager>().StartAnimationCoroutine();
        }
    }
    void Update()
    {
        // moveNext is cleared only in the skippable branch, so an advance requested in the first
        // two seconds is held until skipping is allowed.
        if (Input.GetButtonDown("Fire1") || moveNext)
        {
            if (isSkipable)
            {
                Debug.Log("We move to next screen");
                moveNext = false;
                foreach (GameObject element in activeElements)
                {
                    element.GetComponent<LoadscreenImageAndTextManager>().NextKeypoint();
                }
            }
        }
    }

    public void CheckForEndOfAllAnimations()
    {
        // Multiplies 1 or 0 per element, so the result stays 1 only when every element has ended;
        // an empty list also counts as finished.
        int countEndedAnimations = 1;
        foreach (GameObject element in activeElements)
        {
            countEndedAnimations *= element.GetComponent<LoadscreenImageAndTextManager>().isEnded ? 1 : 0;
        }
        if (countEndedAnimations == 1)
        {
            if (SceneManager.GetActiveScene().buildIndex + 1 == SceneManager.sceneCountInBuildSettings)
            {
                StartCoroutine(OpenLevelCoroutine());
            }
            else
            {
                StartCoroutine(OpenLevelOrHidePrescriptCoroutine());
            }
        }
    }

    IEnumerator MakeSkipable()
    {
        // Clicks are disabled one frame after Awake, and skipping is enabled two seconds later.
        yield return null;
        hdoplatform.domain.AppController.IgnoreClicking(true);
        yield return new WaitForSeconds(2f);
        isSkipable = true;
    }
    IEnumerator OpenLevelCoroutine()
    {
        activityIndicator.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        // loadSceneInProgress stops a repeat call from starting a second async load. If
        // LevelToLoad is the current scene, the audio crossfades to the menu source and scene 1
        // opens instead.
        if (hdoplatform.domain.AppController.Instance.LevelToLoad != SceneManager.GetActiveScene().buildIndex && !loadSceneInProgress)
        {
            StartCoroutine(LoadSceneAssync(hdoplatform.domain.AppController.Instance.LevelToLoad));
        }
        else
        {
            if (hdoplatform.domain.AppController.Instance.LevelToLoad == SceneManager.GetActiveScene().buildIndex)
            {
                hdoplatform.domain.AppController.Instance.AudioManager.fadeOut(hdoplatform.domain.AppController.Instance.AudioManager.BackgroundSource, 1f, 0f);
                hdoplatform.domain.AppController.Instance.AudioManager.fadeIn(hdoplatform.domain.AppController.Instance.AudioManager.MenuSource, 2f, 0f);
                hdoplatform.domain.AppController.Instance.MoveToLevel(1, false);
            }
        }
    }
    IEnumerator OpenLevelOrHidePrescriptCoroutine()
    {
        Debug.Log("OpenLevelOrHidePrescriptCoroutine started");
        isAnimationEnded = true;
        if (SceneManager.GetActiveScene().buildIndex == 0 || SceneManager.GetActiveScene().buildIndex + 1 == SceneManager.sceneCountInBuildSettings)
        {
            activityIndicator.SetActive(true);
        }
        yield return null;

        if (GameObject.Find("ZoomInfoPanel") != null)
        {
            // A ZoomInfoPanel not yet shown is told to wait before setup, and one already shown is
            // deactivated.
            if (!PlayerPrefs.HasKey("zoomInfoPanelWasShown"))
            {
                GameObject.Find("ZoomInfoPanel").GetComponent<ZoomInfoManager>().waitBeforeSetup = true;
            }
            else
            {
                GameObject.Find("ZoomInfoPanel").SetActive(false);
            }
        }

        yield return null;

        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            // A LastPlayedLevel of 0 or 1 is raised to 2 before MoveToLevel.
            if (hdoplatform.domain.AppController.Instance.LastPlayedLevel < 2)
            {
                hdoplatform.domain.AppController.Instance.LastPlayedLevel = 2;
            }
            hdoplatform.domain.AppController.Instance.MoveToLevel(hdoplatform.domain.AppController.Instance.LastPlayedLevel, false);
        }
        else if (SceneManager.GetActiveScene().buildIndex + 1 == SceneManager.sceneCountInBuildSettings)
        {
            hdoplatform.domain.AppController.Instance.AudioManager.fadeOut(hdoplatform.domain.AppController.Instance.AudioManager.BackgroundSource, 1f, 0f);
            hdoplatform.domain.AppController.Instance.AudioManager.fadeIn(hdoplatform.domain.AppController.Instance.AudioManager.MenuSource, 2f, 0f);
            hdoplatform.domain.AppController.Instance.MoveToLevel(1, false);
        }
        else
        {
            // Clicks are re-enabled only when the level's ItemScore is above zero.
            if (hdoplatform.domain.AppController.getLevelParameters(SceneManager.GetActiveScene().name).ItemScore > 0)
            {
                hdoplatform.domain.AppController.IgnoreClicking(false);
            }
            if (GameLogicFind.Instance != null)
            {
                GameLogicFind.Instance.isPrescriptEnds = true;
            }

            this.transform.parent.gameObject.SetActive(false);
        }
    }

    private IEnumerator LoadSceneAssync(int index)
    {
        // Set before the load begins so that OpenLevelCoroutine will not start another one.
        loadSceneInProgress = true;
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(index);

        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }
}
