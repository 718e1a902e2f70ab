/*
 * Drives a parallax layer that follows the main level panorama at its own horizontal rate. Awake
 * derives a speed from parallaxValue and finds the LevelPanel's PanoramaScrollingManager to borrow
 * its scroll panel. It then spreads this layer's buttons by that speed and records their base
 * positions and sizes. Each frame, Update copies the main panel's position with x multiplied by
 * speed, then clamps, wraps and rescales buttons as the panorama manager does, with wrap jumps
 * stretched by speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using hdoplatform.domain;

public class ParallaxScrollviewManager : MonoBehaviour
{
	private float kZoom = 1f;
	private float speed = 1.1f;
	public float parallaxValue;
	public RectTransform scrollPanel;
	private GameObject MainLevelPanel;
	public List<GameObject> buttonsArray;
	public RectTransform center;
	List<Vector2> buttonsStartPosition = new List<Vector2>();
	List<Vector2> sizeStartValue = new List<Vector2>();
	private float[] distance;
	private float currentZoom;
	private float deviceHeight;
	private float deviceWidth;
	public Vector2 sizeBG;
	public float offset;
	private float currentScaleFactor;
	private CanvasScaler scaler;
	private RectTransform mainScrollPanel;
	private bool currentScreenState;
	
	
	void Awake()
	{
		currentScreenState = Screen.fullScreen;
		// A parallaxValue of 0 gives speed 1.1; 0.2 gives 1.32. It is read in Awake, so it uses
		// the serialized value.
		speed = (1f + parallaxValue) * 1.1f;
		MainLevelPanel = GameObject.Find("LevelPanel");
		
		distance = new float[buttonsArray.Count];
		
		scaler = GameObject.Find("LevelCanvas").GetComponent<CanvasScaler>();
		// Needs a LevelPanel object carrying a PanoramaScrollingManager whose scrollPanel is
		// assigned.
		mainScrollPanel = MainLevelPanel.GetComponent<PanoramaScrollingManager>().scrollPanel;
		
		ResetObjectsPosition();
	}
	
	void ResetObjectsPosition()
	{
		foreach (var item in buttonsArray)
		{
			// Empty slots are left for the loop below.
			if (item == null)
			{
				continue;
			}
			// Multiplies each x by speed: with speed 1.32, x 500 becomes 660. This matches the
			// faster rate at which the panel follows the main scroll.
			item.GetComponent<RectTransform>().anchoredPosition = new Vector2(item.GetComponent<RectTransform>().anchoredPosition.x + item.GetComponent<RectTransform>().anchoredPosition.x * (speed - 1f),
				item.GetComponent<RectTransform>().anchoredPosition.y);
		}
		
		// An empty slot gets zero entries, so the start lists stay in step with buttonsArray.
		for (int i = 0; i < buttonsArray.Count; i++)
		{
			if (buttonsArray[i] != null)
			{
				// Base values are recorded after the spread, so CalculateAspect rescales the
				// spread positions and not the authored ones.
				buttonsStartPosition.Add(buttonsArray[i].GetComponent<RectTransform>().anchoredPosition);
				sizeStartValue.Add(buttonsArray[i].GetComponent<RectTransform>().sizeDelta);
			}
			else
			{
				buttonsStartPosition.Add(Vector2.zero);
				sizeStartValue.Add(Vector2.zero);
			}
		}
	}
	
	void Update()
	{
		// x follows the main panel scaled by speed, so -1000 becomes -1320 at speed 1.32. y is
		// copied as is, and the clamp below then limits it by this layer's own offset.
		scrollPanel.anchoredPosition = new Vector2(mainScrollPanel.anchoredPosition.x * speed, mainScrollPanel.anchoredPosition.y);
		
		if (deviceHeight != Screen.height || deviceWidth != Screen.width || Screen.fullScreen != currentScreenState)
		{
			if (currentZoom != gameObject.GetComponentInChildren<LevelController>().kZoom)
			{
				StartCoroutine(CalculateAspect());
			}
		}
		
		if (scaler.scaleFactor != currentScaleFactor)
		{
			CalculateOffset();
		}
		
		if (scrollPanel.anchoredPosition.y > offset)
		{
			scrollPanel.anchoredPosition = new Vector2(scrollPanel.anchoredPosition.x, offset);
		}
		
		if (scrollPanel.anchoredPosition.y < -offset)
		{
			scrollPanel.anchoredPosition = new Vector2(scrollPanel.anchoredPosition.x, -offset);
		}
		
		for (int i = 0; i < buttonsArray.Count; i++)
		{
			if (buttonsArray[i] != null)
			{
				distance[i] = center.transform.position.x - buttonsArray[i].transform.position.x;
				
				if (distance[i] > 4000f * kZoom * currentScaleFactor)
				{
					float X = buttonsArray[i].GetComponent<RectTransform>().anchoredPosition.x;
					float Y = buttonsArray[i].GetComponent<RectTransform>().anchoredPosition.y;
					
					// The jump is one background width times zoom times speed, to match the spread
					// from ResetObjectsPosition. The trigger distance is the same as in the
					// panorama manager.
					Vector2 posit = new Vector2(X + sizeBG.x * kZoom * speed, Y);
					
					buttonsArray[i].GetComponent<RectTransform>().anchoredPosition = posit;
				}
				
				if (distance[i] < -4000f * kZoom * currentScaleFactor)
				{
					float X = buttonsArray[i].GetComponent<RectTransform>().anchoredPosition.x;
					float Y = buttonsArray[i].GetComponent<RectTransform>().anchoredPosition.y;
					
					Vector2 posit = new Vector2(X - sizeBG.x * kZoom * speed, Y);
					
					buttonsArray[i].GetComponent<RectTransform>().anchoredPosition = posit;
				}
			}
		}
	}
	
	IEnumerator CalculateAspect()
	{
		yield return new WaitForSeconds(0.05f);
		
		deviceHeight = Screen.height;
		deviceWidth = Screen.width;
		currentScreenState = Screen.fullScreen;
		
		// kZoom comes from the BackgroundArt LevelController. currentZoom comes from a
		// LevelController under this object, which is the value Update compares against.
		kZoom = GameObject.Find("BackgroundArt").GetComponent<LevelController>().cummulativeZoom;
		currentZoom = gameObject.GetComponentInChildren<LevelController>().kZoom;
		
		for (int i = 0; i < buttonsArray.Count; i++)
		{
			if (buttonsArray[i] != null)
			{
				buttonsArray[i].GetComponent<RectTransform>().anchoredPosition = buttonsStartPosition[i] * kZoom;
				// Unlike the panorama manager, no localScale is set here, even for particle
				// buttons.
				buttonsArray[i].GetComponent<RectTransform>().sizeDelta = sizeStartValue[i] * kZoom;
			}
		}
	}
	
	/// <summary>
	/// Same formula as the panorama manager, but the result clamps this layer's own vertical
	/// position.
	/// </summary>
	void CalculateOffset()
	{
		currentScaleFactor = GameObject.Find("LevelCanvas").GetComponent<UnityEngine.UI.CanvasScaler>().scaleFactor;
		offset = sizeBG.y * kZoom / currentScaleFactor;
		offset = ((sizeBG.y * kZoom - offset) / 2f) + (offset * (1f - AppController.Instance.GUIParams.MinZoom) / 2f);
	}
}
