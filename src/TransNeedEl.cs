using hdoplatform.domain;
using UnityEngine;

/// <summary>
/// A needed item after it has flown to its slot in the panel (PickItem.ItemBackToUI enables this).
/// RepositoryCatcher starts and ends its drag; dropped over the level's place whose
/// PlaceKeysController.waitID is repoID it stays there, anywhere else it goes back to the slot.
/// </summary>
public class TransNeedEl : MonoBehaviour
{
    public int index;           // the panel slot (GameLogicFind.panelUIPoint) it was sent to
    public string repoID;       // the waitID of its place

    private bool isDragging;
    private Transform slot;

    /// <summary>
    /// Waiting in its slot, the item leaves presses to the tray under it: the tray's catcher picks
    /// the item nearest the press and starts the drag.
    /// </summary>
    void OnEnable()
    {
        gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    void Update()
    {
        if (isDragging)
        {
            // Screen pixels are world positions on the overlay canvas.
            gameObject.GetComponent<RectTransform>().position = Input.mousePosition;
        }
    }

    /// <summary>
    /// Lifts the item out of its slot to the top of the canvas, keeping its size.
    /// </summary>
    public void OnMouseDown()
    {
        if (!enabled || isDragging)
        {
            return;
        }
        RectTransform rect = gameObject.GetComponent<RectTransform>();
        Vector2 size = rect.rect.size;
        slot = transform.parent;
        transform.SetParent(transform.root);
        rect.anchorMin = new Vector2(0.5f, 0.5f);
        rect.anchorMax = new Vector2(0.5f, 0.5f);
        rect.sizeDelta = size;
        rect.position = Input.mousePosition;
        transform.SetAsLastSibling();
        isDragging = true;
    }

    public void OnMouseUp()
    {
        if (!isDragging)
        {
            return;
        }
        isDragging = false;

        GameObject place = GetPlaceUnderPointer();
        if (place != null)
        {
            HdoUtils.HdoDebugOut("TransNeedEl : " + gameObject.name + " placed at " + place.name);
            place.GetComponent<PlaceKeysController>().keyAtThePlace = gameObject;
            FillParent(place.transform);
            // A placed item stays where it is.
            enabled = false;
            AppController.Instance.AudioManager.PlaySpecificSound(7);
            RepositoryCatcher.Instance.CheckKeysAtPosition();
        }
        else
        {
            FillParent(slot);
        }
    }

    /// <summary>
    /// The free place of this item (RepositoryCatcher.slots) whose rectangle holds the pointer.
    /// </summary>
    private GameObject GetPlaceUnderPointer()
    {
        Vector3 pointer = Input.mousePosition;
        Vector3[] corners = new Vector3[4];
        foreach (GameObject place in RepositoryCatcher.Instance.slots)
        {
            if (place == null) continue;
            PlaceKeysController placeController = place.GetComponent<PlaceKeysController>();
            if (placeController.waitID != repoID || placeController.keyAtThePlace != null) continue;

            // Corners 0 and 2 are the bottom left and the top right.
            place.GetComponent<RectTransform>().GetWorldCorners(corners);
            if (pointer.x >= corners[0].x && pointer.x <= corners[2].x && pointer.y >= corners[0].y && pointer.y <= corners[2].y)
            {
                return place;
            }
        }
        return null;
    }

    private void FillParent(Transform parent)
    {
        transform.SetParent(parent);
        RectTransform rect = gameObject.GetComponent<RectTransform>();
        rect.anchorMin = new Vector2(0f, 0f);
        rect.anchorMax = new Vector2(1f, 1f);
        rect.offsetMin = Vector2.zero;
        rect.offsetMax = Vector2.zero;
        rect.localScale = Vector3.one;
    }
}
