/*
 * Marks a spot where a key can be placed inside a scroll view, and passes every drag and scroll
 * event on to the parent ScrollRect so the view still scrolls when the pointer is over the spot.
 * On mouse enter the spot records itself as Instance and as TransformKeys.mouseOverPosition. If
 * RepositoryCatcher.isHashed is set and the held repoID equals waitID, it calls
 * TransformKeys.SetPosition. On mouse exit it clears mouseOverPosition at the end of the frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PlaceKeysController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
{
    public static PlaceKeysController Instance;
    public GameObject keyAtThePlace;
    public string waitID;

    public ScrollRect MainScroll;

    private void Awake()
    {
        MainScroll = GetComponentInParent<ScrollRect>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        MainScroll.OnBeginDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        MainScroll.OnDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        MainScroll.OnEndDrag(eventData);
    }

	public void OnScroll(PointerEventData data)
	{
        MainScroll.OnScroll(data);
	}



    public void OnMouseEnter()
    {
        if (null != Instance)
        {
            // Stops the previous spot's pending exit coroutine, so it cannot clear
            // mouseOverPosition after this spot has set it.
            Instance.StopAllCoroutines();
        }

        Instance = this;
        if (null != TransformKeys.Instance)
        {
            TransformKeys.Instance.mouseOverPosition = this.gameObject;
            if (RepositoryCatcher.Instance.isHashed)
            {
                this.CheckItem();
            }

            Debug.Log("mouseOverPosition = " + this.gameObject.name);
        }
    }

    private void CheckItem()
    {
        if (TransformKeys.Instance.repoID == this.waitID)
        {
            TransformKeys.Instance.SetPosition();
        }
    }

    public void OnMouseExit()
    {
        StartCoroutine(this.OnMouseExitCoroutine());
    }

    private IEnumerator OnMouseExitCoroutine()
    {
        yield return new WaitForEndOfFrame();
        Instance = this;
        if (TransformKeys.Instance)
        {
            TransformKeys.Instance.mouseOverPosition = null;
        }
    }
}
