/*
 * Lets a UI item be dragged from its repository cell and dropped into a matching slot, then plays
 * that item's scene-specific reveal. A press hands control to Update, which moves the item with
 * the pointer. The release then decides between a slot and the way home. A slot is accepted only
 * if its waitID equals this item's repoID, and in some scenes only once other slots by index are
 * filled. MoveToStart then glides the item to its new parent and fixes its anchors. After a slot
 * placement, CheckTrigger runs the fades, sprite swaps and sounds tied to the item's GameObject
 * name. Slot occupancy is shared through each PlaceKeysController's keyAtThePlace, which this
 * class sets and clears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using hdoplatform.domain;
using UnityEngine.SceneManagement;

/// <summary>
/// Dragged key component; every method here acts on the GameObject it is attached to.
/// </summary>
public class TransformKeys : MonoBehaviour
{
    /// <summary>
    /// Set to the most recently pressed key in OnMouseDown; it is only ever overwritten, never
    /// cleared.
    /// </summary>
    public static TransformKeys Instance;

    /// <summary>
    /// Toggled so that, while dragging or flying, pointer raycasts pass through this item to
    /// whatever lies beneath it.
    /// </summary>
    public CanvasGroup cvsGrp;

    /// <summary>
    /// True from an accepted press until release or SetPosition; Update only follows the pointer
    /// while it is set.
    /// </summary>
    private bool isDragging;

    /// <summary>
    /// Target compared against in MoveToStart to tell a return to the repository from a slot
    /// placement; BackToStart passes it as the destination.
    /// </summary>
    private Vector3 startPosKey;

    //repository
    public int index; // index of my Item in Wait/Repozitory

    /// <summary>
    /// Matched against each slot's waitID, and used as the file name of this item's sprites under
    /// Resources.
    /// </summary>
    public string repoID;//string ID for all game

    /// <summary>
    /// Sprite restored by BackToStart; when null, BackToStart loads
    /// Images/Repository/&lt;repoID&gt; instead.
    /// </summary>
    public Sprite startImage;

    /// <summary>
    /// Sprite shown once the item is placed; when not assigned in the inspector, Awake loads it by
    /// scene name and repoID.
    /// </summary>
    public Sprite activeImage;
    /// <summary>
    /// The three extra sprites are loaded only for the object named wire1; CheckWire picks one by
    /// the slot's name.
    /// </summary>
    private Sprite activeImage2;
    private Sprite activeImage3;
    private Sprite activeImage4;

    //place
    public GameObject mouseOverPosition;
    /// <summary>
    /// Result of the last CheckDistance call: the nearest slot with a matching waitID within range,
    /// or null.
    /// </summary>
    public GameObject closiestSlot;

    //wait
    public GameObject ui;

    /// <summary>
    /// Slot the item currently occupies, or null while it sits in the repository; keep it in step
    /// with that slot's keyAtThePlace.
    /// </summary>
    public GameObject myCurrentPlace;

    /// <summary>
    /// Cleared while MoveToStart runs, so presses, and further MoveToStart calls, are ignored until
    /// the item has landed.
    /// </summary>
    private bool isTargetable = true;

    /// <summary>
    /// Prepares the CanvasGroup, the placed-state sprites and the home container. It runs before
    /// any drag, so repoID must already be set on the instance for the sprite path.
    /// </summary>
    private void Awake()
    {
        // An existing CanvasGroup is reused as configured. A new one is made interactive and set
        // to ignore parent groups, so an enclosing group cannot block this item's raycasts.
        if (gameObject.GetComponent<CanvasGroup>() != null)
        {
             cvsGrp = gameObject.GetComponent<CanvasGroup>();

        }
        else
        {
            cvsGrp = gameObject.AddComponent<CanvasGroup>();
            cvsGrp.blocksRaycasts = true;
            cvsGrp.interactable = true;
            cvsGrp.ignoreParentGroups = true;
        }

        // Loads sprites from Resources/Images/<active scene>/; for example, repoID "gas" in scene
        // Torch loads Images/Torch/gas.
        if (activeImage == null)
        {
            // wire1 can land in several gaps, so it needs one sprite per gap rather than a single
            // repoID sprite.
            if(gameObject.name != "wire1")
                activeImage = Resources.Load<Sprite>("Images/" + SceneManager.GetActiveScene().name + "/" + repoID);
            else
            {
                activeImage = Resources.Load<Sprite>("Images/" + SceneManager.GetActiveScene().name + "/" + "connection1");
                activeImage2 = Resources.Load<Sprite>("Images/" + SceneManager.GetActiveScene().name + "/" + "con2");
                activeImage3 = Resources.Load<Sprite>("Images/" + SceneManager.GetActiveScene().name + "/" + "con3");
                activeImage4 = Resources.Load<Sprite>("Images/" + SceneManager.GetActiveScene().name + "/" + "con4");
            }
        }
        else
        {
            // When activeImage was assigned in the inspector, the sprite showing now is remembered
            // as the one to restore on return.
            startImage = gameObject.GetComponent<Image>().sprite;
        }

        // The direct parent is treated as the item's repository cell. It is hidden while dragging
        // and becomes the parent again in BackToStart.
        ui = gameObject.GetComponent<RectTransform>().parent.gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        if (isDragging)
        {
            // Writes the pointer's screen position straight into the world position. That matches
            // the pointer only when canvas units equal screen pixels, as on a screen-space overlay
            // canvas.
            gameObject.GetComponent<RectTransform>().position = Input.mousePosition;
        }
    }

    /// <summary>
    /// Public entry that swaps this item's pointer handling over to this class's press and release
    /// handlers; see AddEvents.
    /// </summary>
    public void AddNewEvents()
    {
        StartCoroutine(AddEvents());
    }

    /// <summary>
    /// Each yield waits one frame, because Destroy takes effect at the end of the frame. The old
    /// EventTrigger is therefore gone before the new one is added, and no handler is registered
    /// twice.
    /// </summary>
    IEnumerator AddEvents()
    {
        yield return null;
        Destroy(gameObject.GetComponent<KeyElController>());
        yield return null;
        Destroy(gameObject.GetComponent<EventTrigger>());
        yield return null;
        EventTrigger newET = gameObject.AddComponent<EventTrigger>();
        AddEventTriggerListener(newET, EventTriggerType.PointerDown, OnMouseDown); //Mouse down
        AddEventTriggerListener(newET, EventTriggerType.PointerUp, OnMouseUp); //Mouse up
    }

    /// <summary>
    /// Builds one EventTrigger entry for the given event type and forwards its BaseEventData to the
    /// callback.
    /// </summary>
    public static void AddEventTriggerListener(EventTrigger trigger, EventTriggerType eventType, System.Action<BaseEventData> callback)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = eventType;
        entry.callback = new EventTrigger.TriggerEvent();
        entry.callback.AddListener(callback.Invoke);
        trigger.triggers.Add(entry);
    }

    /// <summary>
    /// Handler bound by AddEvents to PointerDown; it defers to the parameterless overload.
    /// </summary>
    public void OnMouseDown(BaseEventData eventData)
    {
        Debug.Log("OnMouseDown on " + gameObject.name);
        OnMouseDown();
    }

    /// <summary>
    /// Starts a drag unless the item is still moving. Order matters: the reparenting has to happen
    /// before the cell is hidden, or the item would be hidden with it.
    /// </summary>
    public void OnMouseDown()
    {

        if (isTargetable)
        {
          
            Instance = this;
            // Moves the item three levels up, out of its cell, so hiding the cell does not hide
            // the item as well.
            gameObject.transform.SetParent(gameObject.transform.parent.parent.parent);

            ui.SetActive(false);
            // Cleared so a slot from an earlier drag cannot be taken as the drop target.
            mouseOverPosition = null;
            Debug.Log("TransformKeys Instance = " + Instance.gameObject.name);
            
            isDragging = true;

            // With raycasts off, pointer events reach the slots underneath the dragged item.
            cvsGrp.blocksRaycasts = false;
            cvsGrp.interactable = false;
        }
    }

    /// <summary>
    /// Handler bound by AddEvents to PointerUp; it defers to the parameterless overload.
    /// </summary>
    public void OnMouseUp(BaseEventData eventData)
    {
        Debug.Log("OnMouseUp on " + gameObject.name);
        OnMouseUp();
    }


  /// <summary>
  /// Returns the nearest slot whose waitID equals repoID, if it lies within one twentieth of the
  /// background's width of the pointer. Otherwise it returns null.
  /// </summary>
  GameObject CheckDistance()
    {
        // Large sentinel, so that when no slot matches, the range test below fails and the result
        // is null.
        float minDist = 1000000000;
        GameObject closiestSlot = null;

        Vector3 screenPosition = Input.mousePosition;

        Vector2 localPosition;
        RectTransform rectBackground = GameObject.Find("BackgroundArt").GetComponent<RectTransform>();

        Vector2 localMousePos = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectBackground,
            screenPosition, null, out localMousePos);

        // Moves the pointer's coordinates from the pivot to the top-left corner, the space slot
        // localPositions are compared in. With width 1000, height 800, pivot (0.5, 0.5) and mouse
        // (100, 200), the result is (100+500, 200+400-800) = (600, -200).
        localPosition = new Vector2(
            localMousePos.x + (rectBackground.pivot.x * rectBackground.rect.width),
            localMousePos.y + (rectBackground.pivot.y * rectBackground.rect.height) - rectBackground.rect.height);


        Debug.Log("localPosition: " + localPosition);

        // Slots with any other waitID are skipped entirely, so only this item's own slots can be
        // snapped to.
        foreach (GameObject item in RepositoryCatcher.Instance.slots)
        {
             if(item.GetComponent<PlaceKeysController>().waitID == repoID)
           {
            Debug.Log("slot position: " + item.GetComponent<RectTransform>().localPosition);

            float currDist = Vector3.Distance(localPosition, item.GetComponent<RectTransform>().localPosition);

            if (currDist < minDist)
            {
                minDist = currDist;
                closiestSlot = item;
            }
            }
        }

        Debug.Log("closiestSlot = " + closiestSlot + "; minDist = " + minDist);

        // Example: a background 1000 wide gives a 50-unit capture radius; a matching slot 60 units
        // away is not returned.
        if (minDist < rectBackground.sizeDelta.x/20)
        {
            return closiestSlot;
        }

        return null;
    }

    /// <summary>
    /// Places the item into mouseOverPosition directly, skipping every waitID and scene check in
    /// OnMouseUp. mouseOverPosition must be non-null, and a key already in that slot is neither
    /// evicted nor sent home.
    /// </summary>
    public void SetPosition()
    {
        isDragging = false;
        PlaceKeysController placeController = mouseOverPosition.GetComponent<PlaceKeysController>();
        placeController.keyAtThePlace = gameObject;
        
        // Scale is reset before the flight.
        gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        myCurrentPlace = mouseOverPosition;
        
        cvsGrp.blocksRaycasts = false;
        cvsGrp.interactable = false;
        StartCoroutine(MoveToStart(mouseOverPosition.transform.position, mouseOverPosition));
    }

    /// <summary>
    /// Decides where a released item goes: back home, into the nearest matching slot, or into the
    /// hovered slot. The scene checks come first. Each failing branch frees the old slot before
    /// BackToStart, so no slot keeps pointing at this key.
    /// </summary>
    public void OnMouseUp()
    {
        if (isDragging)
        {
            isDragging = false;
            cvsGrp.blocksRaycasts = true;
            cvsGrp.interactable = true;

            // Scene-specific order rules: each named item is returned until a given slot, looked
            // up by index in RepositoryCatcher.Instance.slots, already holds a key. For example,
            // in FishingRod the cane is refused while slots[1] is empty.
            if (SceneManager.GetActiveScene().name == "FishingRod")
            {
                if (gameObject.name == "cane" && RepositoryCatcher.Instance.slots[1].GetComponent<PlaceKeysController>().keyAtThePlace == null)
                {
                    if (myCurrentPlace != null)
                    {
                        Debug.Log("keyAtThePlace = null " );
                        myCurrentPlace.GetComponent<PlaceKeysController>().keyAtThePlace = null;
                    }
                    BackToStart();
                    return;
                }
                if (gameObject.name == "magnet" && RepositoryCatcher.Instance.slots[0].GetComponent<PlaceKeysController>().keyAtThePlace == null)
                {
                    if (myCurrentPlace != null)
                    {
                        Debug.Log("keyAtThePlace = null " );
                        myCurrentPlace.GetComponent<PlaceKeysController>().keyAtThePlace = null;
                    }
                    BackToStart();
                    return;
                }
                if (gameObject.name == "rope" && RepositoryCatcher.Instance.slots[2].GetComponent<PlaceKeysController>().keyAtThePlace == null)
                {
                    if (myCurrentPlace != null)
                    {
                        Debug.Log("keyAtThePlace = null " );
                        myCurrentPlace.GetComponent<PlaceKeysController>().keyAtThePlace = null;
                    }
                    BackToStart();
                    return;
                }
            }
            else if (SceneManager.GetActiveScene().name == "Phone")
            {
                // The spool needs both slots[2] and slots[3] filled; either one empty sends it
                // back.
                if (gameObject.name == "spool" && (RepositoryCatcher.Instance.slots[2].GetComponent<PlaceKeysController>().keyAtThePlace == null || 
                    RepositoryCatcher.Instance.slots[3].GetComponent<PlaceKeysController>().keyAtThePlace == null)) 
                {
                    if (myCurrentPlace != null)
                    {
                        Debug.Log("keyAtThePlace = null ");
                        myCurrentPlace.GetComponent<PlaceKeysController>().keyAtThePlace = null;
                    }
                    BackToStart();
                    return;
                }
                // Either match needs slots[4] filled.
                if ((gameObject.name == "match2" || gameObject.name == "match1") && RepositoryCatcher.Instance.slots[4].GetComponent<PlaceKeysController>().keyAtThePlace == null)
                {
                    if (myCurrentPlace != null)
                    {
                        Debug.Log("keyAtThePlace = null ");
                        myCurrentPlace.GetComponent<PlaceKeysController>().keyAtThePlace = null;
                    }
                    BackToStart();
                    return;
                }
                if (gameObject.name == "rocket" && RepositoryCatcher.Instance.slots[5].GetComponent<PlaceKeysController>().keyAtThePlace == null)
                {
                    if (myCurrentPlace != null)
                    {
                        Debug.Log("keyAtThePlace = null " );
                        myCurrentPlace.GetComponent<PlaceKeysController>().keyAtThePlace = null;
                    }
                    BackToStart();
                    return;
                }
            }
            else if (SceneManager.GetActiveScene().name == "Torch")
            {
                if (gameObject.name == "shawl" && RepositoryCatcher.Instance.slots[0].GetComponent<PlaceKeysController>().keyAtThePlace == null)
                {
                    if (myCurrentPlace != null)
                    {
                        Debug.Log("keyAtThePlace = null ");
                        myCurrentPlace.GetComponent<PlaceKeysController>().keyAtThePlace = null;
                    }
                    BackToStart();
                    return;
                }

                if (gameObject.name == "gas" && RepositoryCatcher.Instance.slots[1].GetComponent<PlaceKeysController>().keyAtThePlace == null)
                {
                    if (myCurrentPlace != null)
                    {
                        Debug.Log("keyAtThePlace = null ");
                        myCurrentPlace.GetComponent<PlaceKeysController>().keyAtThePlace = null;
                    }
                    BackToStart();
                    return;
                }
                if (gameObject.name == "lighter" && RepositoryCatcher.Instance.slots[3].GetComponent<PlaceKeysController>().keyAtThePlace == null)
                {
                    if (myCurrentPlace != null)
                    {
                        Debug.Log("keyAtThePlace = null ");
                        myCurrentPlace.GetComponent<PlaceKeysController>().keyAtThePlace = null;
                    }
                    BackToStart();
                    return;
                }
            }
            else if (SceneManager.GetActiveScene().name == "Trap")
            {
                if (gameObject.name == "arrow" && RepositoryCatcher.Instance.slots[2].GetComponent<PlaceKeysController>().keyAtThePlace == null)
                {
                    if (myCurrentPlace != null)
                    {
                        Debug.Log("keyAtThePlace = null ");
                        myCurrentPlace.GetComponent<PlaceKeysController>().keyAtThePlace = null;
                    }
                    BackToStart();
                    return;
                }

                // In Trap, rope depends on both slots[2] and slots[0].
                if (gameObject.name == "rope" && (RepositoryCatcher.Instance.slots[2].GetComponent<PlaceKeysController>().keyAtThePlace == null || RepositoryCatcher.Instance.slots[0].GetComponent<PlaceKeysController>().keyAtThePlace == null))
                {
                    if (myCurrentPlace != null)
                    {
                        Debug.Log("keyAtThePlace = null ");
                        myCurrentPlace.GetComponent<PlaceKeysController>().keyAtThePlace = null;
                    }
                    BackToStart();
                    return;
                }
                // experiment_button needs both slots[4] and slots[5] filled.
                if (gameObject.name == "experiment_button" && (RepositoryCatcher.Instance.slots[4].GetComponent<PlaceKeysController>().keyAtThePlace == null || 
                    RepositoryCatcher.Instance.slots[5].GetComponent<PlaceKeysController>().keyAtThePlace == null))
                {
                    if (myCurrentPlace != null)
                    {
                        Debug.Log("keyAtThePlace = null ");
                        myCurrentPlace.GetComponent<PlaceKeysController>().keyAtThePlace = null;
                    }
                    BackToStart();
                    return;
                }
                
                if (gameObject.name == "experiment_cork" && RepositoryCatcher.Instance.slots[8].GetComponent<PlaceKeysController>().keyAtThePlace == null)
                {
                    if (myCurrentPlace != null)
                    {
                        Debug.Log("keyAtThePlace = null ");
                        myCurrentPlace.GetComponent<PlaceKeysController>().keyAtThePlace = null;
                    }
                    BackToStart();
                    return;
                }
                if (gameObject.name == "experiment_ball1" && RepositoryCatcher.Instance.slots[6].GetComponent<PlaceKeysController>().keyAtThePlace == null)
                {
                    if (myCurrentPlace != null)
                    {
                        Debug.Log("keyAtThePlace = null ");
                        myCurrentPlace.GetComponent<PlaceKeysController>().keyAtThePlace = null;
                    }
                    BackToStart();
                    return;
                }

                if (gameObject.name == "bucket" && RepositoryCatcher.Instance.slots[10].GetComponent<PlaceKeysController>().keyAtThePlace == null)
                {
                    if (myCurrentPlace != null)
                    {
                        Debug.Log("keyAtThePlace = null ");
                        myCurrentPlace.GetComponent<PlaceKeysController>().keyAtThePlace = null;
                    }
                    BackToStart();
                    return;
                }
            }
            
            // Evaluated on every release, so closiestSlot always reflects this drop.
            closiestSlot = CheckDistance();
            // Because && binds tighter than ||, this reads as either a hovered slot other than the
            // current one, or a matching nearby slot while the item sits in the repository.
            // Anything else falls to the else branch below.
            if (mouseOverPosition != null && myCurrentPlace != mouseOverPosition ||
                closiestSlot != null && myCurrentPlace == null)
            {

                // put only to your place or from Rep to place
                if (closiestSlot != null && mouseOverPosition != null)
                {
                    // Both candidates belong to other items, so the drop is refused.
                    if (closiestSlot.GetComponent<PlaceKeysController>().waitID != repoID && mouseOverPosition.GetComponent<PlaceKeysController>().waitID != repoID)
                    {
                        if (myCurrentPlace != null)
                        {
                            Debug.Log("keyAtThePlace = null ");
                            myCurrentPlace.GetComponent<PlaceKeysController>().keyAtThePlace = null;
                        }
                        BackToStart();
                        return;
                    }
                    else if (closiestSlot.GetComponent<PlaceKeysController>().waitID == repoID && mouseOverPosition.GetComponent<PlaceKeysController>().waitID != repoID)
                    { 
                        mouseOverPosition = closiestSlot;
                    }
                   
                }
                else if (closiestSlot != null && mouseOverPosition == null)
                {
                    // Only a nearby slot exists, and CheckDistance only returns slots that match
                    // repoID.
                    if (closiestSlot.GetComponent<PlaceKeysController>().waitID != repoID)
                    {
                        if (myCurrentPlace != null)
                        {
                            Debug.Log("keyAtThePlace = null ");
                            myCurrentPlace.GetComponent<PlaceKeysController>().keyAtThePlace = null;
                        }
                        BackToStart();
                        return;
                    }
                }
                else if (closiestSlot == null && mouseOverPosition != null)
                {
                    // Only a hovered slot exists; it must carry this item's waitID.
                    if (mouseOverPosition.GetComponent<PlaceKeysController>().waitID != repoID)
                    {
                        if (myCurrentPlace != null)
                        {
                            Debug.Log("keyAtThePlace = null ");
                            myCurrentPlace.GetComponent<PlaceKeysController>().keyAtThePlace = null;
                        }
                        BackToStart();
                        return;
                    }
                }

                // The old slot is freed before the new one is claimed, so moving between slots
                // leaves no stale occupant.
                if (myCurrentPlace != null)
                {
                    myCurrentPlace.GetComponent<PlaceKeysController>().keyAtThePlace = null;
                    myCurrentPlace = null;
                }

                if (closiestSlot != null && mouseOverPosition == null)
                {
                    mouseOverPosition = closiestSlot;
                }

                // By this point mouseOverPosition is non-null, since either it was set or
                // closiestSlot was copied into it just above.
                PlaceKeysController placeController = mouseOverPosition.GetComponent<PlaceKeysController>();

                if (placeController != null)
                {
                    // A different key already in the target slot is sent back to its repository,
                    // so each slot holds at most one key.
                    if (placeController.keyAtThePlace != null && placeController.keyAtThePlace != gameObject)
                    {
                        TransformKeys existingKey = placeController.keyAtThePlace.GetComponent<TransformKeys>();
                        if (existingKey != null)
                        {
                            existingKey.BackToStart();
                        }
                    }
                    
                    placeController.keyAtThePlace = gameObject;
                }

                gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                myCurrentPlace = mouseOverPosition;

                // Raycasts stay off during the flight; the item remains non-interactive in the
                // slot until BackToStart turns them on again.
                cvsGrp.blocksRaycasts = false;
                cvsGrp.interactable = false;
                StartCoroutine(MoveToStart(mouseOverPosition.transform.position, mouseOverPosition));

            }
            else if (isTargetable)
            {
                if (myCurrentPlace != null)
                {
                    Debug.Log("keyAtThePlace = null ");
                    myCurrentPlace.GetComponent<PlaceKeysController>().keyAtThePlace = null;
                }
                BackToStart();
            }
        }
    }

    /// <summary>
    /// Sends the item back to its repository cell. It frees its slot, restores the starting sprite,
    /// and re-enables raycasts so it can be dragged again. Other keys call this when they evict it.
    /// </summary>
    public void BackToStart()
    {
        cvsGrp.blocksRaycasts = true;
        cvsGrp.interactable = true;
        if (myCurrentPlace != null)
        {
            PlaceKeysController placeController = myCurrentPlace.GetComponent<PlaceKeysController>();
            if (placeController != null)
            {
                placeController.keyAtThePlace = null;
            }
            myCurrentPlace = null; // Reset the reference to the current place
        }

            if (startImage == null)
        {
            // Without a stored start sprite, the repository image is loaded by repoID, for example
            // Images/Repository/gas.
            gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Repository/" + repoID);
        }
        else
        {
            gameObject.GetComponent<Image>().sprite = startImage;
        }

             gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        // Flies to ui, the home cell; MoveToStart heads for the given parent's position.
        StartCoroutine(MoveToStart(startPosKey, ui));
    }

    /// <summary>
    /// Glides the item to the parent's position, reparents it, then fits it to that parent. It runs
    /// only when the item is not already moving, so a second call during a flight does nothing.
    /// </summary>
    IEnumerator MoveToStart(Vector3 moveto, GameObject parent)
    {
        if (isTargetable)
        {
            isTargetable = false;
            // Set above 1 so the loop body runs at least once.
            float dist = 10f;
            while (dist > 1f)
            {
                // The distance is measured before each step of up to 30 units, so the loop ends
                // one step after arrival. From 75 units away: 75 to 45, 45 to 15, 15 to 0, then
                // the check reads 0 and the loop stops.
                dist = Vector3.Distance(transform.position, parent.transform.position);
                gameObject.transform.position = Vector3.MoveTowards(
                    gameObject.transform.position, parent.transform.position, 30f);
                yield return new WaitForSeconds(Time.deltaTime);
            }

            // The cell was hidden in OnMouseDown; it is shown again just before the item rejoins
            // it.
            if (parent == ui)
                ui.SetActive(true);

            
            gameObject.transform.SetParent(parent.transform);
            yield return new WaitForSeconds(Time.deltaTime);
            if (parent != null) 
            {
                // Going home insets the item by 10% on every side of its cell. A slot instead
                // stretches the item to fill the slot exactly.
                if (moveto == startPosKey)
                {
                    gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.9f, 0.9f);
                    gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.1f, 0.1f);
                    gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
                    gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
                    gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 1f);
                    gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0f);
                    gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
                    gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
                    gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    
                    // Only a completed slot placement refreshes the repository's check, plays
                    // sound 7 and runs the item's trigger.
                    RepositoryCatcher.Instance.CheckKeysAtPosition();
                    AppController.Instance.AudioManager.PlaySpecificSound(7);//Play snap sound after successful key moving
                    CheckTrigger();
                }
            }
            
            Debug.Log("End MoveToStart coroutine");
                        
            // Reopens the item to presses and to further MoveToStart calls.
            isTargetable = true;
        }
        yield return new WaitForSeconds(Time.deltaTime);
    }
    
    /// <summary>
    /// Runs the placed-item effects chosen by GameObject name, and for some names by scene. The
    /// tests are separate ifs, not else-ifs, so the name and scene checks can both apply to one
    /// item. Example: any item placed in Shlemofon or Lock ends on activeImage.
    /// </summary>
    void CheckTrigger()
    {
        if (gameObject.name == "magnet")
        {
            gameObject.GetComponent<Image>().sprite = activeImage;
            // Fades in spoon-bait2 while fading out spoon-bait1, then a second later fades in
            // spoon-bait3 while fading out spoon-bait2.
            StartCoroutine(Activate2Items(GameObject.Find("spoon-bait2"), GameObject.Find("spoon-bait3"), GameObject.Find("spoon-bait1")));
        }

        if (gameObject.name == "rope")
        {
            if(SceneManager.GetActiveScene().name == "FishingRod")
            {
                gameObject.GetComponent<Image>().sprite = activeImage;
                StartCoroutine(ActivateItem(GameObject.Find("connect")));
            }
        }

        if (gameObject.name == "cane" || gameObject.name == "golfclub")
        {
            gameObject.GetComponent<Image>().sprite = activeImage;
        }

        if (gameObject.name == "key_silver")
        {
            AppController.Instance.AudioManager.PlaySpecificSound(0);//Play key sound
            // Fades keysilver in while fading this key out; a second later, lock2 fades in while
            // keysilver and lock fade out.
            StartCoroutine(Activate2Items(GameObject.Find("keysilver"), GameObject.Find("lock2"), gameObject, null, GameObject.Find("lock")));
        }
        if (gameObject.name == "key_1")
        {
            AppController.Instance.AudioManager.PlaySpecificSound(0);//Play key sound
            StartCoroutine(Activate2Items(GameObject.Find("key1"), GameObject.Find("key2"), gameObject));
        }
        
        if (gameObject.name == "wire1")
        {
            StartCoroutine(CheckWire());
        }

        if (gameObject.name == "key_card")
        {
            StartCoroutine(ActivateItem(GameObject.Find("card1"), gameObject));
        }

        if (gameObject.name == "spool")
        {
            gameObject.GetComponent<Image>().sprite = activeImage;
            StartCoroutine(ActivateSpool());
        }

        if (gameObject.name == "match1")
        {
            
            gameObject.GetComponent<Image>().sprite = activeImage;
            StartCoroutine(DisactivateThreads());
        }

        // These items reload activeImage at placement, so the sprite comes from the current
        // scene's folder.
        if (gameObject.name == "money" || gameObject.name == "rocket" || gameObject.name == "chewinggum")
        {
            activeImage = Resources.Load<Sprite>("Images/" + SceneManager.GetActiveScene().name + "/" + repoID);
            gameObject.GetComponent<Image>().sprite = activeImage;
        }

        if (gameObject.name == "cup1" || gameObject.name == "cup2" || gameObject.name == "match2")
        {
           gameObject.GetComponent<Image>().sprite = activeImage;//since 2 items may be on the field
        }
        
        if (gameObject.name == "branch")
        {
            // GameObject.Find only sees active objects, so branch_hint has to be active when the
            // branch is placed.
            GameObject.Find("branch_hint").SetActive(false);
            gameObject.GetComponent<Image>().sprite = activeImage;
        }

        if (gameObject.name == "shawl")
        {
            gameObject.GetComponent<Image>().sprite = activeImage;
        }

        if (gameObject.name == "gas")
        {
            gameObject.GetComponent<Image>().sprite = activeImage;
           StartCoroutine(ActivateGas());
        }

        if (gameObject.name == "lighter")
        {
            AppController.Instance.AudioManager.PlaySpecificSound(4);//Play lighter sound
            StartCoroutine(ActivateItem(GameObject.Find("hand_2b"), gameObject, GameObject.Find("hand_2a")));
            StartCoroutine(ActivateLighter());
        }

        if (gameObject.name == "hook" || gameObject.name == "crossbow" || gameObject.name == "arrow")
        {
            gameObject.GetComponent<Image>().sprite = activeImage;
        }

        if (gameObject.name == "rope")
        {
            if (SceneManager.GetActiveScene().name == "Trap")
            {
                StartCoroutine(ActivateItem(GameObject.Find("rope2"), gameObject));
            }
        }
        
        if (gameObject.name == "experiment_acidbottle")
        {
            activeImage = Resources.Load<Sprite>("Images/" + SceneManager.GetActiveScene().name + "/" + repoID);
            // The acid appears only if the other container's slot is already filled, so whichever
            // of the two lands second reveals it.
            if(RepositoryCatcher.Instance.slots[5].GetComponent<PlaceKeysController>().keyAtThePlace != null)
                StartCoroutine(ActivateItem(GameObject.Find("experiment_acid")));
            
            gameObject.GetComponent<Image>().sprite = activeImage;
        }
        
        if (gameObject.name == "experiment_testtube")
        {
            activeImage = Resources.Load<Sprite>("Images/" + SceneManager.GetActiveScene().name + "/" + repoID);
            if(RepositoryCatcher.Instance.slots[4].GetComponent<PlaceKeysController>().keyAtThePlace != null)
                StartCoroutine(ActivateItem(GameObject.Find("experiment_acid")));
            
            gameObject.GetComponent<Image>().sprite = activeImage;
        }

        if (gameObject.name == "experiment_button")
        {
            AppController.Instance.AudioManager.PlaySpecificSound(5);//Play glass sound
            activeImage = Resources.Load<Sprite>("Images/" + SceneManager.GetActiveScene().name + "/" + repoID);
            gameObject.GetComponent<Image>().sprite = activeImage;
            StartCoroutine(ActivateButton());
        }

        if (gameObject.name == "experiment_cork")
        {
            AppController.Instance.AudioManager.PlaySpecificSound(6);//Play cork sound
            activeImage = Resources.Load<Sprite>("Images/" + SceneManager.GetActiveScene().name + "/" + repoID);
            gameObject.GetComponent<Image>().sprite = activeImage;
        }

        if (gameObject.name == "experiment_ball1")
        {
            activeImage = Resources.Load<Sprite>("Images/" + SceneManager.GetActiveScene().name + "/" + repoID);
            gameObject.GetComponent<Image>().sprite = activeImage;
            StartCoroutine(ActivateBall());
        }
        
        if (SceneManager.GetActiveScene().name == "Shlemofon" || SceneManager.GetActiveScene().name == "Lock")
        {
            gameObject.GetComponent<Image>().sprite = activeImage;
        }
    }

    /// <summary>
    /// Chooses wire1's sprite by the name of the slot it landed in; any slot other than gap2, gap3
    /// or gap4 gets activeImage.
    /// </summary>
    IEnumerator CheckWire()
    {
        if (myCurrentPlace.name == "gap2")
        {
            gameObject.GetComponent<Image>().sprite = activeImage2;
        }
        else if (myCurrentPlace.name == "gap3")
        {
            gameObject.GetComponent<Image>().sprite = activeImage3;
        }
        else if (myCurrentPlace.name == "gap4")
        {
            gameObject.GetComponent<Image>().sprite = activeImage4;
        }
        else
        {
            gameObject.GetComponent<Image>().sprite = activeImage;
        }
        yield return null;
    }

    /// <summary>
    /// Fades in thread1 to thread7 in order, each starting 0.2 seconds after the last, so the
    /// seventh begins about 1.2 seconds after the first.
    /// </summary>
    IEnumerator ActivateSpool()
    {
        StartCoroutine(ActivateItem(GameObject.Find("thread1")));
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(ActivateItem(GameObject.Find("thread2")));
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(ActivateItem(GameObject.Find("thread3")));
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(ActivateItem(GameObject.Find("thread4")));
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(ActivateItem(GameObject.Find("thread5")));
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(ActivateItem(GameObject.Find("thread6")));
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(ActivateItem(GameObject.Find("thread7")));
    }

    /// <summary>
    /// Fades thread1 to thread3 out together by 0.2 alpha per frame, about five frames, and then
    /// deactivates them.
    /// </summary>
    IEnumerator DisactivateThreads()
    {
        List<GameObject> threads = new List<GameObject>();
        threads.Add(GameObject.Find("thread1"));
        threads.Add(GameObject.Find("thread2"));
        threads.Add(GameObject.Find("thread3"));
        float alpha = 0f;
        while (alpha < 1f)
        {
            alpha += 0.2f;
            foreach (GameObject thread in threads)
            {
                thread.GetComponent<Image>().color = new Color(1, 1, 1, 1 - alpha);
            }
            
            yield return null;
        }

        foreach (GameObject thread in threads)
        {
            thread.SetActive(false);
        }
    }

    /// <summary>
    /// Each drop fades in while the one before fades out, at 0.3-second intervals. The last step
    /// shows gas_drops and fades out both drops3 and this item.
    /// </summary>
    IEnumerator ActivateGas()
    {
        GameObject drops1 = GameObject.Find("drops1");
        GameObject drops2 = GameObject.Find("drops2");
        GameObject drops3 = GameObject.Find("drops3");
        GameObject drops4 = GameObject.Find("gas_drops");

        StartCoroutine(ActivateItem(drops1));
        yield return new WaitForSeconds(0.3f);
        StartCoroutine(ActivateItem(drops2, drops1));
        yield return new WaitForSeconds(0.3f);
        StartCoroutine(ActivateItem(drops3, drops2));
        yield return new WaitForSeconds(0.3f);
        StartCoroutine(ActivateItem(drops4, drops3, gameObject));
    }

    /// <summary>
    /// The fire fades in after a half-second pause.
    /// </summary>
    IEnumerator ActivateLighter()
    {
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(ActivateItem(GameObject.Find("fire")));
    }

    /// <summary>
    /// Moves the item in 20 steps 0.05 seconds apart while its alpha drops 0.03 per step. Then
    /// three bubble effects start on 1, 2 and 3 second periods.
    /// </summary>
    IEnumerator ActivateButton()
    {
        RectTransform thisRect = GetComponent<RectTransform>();
        Image thisImage = GetComponent<Image>();
        float kZoom = GameObject.Find("BackgroundArt").GetComponent<LevelController>().kZoom;
        Vector3 startPosition = thisRect.anchoredPosition;
        Vector3 toPosition = new Vector3(startPosition.x - 55f * kZoom, startPosition.y - 380f * kZoom, 0);
        // With kZoom 1 this is (-2.75, -19). The loop adds (2.75, -19) per step, 55 units right
        // and 380 down over 20 steps, and alpha falls from 1 to about 0.4.
        Vector2 difference = new Vector2((toPosition.x - startPosition.x) / 20, (toPosition.y - startPosition.y) / 20);
        for (int i = 0; i < 20; i++)
        {
            thisImage.color = new Color(1, 1, 1, thisImage.color.a - 0.03f);
            thisRect.anchoredPosition += new Vector2(-difference.x, difference.y);
            yield return new WaitForSeconds(0.05f);
        }

        StartCoroutine(ActivateBubbles(GameObject.Find("bubbles1"), 1f));
        StartCoroutine(ActivateBubbles(GameObject.Find("bubbles2"), 2f));
        StartCoroutine(ActivateBubbles(GameObject.Find("bubbles3"), 3f));
    }

    /// <summary>
    /// Sets the bubble's triggerActive flag every given period, for as long as this item's alpha is
    /// not exactly zero.
    /// </summary>
    IEnumerator ActivateBubbles(GameObject bubble, float time)
    {
        while (GetComponent<Image>().color.a != 0)
        {
            bubble.GetComponent<AnimatedItemController>().triggerActive = true;
            yield return new WaitForSeconds(time);
        }
    }
    
    
    /// <summary>
    /// Shows experiment_ball2, then after 1 second experiment_ball3, then after another second
    /// ball. Each step fades out the previous image; the first fades out this item.
    /// </summary>
    IEnumerator ActivateBall()
    {
        GameObject ball1 = GameObject.Find("experiment_ball2");
        GameObject ball2 = GameObject.Find("experiment_ball3");
        GameObject ball3 = GameObject.Find("ball");
  
        StartCoroutine(ActivateItem(ball1, gameObject));
        yield return new WaitForSeconds(1f);
        StartCoroutine(ActivateItem(ball2, ball1));
        yield return new WaitForSeconds(1f);
        StartCoroutine(ActivateItem(ball3, ball2));
    }
    
    /// <summary>
    /// Two-stage reveal: item2 fades in over item1 and item4, then a second later item3 fades in
    /// over item2 and item5. The null parameters are skipped by ActivateItem.
    /// </summary>
    IEnumerator Activate2Items(GameObject item2, GameObject item3, GameObject item1 = null, GameObject item4 = null, GameObject item5 = null)
    {
        StartCoroutine(ActivateItem(item2, item1, item4));
        yield return new WaitForSeconds(1f);
        StartCoroutine(ActivateItem(item3, item2, item5)); //second 'key' image
    }

    /// <summary>
    /// Fades itemToActivate in, and up to two others out, by 0.2 alpha per frame over about five
    /// frames. Every object passed must have an Image, and all colours are forced to white with
    /// only alpha varying.
    /// </summary>
    IEnumerator ActivateItem(GameObject itemToActivate, GameObject itemToDisactivate = null, GameObject anotherItemToDisactivate = null)
    {
        float alpha = 0f;
        while (alpha < 1f)
        {
            alpha += 0.2f;
            if (itemToDisactivate != null)
            {
                itemToDisactivate.GetComponent<Image>().color = new Color(1, 1, 1, 1 - alpha);
            }
            
            if (anotherItemToDisactivate != null)
            {
                anotherItemToDisactivate.GetComponent<Image>().color = new Color(1, 1, 1, 1 - alpha);
            }

            itemToActivate.GetComponent<Image>().color = new Color(1, 1, 1, alpha);
            yield return null;
        }
    }
}
