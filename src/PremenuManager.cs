/*
 * Runs a pre-menu screen that loads the last played level after a tap or a timeout. With a
 * cross-promo panel assigned, Start opens it and starts neither timer; a SetReadyToSkip call then
 * starts the five-second timer. Without the panel, Start allows skipping after two seconds and
 * starts the timer itself. loadStarted lets LoadNextScene start at most once, whichever of tap or
 * timer comes first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using hdoplatform.domain;

public class PremenuManager : MonoBehaviour
{
	public GameObject activityIndicator;
	
	public GameObject frontImage;
	public GameObject frontBackground;
	
	public Text storyText;
	
	public GameObject crossPromoPanel;
	
	float alpha;
	float scale;

	bool loadStarted = false;

	bool readyToSkip = false;

	// Use this for initialization
	void Start ()
	{
		if (crossPromoPanel != null)
		{
			crossPromoPanel.SetActive(true);
			crossPromoPanel.GetComponent<PanelFadeAnimationScript>().openPanel = true;
		}
		else
		{
			StartCoroutine(ReadyToSkip());
			StartCoroutine(WaitTimeBeforeLoadNextScene());
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
        if (Input.GetButtonDown ("Fire1")) 
		{
			 // Only the first tap or the timeout starts the load.
			 if(readyToSkip && !loadStarted)
			 {
				 loadStarted = true;
				 StartCoroutine(LoadNextScene());
			 }
		}
	}

	void OnApplicationQuit()
	{
		HdoUtils.HdoDebugOut("***** PremenuManager:OnApplicationQuit");
		StopAllCoroutines();
	}

	/// <summary>
	/// Each call starts another five-second timer, even with false. loadStarted still keeps the
	/// load to a single start.
	/// </summary>
	public void SetReadyToSkip(bool value)
	{
		readyToSkip = value;

		StartCoroutine(WaitTimeBeforeLoadNextScene());
	}

	IEnumerator LoadNextScene()
	{
		// The activity indicator is shown 0.1 s before the level load is requested.
		activityIndicator.SetActive(true);
		yield return new WaitForSeconds(0.1f);

		// A stored level below 2 is raised to 2 and saved back, so 0 or 1 never reaches
		// MoveToLevel.
		if(AppController.Instance.LastPlayedLevel < 2)
		{
			AppController.Instance.LastPlayedLevel = 2;
		}
		AppController.Instance.MoveToLevel(AppController.Instance.LastPlayedLevel, false);
	}

	IEnumerator ReadyToSkip()
	{
		yield return new WaitForSeconds(2f);

		readyToSkip = true;
	}

	IEnumerator WaitTimeBeforeLoadNextScene()
	{
		yield return new WaitForSeconds(5f);

		// This test is what keeps a timer that ends after a tap from starting a second load.
		if (!loadStarted)
		{
			loadStarted = true;
			StartCoroutine(LoadNextScene());
		}
	}

	IEnumerator MoveToCenter()
	{
		var backgroundI = frontBackground.GetComponent<Image>();
		var imageRT = frontImage.GetComponent<RectTransform>();
		var imageI = frontImage.GetComponent<Image>();
		
		alpha = 1;
		
		// Fades the background out over about one second, then fades the image in until alpha
		// reaches 2; a tap or the timeout's load stops either loop.
		while (!loadStarted && backgroundI.color.a > 0)
		{
			if (alpha > 0)
			{
				alpha -= Time.deltaTime;
			}
			
			var lastcolor = backgroundI.color;
			
			backgroundI.color = new Color(lastcolor.r, lastcolor.g, lastcolor.b, alpha);
			
			yield return new WaitForSeconds(Time.deltaTime);
		}
		
		yield return new WaitForSeconds(Time.deltaTime);
		
		// Alpha restarts at 0 for the image. At one unit per second it reaches the limit of 2
		// after about two seconds.
		alpha = 0;
		
		while (!loadStarted && alpha < 2)
		{
			if (alpha <= 2)
			{
				alpha += Time.deltaTime;
			}
			
			var lastcolor = imageI.color;
			
			imageI.color = new Color(lastcolor.r, lastcolor.g, lastcolor.b, alpha);
			
			yield return new WaitForSeconds(Time.deltaTime);
		}
		
		yield return new WaitForSeconds(Time.deltaTime);
	}
}
