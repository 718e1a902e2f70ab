/*
 * Sets up one level icon in a stand row. Once enabled, it unlocks the icon from saved progress and
 * swaps in completed sprites based on values stored in PlayerPrefs. Its public methods start the
 * row's level. Throughout, the level number is the index of the parent StandRowManager's levelName
 * plus one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using hdoplatform.domain;

public class StandItemController : MonoBehaviour
{
    public Sprite CompletedItemSprite;
    public Sprite CompletedStarsSprite;
    public Sprite CompletedClockSprite;
    public GameObject StarsImage;
    public GameObject TimerText;
    public GameObject ClockImage;
    public GameObject LockImage;
    public GameObject Particle;
    public int time;

    /// <summary>
    /// Runs on every enable and waits one frame before reading the parent row.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(WaitAndStart());
    }

    private IEnumerator WaitAndStart()
    {
        yield return null;

        // Only icons with a lock image are gated: with MaxPlayedLevel 3, level indices 0 to 2
        // become clickable.
        if (null != LockImage)                                  // try to lock level icon
        {
            if (AppController.GetIndexByLevelName(GetComponentInParent<StandRowManager>().levelName) < AppController.Instance.MaxPlayedLevel)
            {
                // level was played OR it is the latest available level
                GetComponent<Button>().interactable = true;
                LockImage.SetActive(false);
            }
            else
            {
                // level wasn't played
                GetComponent<Button>().interactable = false;
            }
        }
        // Only the first matching case applies. An icon whose name ends in 1 or 2 counts as done
        // when the level's FindGame value reaches that number. Otherwise, three stars or a
        // FindInTime value of 1 completes it.
        if (this.gameObject.name.EndsWith("1") &&
             PlayerPrefs.GetInt("FindGame" + (AppController.GetIndexByLevelName(GetComponentInParent<StandRowManager>().levelName) + 1)) >= 1)
        {
            TryShowParticles();
            this.gameObject.GetComponent<Image>().sprite = CompletedItemSprite;
        }
        else if (this.gameObject.name.EndsWith("2") &&
                  PlayerPrefs.GetInt("FindGame" + (AppController.GetIndexByLevelName(GetComponentInParent<StandRowManager>().levelName) + 1)) >= 2)
        {
            TryShowParticles();
            this.gameObject.GetComponent<Image>().sprite = CompletedItemSprite;
        }
        else if (null != StarsImage &&
                  AppController.GetStarsForLevel(AppController.GetIndexByLevelName(GetComponentInParent<StandRowManager>().levelName) + 1) == 3)
        {
            TryShowParticles();
            this.gameObject.GetComponent<Image>().sprite = CompletedItemSprite;
            StarsImage.GetComponent<Image>().sprite = CompletedStarsSprite;
        }
        else if (null != ClockImage &&
                  PlayerPrefs.GetInt("FindInTime" + (AppController.GetIndexByLevelName(GetComponentInParent<StandRowManager>().levelName) + 1)) == 1)
        {
            TryShowParticles();
            this.gameObject.GetComponent<Image>().sprite = CompletedItemSprite;
            ClockImage.GetComponent<Image>().sprite = CompletedClockSprite;
        }

    }

    private void TryShowParticles()
    {
        // Particles play once per icon name, since the name is stored as a PlayerPrefs key and
        // later visits find it.
        if (null != Particle && !PlayerPrefs.HasKey(this.gameObject.name))
        {
            Particle.SetActive(true);
            PlayerPrefs.SetInt(this.gameObject.name, 1);
        }

    }

    // klik na tipku
    public void LoadLevel()
    {
        AppController.Instance.AudioManager.PlayMenuButton();
        // Build indices 0 and 1 pass false as the animation flag; the rest pass true.
        bool animation = !(SceneManager.GetActiveScene().buildIndex <= 1);
        AppController.Instance.MoveToLevel(AppController.GetIndexByLevelName(GetComponentInParent<StandRowManager>().levelName) + 1, animation);
    }

    public void LoadLevelWithTimer()
    {
        AppController.Instance.AudioManager.PlayMenuButton();
        bool animation = !(SceneManager.GetActiveScene().buildIndex <= 1);

        // The icon's time is stored under "timer" before the move to the level.
        PlayerPrefs.SetInt("timer", time);
        AppController.Instance.MoveToLevel(AppController.GetIndexByLevelName(GetComponentInParent<StandRowManager>().levelName) + 1, animation);
    }
}
