/*
 * Keeps a wrapping panorama of level buttons in place as the player scrolls and the screen
 * changes. Start records each button's base position and size. Each frame, Update clamps the
 * panel's vertical scroll to plus or minus offset and moves any button that drifts too far from
 * the center marker by one background width to the other side. When the screen size or full-screen
 * state changes and the zoom differs, a coroutine rebuilds every button from its base values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using hdoplatform.domain;

public class PanoramaScrollingManager : MonoBehaviour
{
	private float kZoom = 1f;
	/// <summary>
	/// The first instance to wake becomes Instance. A later one destroys only this component, not
	/// its GameObject.
	/// </summary>
	public static PanoramaScrollingManager Instance;
	public RectTransform scrollPanel;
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
	private bool firstTime = true;
	private bool currentScreenState;
	
	
	
	void Awake()
	{
		currentScreenState = Screen.fullScreen;
		
		if (Instance == null)
		{
			Instance = this;
		}
		else
		{
			Destroy(this);
		}
	}
	
	void Start()
	{
		scaler = GameObject.Find("LevelCanvas").GetComponent<CanvasScaler>();
		
		distance = new float[buttonsArray.Count];
		
		// An empty slot gets zero entries, so the start lists stay in step with buttonsArray.
		for (int i = 0; i < buttonsArray.Count; i++)
		{
			if (buttonsArray[i] != null)
			{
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
		// A screen change alone does not rescale; the child LevelController's kZoom must also
		// differ from the zoom last applied. The stored size and mode update only when the
		// coroutine resumes 0.05 s later.
		if (deviceHeight != Screen.height || deviceWidth != Screen.width || Screen.fullScreen != currentScreenState)
		{
			if (currentZoom != gameObject.GetComponentInChildren<LevelController>().kZoom)
			{
				StartCoroutine(CalculateAspect());
			}
		}
		
		// currentScaleFactor starts at 0, so the first frame computes offset for any non-zero
		// scale factor. After that, offset is recomputed only on a change.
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
				// distance is in world units, so the 4000 limit is scaled by zoom and canvas
				// scale. With kZoom 1 and scale 0.5, a button more than 2000 units left of center
				// jumps right by sizeBG.x.
				distance[i] = center.transform.position.x - buttonsArray[i].transform.position.x;
				
				if (distance[i] > 4000f * kZoom * currentScaleFactor)
				{
					float X = buttonsArray[i].GetComponent<RectTransform>().anchoredPosition.x;
					float Y = buttonsArray[i].GetComponent<RectTransform>().anchoredPosition.y;
					
					Vector2 posit = new Vector2(X + sizeBG.x * kZoom, Y);
					
					buttonsArray[i].GetComponent<RectTransform>().anchoredPosition = posit;
				}
				
				if (distance[i] < -4000f * kZoom * currentScaleFactor)
				{
					float X = buttonsArray[i].GetComponent<RectTransform>().anchoredPosition.x;
					float Y = buttonsArray[i].GetComponent<RectTransform>().anchoredPosition.y;
					
					Vector2 posit = new Vector2(X - sizeBG.x * kZoom, Y);
					
					buttonsArray[i].GetComponent<RectTransform>().anchoredPosition = posit;
				}
			}
		}
	}
	
	IEnumerator CalculateAspect()
	{
		yield return new WaitForSeconds(0.05f);
		
		currentScreenState = Screen.fullScreen;
		deviceHeight = Screen.height;
		deviceWidth = Screen.width;
		
		kZoom = GameObject.Find("BackgroundArt").GetComponent<LevelController>().cummulativeZoom;
		currentZoom = gameObject.GetComponentInChildren<LevelController>().kZoom;
		
		for (int i = 0; i < buttonsArray.Count; i++)
		{
			if (buttonsArray[i] != null)
			{
				// Positions come from Start's recorded values, not the current ones, so earlier
				// wrap jumps are reset. A base x of 300 with kZoom 1.5 gives 450.
				buttonsArray[i].GetComponent<RectTransform>().anchoredPosition = buttonsStartPosition[i] * kZoom;
				buttonsArray[i].GetComponent<RectTransform>().sizeDelta = sizeStartValue[i] * kZoom;
				
				// Buttons carrying a Particle2DUGUI also get a uniform localScale equal to kZoom.
				if (buttonsArray[i].GetComponent<Particle2DUGUI>() != null)
				{
					buttonsArray[i].GetComponent<RectTransform>().localScale = Vector3.one * kZoom;
				}
			}
		}
	}
	
	/// <summary>
	/// Offset is half of (zoomed height minus zoomed height divided by scale), plus a share set by
	/// MinZoom. With sizeBG.y 1000, kZoom 1, scale 2 and MinZoom 0.8, the first value is 500, then
	/// 250 + 50 = 300.
	/// </summary>
	void CalculateOffset()
	{
		currentScaleFactor = GameObject.Find("LevelCanvas").GetComponent<UnityEngine.UI.CanvasScaler>().scaleFactor;
		offset = sizeBG.y * kZoom / currentScaleFactor;
		offset = ((sizeBG.y * kZoom - offset) / 2f) + (offset * (1f - AppController.Instance.GUIParams.MinZoom) / 2f);
	}
}
