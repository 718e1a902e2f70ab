/*
 * Static helpers for Unity UI layout and input. They scale and place RectTransforms from a native
 * layout size using an aspect factor, format a capped hint count, test a screen point against a
 * viewport band or against objects that game-logic singletons track, and shrink a font until text
 * fits a width. The methods share no state: each reads what it needs from the GameObject passed
 * in, and some read global singletons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class GUIHelper
{
	public static float GetImageAspectRatio(Image image)
	{
		return (float)image.mainTexture.width / (float)image.mainTexture.height;
	}
	/// <summary>
	/// Native coordinates are measured from the top of a layout GuiNativeSize high, so y is flipped
	/// and the texture height subtracted. With ASPECT 0.5, a 200x100 texture at (40, 60) in an
	/// 800-high layout gets size (100, 50) and position (20, 0.5*(800-60-100)) = (20, 320).
	/// </summary>
	public static void ResizeComponent(GameObject component, Vector2 NativeComponentsCoords, Vector2 GuiNativeSize, GUIParameters GUIParams)
	{
		if (null == component)
		{
			return;
		}

		Image componentImage = component.GetComponent<Image>();
		RectTransform componentRect = component.GetComponent<RectTransform>();
		componentRect.sizeDelta = new Vector2(GUIParams.ASPECT * componentImage.mainTexture.width, GUIParams.ASPECT * componentImage.mainTexture.height);
		componentRect.localPosition = new Vector3(GUIParams.ASPECT * NativeComponentsCoords.x, GUIParams.ASPECT * (GuiNativeSize.y - NativeComponentsCoords.y - componentImage.mainTexture.height), componentRect.position.z);
	}

	public static void ResizeComponentOpposite(GameObject component, Vector2 NativeComponentsCoords, Vector2 GuiNativeSize, GUIParameters GUIParams)
	{
		Image componentImage = component.GetComponent<Image>();
		RectTransform componentRect = component.GetComponent<RectTransform>();
		componentRect.sizeDelta = new Vector2(GUIParams.ASPECT * componentImage.mainTexture.width, GUIParams.ASPECT * componentImage.mainTexture.height);
		// x is kept as a distance from the layout's right edge and subtracted from ScreenWidth.
		// With ASPECT 0.5, layout width 1600, x 1400 and ScreenWidth 1080, the distance is 100 and
		// the left edge lands at 980.
		float distanceFromRight = GUIParams.ASPECT * (GuiNativeSize.x - NativeComponentsCoords.x);
		componentRect.localPosition = new Vector3(GUIParams.ScreenWidth - distanceFromRight, GUIParams.ASPECT * (GuiNativeSize.y - NativeComponentsCoords.y - componentImage.mainTexture.height), componentRect.position.z);
	}

	public static void ResizeComponentByAspect(GameObject component, float aspect, bool useNativeSize = true)
	{
		// Resetting to native size first makes the result the texture size times aspect. Without
		// it, or with no Image, the current sizeDelta is multiplied, so repeated calls compound.
		if (useNativeSize && null != component.GetComponent<Image>())
		{
			component.GetComponent<Image>().SetNativeSize();
		}
		RectTransform componentRect = component.GetComponent<RectTransform>();
		componentRect.sizeDelta *= aspect;
	}

	public static void ResizeComponentByAspect(GameObject component, Vector2 size, float aspect)
	{
		RectTransform componentRect = component.GetComponent<RectTransform>();
		componentRect.sizeDelta = size * aspect;
	}
	public static void RecalculateLocalCoords(GameObject component, Vector2 originalCoords, float aspect)
	{
		RectTransform componentRect = component.GetComponent<RectTransform>();
		componentRect.localPosition = aspect * originalCoords;
	}
	public static string GetScopeString(int customCount = -1)
	{

		int n = -1;
		if (customCount == -1)
			n = hdoplatform.domain.AppController.Instance.hdoPlayer.FeaturePreviewHint;
		else
			n = customCount;
		// Above 99 shows "+", and zero or below shows "-": 150 gives "+", 0 gives "-", 42 gives
		// "42". A -1 passed explicitly reads the player's count just like the default.
		if (n > 99)
		{
			return "+";
		}
		if (n <= 0)
		{
			return "-";
		}
		return n.ToString();
	}

	public static bool IsPlayArea(Vector3 point)
	{
		// True only strictly inside viewport x 0.02 to 0.98 and y 0.19 to 0.98, so a point at
		// viewport (0.5, 0.1) returns false.
		if (Camera.main.ScreenToViewportPoint(point).y > 0.19f && Camera.main.ScreenToViewportPoint(point).y < 0.98f && Camera.main.ScreenToViewportPoint(point).x > 0.02f && Camera.main.ScreenToViewportPoint(point).x < 0.98f)
		{
			return true;
		}
		else
			return false;
	}

	public static bool IsActiveItem(Vector3 point)
	{
		bool result = false;

		EventSystem eventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();

		if (eventSystem.IsPointerOverGameObject())
		{
			var pointerData = ExtendedStandaloneInputModule.GetPointerEventData(-1);
			var hoveredObjects = pointerData.hovered;

			foreach (var hitGO in hoveredObjects)
			{
				// When several singletons exist, each later check replaces result, so the last
				// present one decides for that object; the loop stops at the first object found
				// active.
				if (GameLogicFind.Instance != null)
					result = GameLogicFind.Instance.activeItems.Contains(hitGO);

				if (GameLogicFindPair.Instance != null)
					result = GameLogicFindPair.Instance.activeItems.Contains(hitGO);

				if (GameLogicDifference.Instance != null)
					result = GameLogicDifference.Instance.selectedElementsRight.Contains(hitGO) || GameLogicDifference.Instance.selectedElementsLeft.Contains(hitGO);
				if (result)
				{
					Debug.Log(String.Concat("we hit active item with name ", hitGO.name));
					break;
				}

			}
		}
		return result;
	}

	public static string GetSpriteName(GameObject item)
	{
		// Replace drops every "_copy" in the name, so "key_copy" gives "key".
		return item.GetComponent<Image>().sprite.name.Replace("_copy", string.Empty);
	}

	//по тексту, стилю, мин. и макс. размеру вернет оптимальный размер шрифта для пользовательского интерфейса
	public static int GetOptimalFontSize(string textStr, FontStyle style, float maxWidth, int minFont, int maxFont)
	{
		int fontSize = maxFont;

		// A temporary "Temp" object, destroyed once measured, carries the Text used for measuring;
		// the font comes from the app's default font resource.
		GameObject go = new GameObject("Temp");
		Text text = go.AddComponent<Text>();
		text.font = Resources.Load<Font>(hdoplatform.domain.AppController.Instance.GUIParams.TextParams.DefaultFont);
		text.fontStyle = style;
		text.text = textStr;
		text.fontSize = fontSize;
		float textWidth = text.preferredWidth;
		float textHeight = text.preferredHeight;

		// Stops once width falls below maxWidth or fontSize reaches minFont. With maxFont 40 and
		// minFont 20, text that first fits at 33 returns 33, and text still too wide at 20 returns
		// 20.
		while (textWidth >= maxWidth)
		{
			if (fontSize <= minFont)
				break;
			fontSize--;
			text.fontSize = fontSize;
			textWidth = text.preferredWidth;
			textHeight = text.preferredHeight;
		}

		GameObject.Destroy(go);
		return fontSize;
	}
}
