using UnityEngine;
using UnityEngine.EventSystems;

/** 
 * This code block is used for controlling left and rigth scrollview.
 * In case of pressing/dragging action The script returns dragging value to other script.
 * */
public class MouseOverControl : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    /// <summary>
    /// Read each time ScrollToFinger syncs, to tell which ScrollRect the user is dragging.
    /// </summary>
    public bool dragging;

	void Start(){
		dragging = false;
	}

    // This function is called when dragging starts.
    public void OnBeginDrag(PointerEventData data)
    {
        dragging = true;
    }

    // This function is called when dragging ends.
    public void OnEndDrag(PointerEventData data)
    {
        dragging = false;
    }
}
