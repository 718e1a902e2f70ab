/*
 * Shows a one-time hint next to the map and time-jump buttons. Start checks for a saved preference
 * key. If the key is missing, a coroutine waits for the loading screen to go away. It then opens
 * the game menu, waits for its scroll bar to stop, and places and sizes both hints beside their
 * buttons. After two more seconds, a Fire1 press in Update saves the key and hides the panel, so
 * later runs hide it at once in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapInfoPanel : MonoBehaviour
{
	public GameObject mapInfo;
	public GameObject timeJumpInfo;

	private bool readyToSkip = false;

	void Start ()
	{
		if(!PlayerPrefs.HasKey("mapInfoPanelShown"))
		{		
			StartCoroutine(MapInfoCoroutine());
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	void Update ()
	{
		if(Input.GetButtonDown("Fire1"))
		{
			if(readyToSkip)
			{
				PlayerPrefs.SetInt("mapInfoPanelShown", 1);
				gameObject.SetActive(false);
			}
		}
	}

	IEnumerator MapInfoCoroutine()
	{
		// GameObject.Find returns only active objects, so this loop ends once LoadscreenPanel is
		// deactivated or destroyed. It checks once per second.
		while(GameObject.Find("LoadscreenPanel") != null)
		{
			yield return new WaitForSeconds(1f);
		}

		yield return new WaitForSeconds(1f);

		GameButtonsPanel.Instance.Menu();

		while(GameButtonsPanel.Instance.moveScrollBar)
		{
			yield return null;
		}

		mapInfo.SetActive(true);
		timeJumpInfo.SetActive(true);

		float hintButtonSize = GameObject.Find("GuiPanel").GetComponent<GUIPanelResizer>().hintButtonSize;

		RectTransform mapRT = GameObject.Find("Map").GetComponent<RectTransform>();
		// X is the width of the button's parent. Y rescales the button's screen y to a 600-high
		// reference: y 540 on a 1080-pixel screen gives 300.
		mapInfo.GetComponent<RectTransform>().anchoredPosition = new Vector2(mapRT.parent.GetComponent<RectTransform>().sizeDelta.x, mapRT.position.y * 600 / Screen.height);
		// Each hint is four hint-button sizes wide and one high, then enlarged by 1.2. A size of
		// 50 gives 240 by 60.
		mapInfo.GetComponent<RectTransform>().sizeDelta = new Vector2(hintButtonSize * 4f, hintButtonSize * 1f) * 1.2f;

		RectTransform jumpRT = GameObject.Find("TimeJump").GetComponent<RectTransform>();
		timeJumpInfo.GetComponent<RectTransform>().anchoredPosition = new Vector2(jumpRT.parent.GetComponent<RectTransform>().sizeDelta.x, jumpRT.position.y * 600 / Screen.height);
		timeJumpInfo.GetComponent<RectTransform>().sizeDelta = new Vector2(hintButtonSize * 4f, hintButtonSize * 1f) * 1.2f;

		yield return new WaitForSeconds(2f);

		// Before this point, a Fire1 press in Update does nothing.
		readyToSkip = true;
	}
}
