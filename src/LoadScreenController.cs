/*
 * Shows a story text between levels, then opens AppController.LevelToLoad after twenty seconds or
 * on a tap after the first two. A tap stops both timer coroutines, so only one path loads a scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using hdoplatform.domain;

public class LoadScreenController : MonoBehaviour {

    public GameObject image;
    public GameObject storyText;
    public GameObject activityIndicator;

    private Text textScript;
    private bool press = false;
    private bool readyToSkip = false;

    private void Awake()
    {
        StartCoroutine(OpenLevelCoroutine());
        StartCoroutine(ReadyToSkip());

        SetStoryText();
    }

    void Update()
    {
        if (Input.GetButtonDown("Fire1") && readyToSkip)
        {
            // Cleared first so that further taps cannot trigger a second load.
            readyToSkip = false;
            press = true;
            PlayClick();
            StopAllCoroutines();
            activityIndicator.SetActive(true);

            if (AppController.Instance.LevelToLoad != SceneManager.GetActiveScene().buildIndex)
            {
                SceneManager.LoadScene(AppController.Instance.LevelToLoad);
            }
            else
            {
                AppController.Instance.MoveToLevel(1, false);
            }
        }

    }

    public void SetStoryText()
    {
        string text = string.Empty;

        textScript = storyText.GetComponent<Text>();

        // The key uses the level index minus 2, so LevelToLoad 5 gives "Level3text".
        string key = "Level" + (AppController.Instance.LevelToLoad - 2).ToString() + "text";

        // When LevelToLoad is the last build index, the end message is used instead.
        if (AppController.Instance.LevelToLoad + 1 < SceneManager.sceneCountInBuildSettings)
        {
            text = LanguageController.Instance.GetString(key);
        }
        else
        {
            text = LanguageController.Instance.GetString("common_message_end");
        }

        textScript.text = text;
    }

    IEnumerator OpenLevelCoroutine()
    {
        yield return new WaitForSeconds(20f);
        activityIndicator.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        // Unlike a tap, a timeout on the current scene loads the scene named MainMenu rather than
        // calling MoveToLevel.
        if (AppController.Instance.LevelToLoad != SceneManager.GetActiveScene().buildIndex)
        {
            SceneManager.LoadScene(AppController.Instance.LevelToLoad);
        }
        else if (AppController.Instance.LevelToLoad == SceneManager.GetActiveScene().buildIndex)
        {
            SceneManager.LoadScene("MainMenu");
        }
        else
        {
            AppController.Instance.MoveToLevel(1, false);
        }
    }
    IEnumerator ReadyToSkip()
    {
        yield return new WaitForSeconds(2f);
        readyToSkip = true;
    }

    public void PlayClick()
    {
        // Volume is reread from AppController on every click.
        GetComponent<AudioSource>().volume = AppController.Instance.SoundVolume;
        GetComponent<AudioSource>().Play();
    }
}
