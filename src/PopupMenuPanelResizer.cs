using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fits the pop-up menu of a level (GameButtonsPanel.scrollMenu) to the screen: its buttons are
/// squares as wide as the panel, stacked from the bottom, and the panel is as tall as the stack.
/// The layout is redone when the resolution changes, as GUIPanelResizer does.
/// </summary>
public class PopupMenuPanelResizer : MonoBehaviour
{
    public List<GameObject> Buttons;    // from the bottom up

    private float ScreenWidth;
    private float ScreenHeight;

    private void Update()
    {
        if (ScreenWidth != Screen.width || ScreenHeight != Screen.height)
        {
            InitPopupMenuPanelResizer();
        }
    }

    public void InitPopupMenuPanelResizer()
    {
        ScreenWidth = Screen.width;
        ScreenHeight = Screen.height;

        RectTransform panel = GetComponent<RectTransform>();
        float size = panel.rect.width;
        panel.sizeDelta = new Vector2(panel.sizeDelta.x, size * Buttons.Count);

        for (int i = 0; i < Buttons.Count; i++)
        {
            RectTransform button = Buttons[i].GetComponent<RectTransform>();
            button.anchorMin = new Vector2(0.5f, 0f);
            button.anchorMax = new Vector2(0.5f, 0f);
            button.pivot = new Vector2(0.5f, 0f);
            button.sizeDelta = new Vector2(size, size);
            button.anchoredPosition = new Vector2(0f, size * i);
        }
    }
}
