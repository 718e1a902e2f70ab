/*
 * Runs a drag-and-drop key-placement puzzle. A press on the repository panel picks the shown item
 * whose centre is nearest the pointer and hands the drag to that item's TransformKeys or
 * TransNeedEl component. The release goes to the same component. CheckKeysAtPosition compares each
 * slot's expected ID with the key under it and, by active scene name and current stage, starts a
 * coroutine that either adds more items to the repository or ends the game. Update runs a
 * minute/second timer that SetScoreAndEndGame turns into a score in seconds.
 */
using System.Collections;
using System.Collections.Generic;
using hdoplatform.domain;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RepositoryCatcher : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; if several instances exist, the last one to awaken is the one kept here.
	/// </summary>
	public static RepositoryCatcher Instance;
	/// <summary>
	/// Item currently dragged through this panel: OnMouseDown sets it, OnMouseUp clears it, and
	/// while it is set OnMouseEnter starts no new pick.
	/// </summary>
	GameObject movingObj;
	/// <summary>
	/// repoSlots and repoItems are indexed in parallel by repository position, since
	/// AddItemToRepository uses one index for both; the scene branches of CheckKeysAtPosition read
	/// slots at fixed indexes, so their order matters.
	/// </summary>
	public List<GameObject> repoSlots, repoItems, locks, slots;
	/// <summary>
	/// stage starts at 1 and is raised by SetPhone1 and SetTrap1 to 2 and by SetTrap2 to 3; it
	/// selects which slot range the Phone and Trap scenes check.
	/// </summary>
	int index, stage = 1;
	/// <summary>
	/// sec holds the seconds within the current minute and min the whole minutes, so elapsed time
	/// is min * 60 + sec.
	/// </summary>
	float sec;
	int min;
	/// <summary>
	/// Assigned only in Start; while it stays null Update adds no time, so the score stays at zero
	/// seconds.
	/// </summary>
	Text timerLabel;
	/// <summary>
	/// endGame stops the timer and is set by the finishing coroutines or when no GameLogicFind
	/// exists; isHashed selects where AddItemToRepository loads sprites from.
	/// </summary>
	public bool endGame, isHashed;
	void Awake()
	{
		Instance = this;
	}
	void Start()
	{
		if (GameLogicFind.Instance != null)
		{
			// The timer is shown and started only when GameLogicFind reports no active items and
			// this panel has slots.
			if (GameLogicFind.Instance.activeItems.Count == 0 && Instance.slots.Count != 0)
			{
				timerLabel = GameLogicFind.Instance.score;
				timerLabel.gameObject.transform.parent.gameObject.SetActive(true);
			}
		}
		else
			endGame = true;
	}
	void Update()
	{
		// On devices without a mouse, the end of the first touch releases a dragged item by
		// calling OnMouseUp directly.
		if (!Input.mousePresent)
			if (Input.touchCount > 0)
				if ((Input.GetTouch(0).phase == TouchPhase.Ended) && (movingObj != null)) OnMouseUp();
		
		if (!endGame && timerLabel != null)
		{
			// Example: sec at 59.98 plus a 0.03 s frame gives 60.01, which resets to 0 and raises
			// min to 1; the extra 0.01 s is dropped.
			sec += Time.deltaTime;
			if (sec >= 60)
			{
				sec = 0;
				min++;
			}
			// Shows mm:ss, the seconds rounded down, so 59.6 s shows as "59".
			timerLabel.text = min.ToString("00") + ":" + Mathf.FloorToInt(sec).ToString("00");
		}
	}

	/// <summary>
	/// Collects the GameObject names of repository items whose TransNeedEl repoID is not empty.
	/// AddItemToRepository sets those names to repo IDs, which lets OnMouseDown find the objects by
	/// name. Every repoItem must carry a TransNeedEl.
	/// </summary>
	List<string> repoItemsName()
	{
		List<string> result = new List<string>();

		foreach (GameObject repoItem in repoItems)
		{
			if (repoItem.GetComponent<TransNeedEl>().repoID != string.Empty)
			{
				result.Add(repoItem.name);
			}
		}

		return result;
	}

	/// <summary>
	/// Shows the slot at repoIndex, renames its item to repoID and stores the ID and index on the
	/// item's TransformKeys. With isHashed, the shown and active sprites load from the image1 and
	/// image2 resource paths. Otherwise the sprite loads from the ID: "rocket" becomes
	/// "Images/Repository/rocket".
	/// </summary>
	public void AddItemToRepository(string repoID, int repoIndex, string image1 = null, string image2 = null)
	{
		repoSlots[repoIndex].SetActive(true);
		repoItems[repoIndex].name = repoID;
		if (isHashed)
		{
			TransformKeys transKey = repoItems[repoIndex].GetComponent<TransformKeys>();
			transKey.repoID = repoID;
			transKey.index = repoIndex;

			repoItems[repoIndex].GetComponent<Image>().sprite = Resources.Load<Sprite>(image1);
			repoItems[repoIndex].GetComponent<TransformKeys>().activeImage = Resources.Load<Sprite>(image2);
		}
		else
		{
			TransformKeys transKey = repoItems[repoIndex].GetComponent<TransformKeys>();
			transKey.repoID = repoID;
			transKey.index = repoIndex;

			repoItems[repoIndex].GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Repository/" + repoID);
		}
		repoIndex++;
	}

	/// <summary>
	/// Lowers alpha by 0.05 each frame, about 20 frames from opaque, then deactivates the lock
	/// object.
	/// </summary>
	IEnumerator LockFadeOut(GameObject curLock)
	{
		Image lockImage = curLock.GetComponent<Image>();
		while (lockImage.color.a > 0)
		{
			lockImage.color = new Color(1, 1, 1, lockImage.color.a - 0.05f);
			yield return new WaitForEndOfFrame();
		}
		curLock.SetActive(false);
	}

	/// <summary>
	/// Converts the press into a point on the panel, finds the nearest visible repository item
	/// whose centre lies inside the panel, snaps it under the pointer and starts its drag.
	/// </summary>
	public void OnMouseDown()
	{
		Vector3 mousePosition = Input.mousePosition; //get the mouse's position

		Vector2 pressPoint;
		RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)transform, (Vector2)mousePosition, null, out pressPoint);
		RectTransform trans = (RectTransform)transform;
		// Moves the origin from the pivot to the bottom-left corner. Example: pivot (0.5, 0.5),
		// rect 400x200 and a pivot-relative press at (-100, 50) give (100, 150).
		Vector2 localPos = new Vector2(pressPoint.x + trans.pivot.x * trans.rect.width, pressPoint.y + trans.pivot.y * trans.rect.height);
		HdoUtils.HdoDebugWarning("REPO_CATCHER : local: x=" + localPos.x + " y=" + localPos.y);
		List<string> items = new List<string>();
		items.AddRange(repoItemsName());

		if (items == null) return;

		RectTransform repoTransform = (RectTransform)transform;
		float closestDist = float.MaxValue;
		GameObject curItem = null;

		for (int i = 0; i < items.Count; i++)
		{
			string curID = items[i];
			// Lookup by name relies on the item's name being its repo ID, so another object with
			// the same name could be found instead.
			GameObject curObject = GameObject.Find(curID);
			if (curObject == null){
				continue;
			}

			
			if (!curObject.activeSelf) continue;
		
			// The item's centre is the mean of its four world-space corners.
			Vector3 meanPoint = Vector3.zero;
			Vector3 []curWorldCorners = new Vector3[4];
			curObject.GetComponent<RectTransform>().GetWorldCorners(curWorldCorners);
		
			foreach( Vector3 corner in curWorldCorners)
			{
				meanPoint += corner;
			}
			meanPoint /= curWorldCorners.Length;
		

			Vector3 positionInRepo = repoTransform.InverseTransformPoint(meanPoint);

			// An item counts only when its centre lies within 0..width and 0..height in the
			// panel's local space.
			bool outX = positionInRepo.x < 0 || positionInRepo.x > repoTransform.rect.width;
			bool outY = positionInRepo.y < 0 || positionInRepo.y > repoTransform.rect.height;

			if (!(outX || outY))
			{
				HdoUtils.HdoDebugOut("REPO_CATCHER : item IN the repo name=" + curID + "  positionInRepo=" + positionInRepo );
				Vector2 curPoint = new Vector2(positionInRepo.x, positionInRepo.y);

				float dist = Vector2.Distance(curPoint, localPos);
				// The strict comparison keeps the earlier item when two are equally near.
				if (dist < closestDist)
				{
					closestDist = dist;
					curItem = curObject;
				}
			}else
			{
				HdoUtils.HdoDebugOut("REPO_CATCHER : item OUT of the repo name=" + curID + "  positionInRepo=" + positionInRepo );
			}

		}

		if (curItem == null)
		{
			HdoUtils.HdoDebugWarning("REPO_CATCHER : no items to move");
		}
		else
		{
			HdoUtils.HdoDebugWarning("REPO_CATCHER : selected item " + curItem.name + " dst="+closestDist );	

			// While GameLogicFind reports that not all items are collected, nothing can be picked
			// up from the repository.
			if ( GameLogicFind.Instance != null && GameLogicFind.Instance.isNullItems == false ){
				HdoUtils.HdoDebugWarning("REPO_CATCHER : there are more items to collect" );	
				return;
			}

			TransformKeys transKey = curItem.GetComponent<TransformKeys>();
			TransNeedEl transEl = curItem.GetComponent<TransNeedEl>();

			if ((transKey != null && transKey.enabled) || (transEl != null && transEl.enabled))
			{
				Vector3 worldPosition;
				// Snaps the item to the pointer's world position before its drag starts, so the
				// drag begins under the finger.
				RectTransformUtility.ScreenPointToWorldPointInRectangle((RectTransform)transform, (Vector2)mousePosition, null, out worldPosition);
				curItem.transform.position = worldPosition;

				// TransformKeys takes priority over TransNeedEl when both are enabled. OnMouseUp
				// keeps the same order.
				if (transKey != null && transKey.enabled)
				{
					movingObj = curItem;
					transKey.OnMouseDown();
				}
				else if (transEl != null && transEl.enabled)
				{
					movingObj = curItem;
					transEl.OnMouseDown();
				}

			}else{
				HdoUtils.HdoDebugWarning("REPO_CATCHER : no enabled actors");	
			}

		}
	}

	/// <summary>
	/// On devices without a mouse, the pointer entering the panel acts as a press, unless a drag is
	/// already running.
	/// </summary>
	public void OnMouseEnter()
	{
		if (movingObj == null)
			if (!Input.mousePresent) OnMouseDown();
	}

	public void OnMouseUp()
	{
		if (movingObj == null) return;
		TransformKeys transKey = movingObj.GetComponent<TransformKeys>();
		TransNeedEl transEl = movingObj.GetComponent<TransNeedEl>();

		if (transKey != null && transKey.enabled)
		{
			transKey.OnMouseUp();
		}
		else if (transEl != null && transEl.enabled)
		{
			transEl.OnMouseUp();
		}

		// Clearing this lets the next press or pointer entry pick a new item.
		movingObj = null;
	}

	public void CheckKeysAtPosition()
	{
		// General rule: isWin stays true only if every non-null slot holds a key whose
		// TransformKeys repoID equals the slot's waitID. An empty slots list counts as a win.
		// LockSafe, Phone and Trap reset it and check their own index ranges.
		bool isWin = true;


		foreach (GameObject slot in slots)
		{
			if (slot != null)
			{
				if (slot.GetComponent<PlaceKeysController>().keyAtThePlace != null)
				{
					isWin = isWin && (slot.GetComponent<PlaceKeysController>().waitID ==
									slot.GetComponentInChildren<TransformKeys>().repoID);
				}
				else
					isWin = false;
			}
		}

		// LockSafe: slots 1–3 must be correct. Then the right key in slot 0 starts ReadyToOpen. If
		// slot 0 is empty and any of slots 4–6 holds a key, WrongPlace starts. A wrong key in slot
		// 0 with slots 1–3 correct starts neither.
		if (SceneManager.GetActiveScene().name == "LockSafe")
		{
			isWin = true;

			for (int i = 1; i < 4; i++)
			{
				if (slots[i] != null)
				{
					if (slots[i].GetComponent<PlaceKeysController>().keyAtThePlace != null)
					{
						isWin = isWin && (slots[i].GetComponent<PlaceKeysController>().waitID ==
										  slots[i].GetComponentInChildren<TransformKeys>().repoID);
					}
					else
						isWin = false;
				}
			}

			if (isWin == true && slots[0].GetComponent<PlaceKeysController>().keyAtThePlace != null)
			{
				if (slots[0].GetComponent<PlaceKeysController>().waitID ==
				slots[0].GetComponentInChildren<TransformKeys>().repoID)
				{
					StartCoroutine(ReadyToOpen());
				}
			}
			else
			{
				if (isWin == true)
				{
					if (slots[4].GetComponent<PlaceKeysController>().keyAtThePlace != null ||
					slots[5].GetComponent<PlaceKeysController>().keyAtThePlace != null ||
					slots[6].GetComponent<PlaceKeysController>().keyAtThePlace != null)
					{
						StartCoroutine(WrongPlace());
					}
				}
			}
		}
		else if (SceneManager.GetActiveScene().name == "Phone")
		{
			isWin = true;

			// Stage 1 checks slots 0–4 and stage 2 checks slots 5–7, the positions SetPhone1
			// fills.
			if (stage == 1)
			{
				for (int i = 0; i < 5; i++)
				{
					if (slots[i] != null)
					{
						if (slots[i].GetComponent<PlaceKeysController>().keyAtThePlace != null)
						{
							isWin = isWin && (slots[i].GetComponent<PlaceKeysController>().waitID ==
											  slots[i].GetComponentInChildren<TransformKeys>().repoID);
						}
						else
							isWin = false;
					}
				}
				if (isWin == true)
				{
					StartCoroutine(SetPhone1());
				}
			}
			else if (stage == 2)
			{
				for (int i = 5; i < 8; i++)
				{
					if (slots[i] != null)
					{
						if (slots[i].GetComponent<PlaceKeysController>().keyAtThePlace != null)
						{
							isWin = isWin && (slots[i].GetComponent<PlaceKeysController>().waitID ==
											  slots[i].GetComponentInChildren<TransformKeys>().repoID);
						}
						else
							isWin = false;
					}
				}
				if (isWin == true)
				{
					StartCoroutine(SetPhone2());
				}
			}
		}
		else if (SceneManager.GetActiveScene().name == "Trap")
		{
			isWin = true;

			// Stage 1 checks slots 0–3, stage 2 slots 4–8 and stage 3 slots 9–10, matching the
			// positions SetTrap1 and SetTrap2 fill.
			if (stage == 1)
			{
				for (int i = 0; i < 4; i++)
				{
					if (slots[i] != null)
					{
						if (slots[i].GetComponent<PlaceKeysController>().keyAtThePlace != null)
						{
							isWin = isWin && (slots[i].GetComponent<PlaceKeysController>().waitID ==
											  slots[i].GetComponentInChildren<TransformKeys>().repoID);
						}
						else
							isWin = false;
					}
				}
				if (isWin == true)
				{
					StartCoroutine(SetTrap1());
				}
			}
			else if (stage == 2)
			{
				for (int i = 4; i < 9; i++)
				{
					if (slots[i] != null)
					{
						if (slots[i].GetComponent<PlaceKeysController>().keyAtThePlace != null)
						{
							isWin = isWin && (slots[i].GetComponent<PlaceKeysController>().waitID ==
											  slots[i].GetComponentInChildren<TransformKeys>().repoID);
						}
						else
							isWin = false;
					}
				}
				if (isWin == true)
				{
					StartCoroutine(SetTrap2());
				}
			}
			else if (stage == 3)
			{
				for (int i = 9; i < 11; i++)
				{
					if (slots[i] != null)
					{
						if (slots[i].GetComponent<PlaceKeysController>().keyAtThePlace != null)
						{
							isWin = isWin && (slots[i].GetComponent<PlaceKeysController>().waitID ==
											  slots[i].GetComponentInChildren<TransformKeys>().repoID);
						}
						else
							isWin = false;
					}
				}
				if (isWin == true)
				{
					StartCoroutine(SetTrap3());
				}
			}
		}
		else if (SceneManager.GetActiveScene().name == "Shlemofon")
		{
			if (isWin == true)
			{
				StartCoroutine(ShlemofonEnd());
			}
		}
		else if (SceneManager.GetActiveScene().name == "Lock")
		{
			if (isWin == true)
			{
				StartCoroutine(LockEnd());
			}
		}
		else
		{
			if (isWin == true)
			{
				StartCoroutine(StandardEnd());
			}
		}
	}

	IEnumerator StandardEnd()
	{
		// endGame is set first, so the timer stops before the 1.5 s pause while the message is
		// shown.
		endGame = true;
		GameLogicFind.Instance.TextPanel.GetComponent<TextPanelWorker>().DisplayText(true, LanguageController.Instance.GetString("Well done!"));
		yield return new WaitForSeconds(1.5f);
		SetScoreAndEndGame();
	}

	IEnumerator ShlemofonEnd()
	{
		endGame = true;
		yield return new WaitForSeconds(0.5f);
		Image light = GameObject.Find("light").GetComponent<Image>();
		GameLogicFind.Instance.TextPanel.GetComponent<TextPanelWorker>().DisplayText(true, LanguageController.Instance.GetString("Well done!"));
		// The light rises by 0.05 alpha per frame, about 20 frames to opaque.
		while (light.color.a < 1)
		{
			light.color = new Color(1, 1, 1, light.color.a + 0.05f);
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		SetScoreAndEndGame();
	}

	IEnumerator LockEnd()
	{
		endGame = true;
		
		GameObject.Find("end").GetComponent<Image>().color = new Color(1, 1, 1, 1);
		GameObject.Find("end").GetComponent<AnimatedItemController>().triggerActive = true;
		GameLogicFind.Instance.TextPanel.GetComponent<TextPanelWorker>().DisplayText(true, LanguageController.Instance.GetString("Well done!"));
		yield return new WaitForSeconds(1.5f);
		SetScoreAndEndGame();
	}

	/// <summary>
	/// Stops the timer and reveals the green light but does not call SetScoreAndEndGame.
	/// </summary>
	IEnumerator ReadyToOpen()
	{
		endGame = true;
		GameObject.Find("arm").AddComponent<MoveTo>();
		yield return new WaitForSeconds(0.5f);
		GameLogicFind.Instance.TextPanel.GetComponent<TextPanelWorker>().DisplayText(true, LanguageController.Instance.GetString("locksafe_hint"));
		Image green = GameObject.Find("greenlight").GetComponent<Image>();
		while (green.color.a < 1)
		{
			green.color = new Color(1, 1, 1, green.color.a + 0.05f);
			yield return null;
		}
	}

	/// <summary>
	/// Stage stays 1 through the fade-in, 5 s hold and fade-out; only then does it become 2 and
	/// items fill positions 5–7, the range stage 2 checks.
	/// </summary>
	IEnumerator SetPhone1()
	{
		Image instruction = GameObject.Find("leshka-man").GetComponent<Image>();
		while (instruction.color.a < 1)
		{
			instruction.color = new Color(1, 1, 1, instruction.color.a + 0.05f);
			yield return null;
		}
		yield return new WaitForSeconds(5);
		while (instruction.color.a > 0)
		{
			instruction.color = new Color(1, 1, 1, instruction.color.a - 0.05f);
			yield return null;
		}
		stage = 2;
		AddItemToRepository("chewinggum", 5);
		AddItemToRepository("rocket", 6);
		AddItemToRepository("money", 7);
		yield return null;
	}

	IEnumerator SetPhone2()
	{
		GameLogicFind.Instance.TextPanel.GetComponent<TextPanelWorker>().DisplayText(true, LanguageController.Instance.GetString("Well done!"));
		yield return new WaitForSeconds(1.5f);
		SetScoreAndEndGame();
	}

	IEnumerator SetTrap1()
	{
		// stage is raised before positions 4–8 are filled, so the next check already uses stage
		// 2's slot range.
		stage = 2;
		AddItemToRepository("experiment_acidbottle", 4);
		AddItemToRepository("experiment_testtube", 5);
		AddItemToRepository("experiment_button", 6);
		AddItemToRepository("experiment_cork", 7);
		AddItemToRepository("experiment_ball1", 8);
		yield return null;
		Image instruction = GameObject.Find("instruction").GetComponent<Image>();
		Image tripod = GameObject.Find("experiment_tripod").GetComponent<Image>();
		while (instruction.color.a < 1)
		{
			instruction.color = new Color(1, 1, 1, instruction.color.a + 0.05f);
			// The tripod's alpha is set one step ahead of the instruction's.
			tripod.color = new Color(1, 1, 1, instruction.color.a + 0.05f);
			yield return null;
		}
	}

	IEnumerator SetTrap2()
	{
		yield return new WaitForSeconds(2);
		List<Image> images = new List<Image>();
		images.Add(GameObject.Find("instruction").GetComponent<Image>());
		images.Add(GameObject.Find("experiment_tripod").GetComponent<Image>());
		images.Add(GameObject.Find("experiment_button").GetComponent<Image>());
		images.Add(GameObject.Find("experiment_acidbottle").GetComponent<Image>());
		images.Add(GameObject.Find("experiment_testtube").GetComponent<Image>());
		images.Add(GameObject.Find("experiment_cork").GetComponent<Image>());
		images.Add(GameObject.Find("experiment_ball1").GetComponent<Image>());
		images.Add(GameObject.Find("experiment_acid").GetComponent<Image>());
		images.Add(GameObject.Find("bubbles1").GetComponent<Image>());
		images.Add(GameObject.Find("bubbles2").GetComponent<Image>());
		images.Add(GameObject.Find("bubbles3").GetComponent<Image>());
		// Only images[0] is tested, but every image loses the same 0.05 each frame.
		while (images[0].color.a > 0)
		{
			foreach (Image image in images)
			{
				image.color = new Color(1, 1, 1, image.color.a - 0.05f);
			}
			yield return null;
		}
		stage = 3;
		AddItemToRepository("bucket", 9);
		AddItemToRepository("net", 10);
		yield return null;
	}

	IEnumerator SetTrap3()
	{
		endGame = true;
		GameObject.Find("final").GetComponent<Image>().color = new Color(1, 1, 1, 1);
		yield return new WaitForSeconds(0.5f);
		GameObject.Find("final").GetComponent<AnimatedItemController>().triggerActive = true;
		GameLogicFind.Instance.TextPanel.GetComponent<TextPanelWorker>().DisplayText(true, LanguageController.Instance.GetString("Well done!"));
		yield return new WaitForSeconds(2.5f);
		AppController.Instance.AudioManager.PlaySpecificSound(2);
		yield return new WaitForSeconds(3.5f);
		SetScoreAndEndGame();
	}

	/// <summary>
	/// Shows the sign, red light and hint for 3 s, calls BackToStart on the first repository item's
	/// TransformKeys, then fades the light and hides the sign. endGame stays false, so the timer
	/// keeps running.
	/// </summary>
	IEnumerator WrongPlace()
	{
		GameObject znak = GameObject.Find("znak");
		znak.GetComponent<Image>().color = new Color(1, 1, 1, 1);
		znak.GetComponent<AnimatedItemController>().triggerActive = true;
		Image red = GameObject.Find("redlight").GetComponent<Image>();
		GameLogicFind.Instance.TextPanel.GetComponent<TextPanelWorker>().DisplayText(true, LanguageController.Instance.GetString("locksafe_hint1"));
		while (red.color.a < 1)
		{
			red.color = new Color(1, 1, 1, red.color.a + 0.05f);
			yield return null;
		}
		yield return new WaitForSeconds(3);
		GameLogicFind.Instance.TextPanel.GetComponent<TextPanelWorker>().DisplayText(false, string.Empty);
		repoItems[0].GetComponent<TransformKeys>().BackToStart();
		yield return new WaitForSeconds(1);
		while (red.color.a > 0)
		{
			red.color = new Color(1, 1, 1, red.color.a - 0.05f);
			yield return null;
		}
		znak.GetComponent<Image>().color = new Color(1, 1, 1, 0);
	}

	public void SetScoreAndEndGame()
	{
		// Example: min 2 and sec 5.7 give 125 seconds; the fraction is dropped.
		AppController.Instance.ScoreValue = (min * 60 + (int)sec);
		GameObject.Find("GameController").GetComponent<EndGame>().DialogTrue();	
	}
}
