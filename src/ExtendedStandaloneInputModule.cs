using UnityEngine;
using UnityEngine.EventSystems;

// used to check if mouse is over an UI element - UI.Text,...
// see http://answers.unity3d.com/questions/1114936/how-to-disable-interaction-with-the-3d-world-when.html

public class ExtendedStandaloneInputModule : StandaloneInputModule
{
    /// <summary>
    /// Holds the last module that ran Awake; GetPointerEventData needs one in the scene first.
    /// </summary>
    private static ExtendedStandaloneInputModule _instance;

    public static PointerEventData GetPointerEventData(int pointerId = kMouseLeftId)
    {
        PointerEventData eventData;
        // Passing true creates pointer data for this id if none exists yet.
        _instance.GetPointerData(pointerId, out eventData, true);
        return eventData;
    }

    protected override void Awake()
    {
        base.Awake();
        _instance = this;
    }
}
