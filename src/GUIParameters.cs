using UnityEngine;

/// <summary>
/// Screen-dependent layout values, built once by AppController. A class, so a change of MinZoom
/// made by GUIPanelResizer is seen by every reader.
/// </summary>
public class GUIParameters
{
    public float ScreenWidth;
    public float ScreenHeightInInchs;
    public float DPI;
    // Native layout coordinates are scaled by ASPECT to screen pixels.
    public Vector2 GuiNativeSize;
    public float ASPECT;
    public float MainPanelHeight;
    public float MinZoom;
    public TextParameters TextParams;
    public Timings Timings;
}
