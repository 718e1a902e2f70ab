/*
 * Runs a rotation puzzle in which each piece in allActiveItems starts turned by a random multiple
 * of rotationAngle, and an mm:ss clock counts play time. puzzlesRot holds one entry per piece,
 * with 1 for a piece already in place. CheckPuzzleRotation sums these entries and, once the sum
 * equals the piece count, locks the pieces, stops the clock and schedules GameEnd. GameEnd shows
 * the win dialog and scores the elapsed seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameLogicPuzzle : MonoBehaviour
{
	public static GameLogicPuzzle Instance;

	public List<GameObject> allActiveItems;

	public GameObject items;

	public GameObject dialogWin;

	public Text findText;

	[SerializeField]
	private Text time;

	public Text scope;

	/// <summary>
	/// One entry per piece; this class writes 1 only for a piece left unrotated.
	/// </summary>
	public int[] puzzlesRot;

	public float rotationAngle = 90f;

	public bool isTriangles;

	public bool isHexagonal;

	private bool endGame;

	private float sec;

	private int min;

	private int keepPreviewHintCount;

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		scope.transform.parent.gameObject.SetActive(true);
		scope.text = GUIHelper.GetScopeString();
		keepPreviewHintCount = hdoplatform.domain.AppController.Instance.hdoPlayer.FeaturePreviewHint;
		string taskPanelText = LanguageController.Instance.GetString("Solve the puzzle");
		if (taskPanelText.Equals(string.Empty))
		{
			HdoUtils.HdoDebugError("TIMETRAP GameLogicPuzzle : taskPanelText is empty in " + SceneManager.GetActiveScene().name);
		}
		if (null != findText && null != findText.GetComponent<TextPanelWorker>())
		{
			findText.GetComponent<TextPanelWorker>().DisplayText(true, taskPanelText);
		}
		else
		{
			HdoUtils.HdoDebugError("TIMETRAP GameLogicPuzzle : " + SceneManager.GetActiveScene().name + " has empty findText field");
		}
		if (isTriangles)
		{
			// Hexagonal is checked last, so it wins when both flags are set.
			rotationAngle = 120f;
		}
		if (isHexagonal)
		{
			rotationAngle = 60f;
		}
		puzzlesRot = new int[allActiveItems.Count];
		RandomRotatePuzzles(allActiveItems);
		if (!Instance.time.gameObject.transform.parent.gameObject.activeSelf)
		{
			Instance.time.gameObject.transform.parent.gameObject.SetActive(true);
		}
	}

	private void OnApplicationQuit()
	{
		HdoUtils.HdoDebugOut("***** GameLogicPuzzle:OnApplicationQuit");
		StopAllCoroutines();
	}

	private void Update()
	{
		if (!endGame)
		{
			if (keepPreviewHintCount != hdoplatform.domain.AppController.Instance.hdoPlayer.FeaturePreviewHint)
			{
				keepPreviewHintCount = hdoplatform.domain.AppController.Instance.hdoPlayer.FeaturePreviewHint;
				scope.text = GUIHelper.GetScopeString();
			}
			sec += Time.deltaTime;
			// On reaching 60, sec is reset to 0 rather than reduced by 60, so any fraction past 60
			// is dropped.
			if (sec >= 60f)
			{
				sec = 0f;
				min++;
			}
			time.text = min.ToString("00") + ":" + Mathf.FloorToInt(sec).ToString("00");
		}
	}

	public void RandomRotatePuzzles(List<GameObject> items)
	{
		int steps;
		foreach (GameObject item in items)
		{
			// Range excludes its upper bound. At 90 degrees steps is 1 to 3, at 120 it is 1 to 2,
			// and at 60 it is 1 to 5, so each piece starts rotated and its entry stays 0. Case 0
			// and default mark a piece solved without turning it.
			steps = UnityEngine.Random.Range(1, Mathf.CeilToInt(360f / rotationAngle));
			Debug.Log(steps);
			switch (steps)
			{
			case 0:
				puzzlesRot[items.IndexOf(item)] = 1;
				break;
			case 1:
				// Sets an absolute rotation, replacing whatever rotation the piece had.
				item.transform.rotation = Quaternion.Euler(0f, 0f, rotationAngle);
				break;
			case 2:
				item.transform.rotation = Quaternion.Euler(0f, 0f, rotationAngle * 2f);
				break;
			case 3:
				item.transform.rotation = Quaternion.Euler(0f, 0f, rotationAngle * 3f);
				break;
			case 4:
				item.transform.rotation = Quaternion.Euler(0f, 0f, rotationAngle * 4f);
				break;
			case 5:
				item.transform.rotation = Quaternion.Euler(0f, 0f, rotationAngle * 5f);
				break;
			default:
				puzzlesRot[items.IndexOf(item)] = 1;
				break;
			}
		}
	}

	public void CheckPuzzleRotation()
	{
		int solvedCount = 0;
		foreach (int solved in puzzlesRot)
		{
			solvedCount += solved;
		}
		HdoUtils.HdoDebugOut("Puzzle:: puzzlesRot=" + puzzlesRot + " sum=" + solvedCount);
		// For 9 pieces the entries must sum to 9 before the round ends.
		if (solvedCount != allActiveItems.Count)
		{
			return;
		}
		foreach (GameObject item in allActiveItems)
		{
			// Turning off raycasts stops further taps on the pieces.
			item.GetComponent<CanvasGroup>().blocksRaycasts = false;
		}
		endGame = true;
		if (SceneManager.GetActiveScene().name == "Wiring")
		{
			StartCoroutine(LightUpLamps());
			findText.text = LanguageController.Instance.GetString("Well done!");
			// Invoke finds the method by name, so this string must match GameEnd; the Wiring scene
			// waits longer to let the lamps fade in.
			Invoke("GameEnd", 3f);
			return;
		}
		findText.text = LanguageController.Instance.GetString("Well done!");
		Invoke("GameEnd", 2f);
	}

	private IEnumerator LightUpLamps()
	{
		List<Image> images = new List<Image>
		{
			GameObject.Find("lamp1").GetComponent<Image>(),
			GameObject.Find("lamp2").GetComponent<Image>(),
			GameObject.Find("lamp3").GetComponent<Image>()
		};
		// Alpha rises 0.05 per frame, so from 0 the fade takes about 20 frames; the first lamp's
		// alpha decides when it stops.
		while (images[0].color.a < 1f)
		{
			foreach (Image item in images)
			{
				item.color = new Color(1f, 1f, 1f, item.color.a + 0.05f);
			}
			yield return null;
		}
	}

	public void GameEnd()
	{
		HdoUtils.HdoDebugOut("TIMETRAP - GameLogicPuzzle - GameEnd");
		GameObject guiPanel = GameObject.Find("GuiPanel");
		if (null != guiPanel)
		{
			// Hides the timer on the hint button when the GUI panel exists.
			guiPanel.GetComponent<GUIPanelResizer>().HintButton.transform.Find("timer").gameObject.SetActive(false);
		}
		dialogWin.SetActive(true);
		hdoplatform.domain.AppController.Instance.PlayedLevelsRateCount++;
		hdoplatform.domain.AppController.Instance.CheckRateDialog();
		// Counts toward the no-hint tally only when no hints were used.
		if (null != GameButtonsPanel.Instance && GameButtonsPanel.Instance.countHint == 0)
		{
			hdoplatform.domain.AppController.Instance.AchivLevelsWithoutHint++;
		}
		// Passes total seconds; for example, 2 minutes and 15.4 seconds gives 135.4.
		EndScreenController.Instance.ScoreAndStarsCalculation(min * 60 + sec);
	}
}
