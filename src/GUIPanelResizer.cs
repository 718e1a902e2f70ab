/*
 * Lays out the in-game bottom bar and the level panels above it from the screen's physical height,
 * and redoes that layout whenever DPI or resolution changes. Start collects the parallax panels
 * and runs InitGUIPanelResizer. Update calls Recheck every frame, and Recheck reruns the init when
 * the cached screen metrics differ from the live ones. The init caches those metrics, runs
 * ResizeMainPanel, then sets font sizes, reinitializes the text panel and the active find-game
 * logic, and toggles the hint button. ResizeMainPanel also writes MinZoom back into the shared
 * GUIParams and fills the public button widths.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using hdoplatform.domain;

public class GUIPanelResizer : MonoBehaviour {

    public GameObject MenuImage;
    public GameObject BottomPanel;
    public GameObject TaskPanel;
	public GameObject LevelPanel;
	public GameObject SecondLevelPanel;

    public GameObject MenuButton;
    public GameObject HintButton;
	public GameObject ScopeButton;
	public GameObject ScopeBack;
    public GameObject TimerAnimation;

    public GameObject RepositoryPanel;
    public GameObject TextPanel;

    public Vector2 NativeCoordsMenuButton;
    public Vector2 NativeCoordsHintButton;
    public Vector2 NativeCoordsTimer;
	public Vector2 NativeCoordsScope;
    public Vector2 NativeCoordsTaskPanel;
    public Vector2 NativeSizeTaskPanel;
    /// <summary>
    /// Both stay zero until CalculateTextAreaParams fills them, and InitRepository and
    /// ResizeTextPanel read them through the properties, so that method has to run first.
    /// </summary>
    private Vector2 _TaskPanelSize;
    private Vector2 _TaskPanelPosition;

    /// <summary>
    /// The bar's share of screen height falls linearly from minHeightInPercent at minHeightInInch
    /// to maxHeightInPercent at maxHeightInInch, so the percent named max is the smaller one and
    /// taller screens get a thinner bar.
    /// </summary>
    public float minHeightInInch = 3;
    public float maxHeightInInch = 10;
    public float minHeightInPercent = 0.19f;
    public float maxHeightInPercent = 0.14f;

    public List<GameObject> panelUIPoint;
    public GameObject[] needItems;

    private float ScreenDPI;
    private float ScreenWidth;
    private float ScreenHeight;

    /// <summary>
    /// ResizeMainPanel recomputes these widths on every layout pass, so any value typed in the
    /// inspector would be overwritten.
    /// </summary>
    [HideInInspector]
    public float menuButtonSize;
    [HideInInspector]
    public float hintButtonSize;
	[HideInInspector]
	public float scopeButtonSize;
	[HideInInspector]
	public float scopeBGSize;

    private GUIParameters _GUIParams;

    GameObject[] parallax;
    public Vector2 TaskPanelSize
    {
        get { return _TaskPanelSize; }
    }
    public Vector2 TaskPanelPosition
    {
        get { return _TaskPanelPosition; }
    }


    void Start()
    {
        // This lookup has to come before InitGUIPanelResizer, because ResizeMainPanel iterates
        // parallax and would fail on a null array; panels tagged later are never resized.
        parallax = GameObject.FindGameObjectsWithTag("ParallaxPanel");
        InitGUIPanelResizer();
    }

    private void Update()
    {
        Recheck();
    }

    /// <summary>
    /// Returns true only when it ran a full relayout; the init stores the new metrics, so the same
    /// change is not handled twice.
    /// </summary>
    public bool Recheck()
    {
        if (ScreenDPI != Screen.dpi || ScreenWidth != Screen.width || ScreenHeight != Screen.height)
        {
            InitGUIPanelResizer();
            return true;
        }
        else
        {
            return false;
        }
    }

    public void InitGUIPanelResizer()
    {
        // Storing the metrics first means the next Recheck sees matching values, even if something
        // later in this method fails.
        ScreenDPI = Screen.dpi;
        ScreenWidth = Screen.width;
        ScreenHeight = Screen.height;
        _GUIParams = AppController.Instance.GUIParams;
        ResizeMainPanel();
        // The scope font is set only while the scope button is active in the hierarchy, but the
        // hint button's child named timer is always updated.
        if(ScopeButton.activeInHierarchy){
			Text textScope = ScopeButton.GetComponentInChildren<Text>();
			textScope.fontSize = _GUIParams.TextParams.ScopeSize;
		}
		Text hintTimer = HintButton.transform.Find("timer").gameObject.GetComponent<Text>();

		hintTimer.fontSize = _GUIParams.TextParams.HintTimerSize;
		TextPanel.GetComponent<TextPanelWorker>().initTextPanelWorker();

		// At most one game-logic singleton is reinitialized; the find-objects logic wins when both
		// exist.
		if (null != GameLogicFind.Instance) {
			GameLogicFind.Instance.InitGameLogicFind();
		} else if (GameLogicFindPair.Instance != null) {
			GameLogicFindPair.Instance.InitGameLogicFind ();
		}
		HintButton.SetActive (AppController.ShowHintForLevel (SceneManager.GetActiveScene ().name));
    }

    /// <summary>
    /// All sizes here are in a reference space 800 units wide whose height follows the screen
    /// aspect; each element's height comes from the bar share and its width from its sprite's
    /// aspect ratio.
    /// </summary>
    private void ResizeMainPanel()
    {
        float bottomPanelHeightShare = 0.0f;
        float currentHeightInInch = _GUIParams.ScreenHeightInInchs;
        // The clamps use the literal bounds 3, 10, 0.19 and 0.14, equal to the field defaults, so
        // editing the four fields changes only the interpolated branch.
        if (currentHeightInInch < 3)
        {
            bottomPanelHeightShare = 0.19f;
        }
        else if (currentHeightInInch > 10)
        {
            bottomPanelHeightShare = 0.14f;
        }
        else
        {
            // Linear interpolation between the two height/share points; with defaults, a 6.5-inch
            // screen gives (1.9 - 0.42 - 0.05 * 6.5) / 7 = 0.165, while 3 inches gives 0.19 and 10
            // inches gives 0.14.
            bottomPanelHeightShare = (maxHeightInInch * minHeightInPercent - minHeightInInch * maxHeightInPercent + (maxHeightInPercent - minHeightInPercent) * currentHeightInInch) / (maxHeightInInch - minHeightInInch);
        }
        // Zoom may go no lower than the part of the screen left above the bar, so a share of 0.165
        // gives a MinZoom of 0.835.
        _GUIParams.MinZoom = 1 - bottomPanelHeightShare;


		float baseScreenPanelWidth = 800;
		// For a 1920x1080 screen the reference height is 800 * 1080 / 1920 = 450.
		float baseScreenPanelHeight = baseScreenPanelWidth * Screen.height / Screen.width;

		RectTransform menuButton = MenuImage.GetComponent<RectTransform>();
		// The menu and hint buttons are one percent of height taller than the bar, (0.165 + 0.01)
		// * 450 = 78.75. Dividing by the sprite height gives the zoom that also scales the width,
		// so the sprite keeps its proportions.
		float menuButtonHeight = (bottomPanelHeightShare + 0.01f) * baseScreenPanelHeight;
		float menuButtonZoom = (bottomPanelHeightShare + 0.01f) * baseScreenPanelHeight / MenuImage.GetComponent<Image>().sprite.rect.size.y;
		float menuButtonWidth = MenuImage.GetComponent<Image>().sprite.rect.size.x * menuButtonZoom;
		menuButtonSize = menuButtonWidth;
		menuButton.sizeDelta = new Vector2(menuButtonWidth, menuButtonHeight);

		RectTransform hintButton = HintButton.GetComponent<RectTransform>();
		float hintButtonHeight = (bottomPanelHeightShare + 0.01f) * baseScreenPanelHeight;
		float hintButtonZoom = (bottomPanelHeightShare + 0.01f) * baseScreenPanelHeight / HintButton.GetComponent<Image>().sprite.rect.size.y;
		float hintButtonWidth = HintButton.GetComponent<Image>().sprite.rect.size.x * hintButtonZoom;
		hintButtonSize = hintButtonWidth;
		hintButton.sizeDelta = new Vector2(hintButtonWidth, hintButtonHeight);

		// The scope backing is exactly bar height and starts at 95% of the menu width, so it
		// overlaps the menu image slightly; the scope button is 85% as tall and shifted right by
		// 10% of the backing width.
		RectTransform scopeButtonRoot = ScopeBack.GetComponent<RectTransform>();
		float scopeButtonRootHeight = bottomPanelHeightShare * baseScreenPanelHeight;
		float scopeButtonRootZoom = bottomPanelHeightShare * baseScreenPanelHeight / ScopeBack.GetComponent<Image>().sprite.rect.size.y;
		float scopeButtonRootWidth = ScopeBack.GetComponent<Image>().sprite.rect.size.x * scopeButtonRootZoom;
		scopeBGSize = scopeButtonRootWidth;
		scopeButtonRoot.sizeDelta = new Vector2(scopeButtonRootWidth, scopeButtonRootHeight);
		scopeButtonRoot.anchoredPosition = new Vector2 (MenuImage.GetComponent<RectTransform>().sizeDelta.x * 0.95f, 0);

		RectTransform scopeButton = ScopeButton.GetComponent<RectTransform>();
		float scopeButtonHeight = bottomPanelHeightShare * baseScreenPanelHeight * 0.85f;
		float scopeButtonZoom = scopeButtonHeight / ScopeButton.GetComponent<Image>().sprite.rect.size.y;
		float scopeButtonWidth = ScopeButton.GetComponent<Image>().sprite.rect.size.x * scopeButtonZoom;
		scopeButtonSize = scopeButtonWidth;
		scopeButton.sizeDelta = new Vector2(scopeButtonWidth, scopeButtonHeight);
		scopeButton.anchoredPosition = new Vector2(scopeButtonRoot.anchoredPosition.x + scopeButtonRoot.sizeDelta.x * 0.1f, 0);

		RectTransform bottomPanel = BottomPanel.GetComponent<RectTransform>();
		// The bar takes the width left after the menu, the hint and 80% of the scope backing, and
		// starts where the backing ends, so those sizes must already be set.
		bottomPanel.sizeDelta = new Vector2(baseScreenPanelWidth - menuButtonSize - scopeBGSize * 0.8f - hintButtonSize, baseScreenPanelHeight * bottomPanelHeightShare);
		bottomPanel.anchoredPosition = new Vector2(scopeButtonRoot.anchoredPosition.x + scopeButtonRoot.sizeDelta.x, 0);
			
		RectTransform levelPanel = LevelPanel.GetComponent<RectTransform>();
		// Anchoring the bottom at the bar's share with zero offset puts each level panel's lower
		// edge exactly on top of the bar.
		levelPanel.anchorMin = new Vector2 (0f, bottomPanelHeightShare);
		levelPanel.offsetMin = new Vector2 (0f, 0f);

		if (SecondLevelPanel != null) {
			RectTransform SecondLevelPanelRT = SecondLevelPanel.GetComponent<RectTransform>();
			SecondLevelPanelRT.anchorMin = new Vector2 (0f, bottomPanelHeightShare);
			SecondLevelPanelRT.offsetMin = new Vector2 (0f, 0f);
		}

		if (parallax.Length != 0) {
			foreach (GameObject go in parallax) {
				go.GetComponent<RectTransform> ().anchorMin = new Vector2 (0f, bottomPanelHeightShare);
				go.GetComponent<RectTransform> ().offsetMin = new Vector2 (0f, 0f);
			}
		}

		// The canvas scale shrinks by the same share, matching the MinZoom written above.
		LevelPanel.GetComponentInParent<CanvasScaler>().scaleFactor = 1 - bottomPanelHeightShare;
		if (SecondLevelPanel != null) {
			SecondLevelPanel.GetComponentInParent<CanvasScaler>().scaleFactor = 1 - bottomPanelHeightShare;
		}

		RectTransform taskPanel = TaskPanel.GetComponent<RectTransform>();
		taskPanel.anchoredPosition = new Vector2(bottomPanel.anchoredPosition.x + bottomPanel.sizeDelta.x * 0.05f, 0);
		// The task panel is inset by 5% of the bar width, spans 90% of it and is 1.5% of reference
		// height shorter than the bar: (0.165 - 0.015) * 450 = 67.5.
		taskPanel.sizeDelta = new Vector2(bottomPanel.sizeDelta.x * 0.9f, (bottomPanelHeightShare - 0.015f) * baseScreenPanelHeight);

		if (RepositoryPanel != null) {
			RectTransform repositoryPanel = RepositoryPanel.GetComponent<RectTransform> ();
			repositoryPanel.anchoredPosition = new Vector2 (bottomPanel.anchoredPosition.x + bottomPanel.sizeDelta.x * 0.05f, 0);
			repositoryPanel.sizeDelta = new Vector2 (bottomPanel.sizeDelta.x * 0.9f, (bottomPanelHeightShare - 0.015f) * baseScreenPanelHeight);

			// A grid whose cell width is exactly 50 is left alone; otherwise cells become squares
			// of the panel height, with spacing 1600 divided by that height, 1600 / 67.5 ≈ 23.7 in
			// the example.
			if (RepositoryPanel.GetComponent<GridLayoutGroup> ().cellSize.x != 50) {
				RepositoryPanel.GetComponent<GridLayoutGroup> ().cellSize = new Vector2 (repositoryPanel.sizeDelta.y, repositoryPanel.sizeDelta.y);
				RepositoryPanel.GetComponent<GridLayoutGroup> ().spacing = new Vector2 (1600f / repositoryPanel.sizeDelta.y, 0);
			}
		}
	}

    private void CalculateTextAreaParams()
    {
        // Native coordinates are scaled by ASPECT, and y is flipped from top-based to bottom-based
        // by subtracting the panel's offset and height from the native height; assigning the
        // Vector3 to a Vector2 drops the z.
        _TaskPanelPosition = new Vector3(_GUIParams.ASPECT * NativeCoordsTaskPanel.x, _GUIParams.ASPECT * (_GUIParams.GuiNativeSize.y - NativeCoordsTaskPanel.y - NativeSizeTaskPanel.y), MenuButton.GetComponent<RectTransform>().position.z); ;
		float buttonRightOffset = _GUIParams.ASPECT * (_GUIParams.GuiNativeSize.x - NativeCoordsTaskPanel.x - NativeSizeTaskPanel.x);
        _TaskPanelSize = new Vector2(_GUIParams.ScreenWidth - _TaskPanelPosition.x - buttonRightOffset, _GUIParams.ASPECT * NativeSizeTaskPanel.y);
    }

    private void InitRepository()
    {
        RectTransform rectTransformRepositoryPanel = RepositoryPanel.GetComponent<RectTransform>();
        rectTransformRepositoryPanel.position = new Vector3(TaskPanelPosition.x, TaskPanelPosition.y, rectTransformRepositoryPanel.position.z);
        rectTransformRepositoryPanel.sizeDelta = new Vector2(rectTransformRepositoryPanel.sizeDelta.x, _TaskPanelSize.y);
    }

    private void ResizeTextPanel()
    {
        RectTransform rectTransformTextPanel = TextPanel.GetComponent<RectTransform>();

        RectTransform rectTransformRepositoryPanel = RepositoryPanel.GetComponent<RectTransform>();
        // The text panel starts right of the repository panel's width and takes the rest of the
        // task width and its full height.
        rectTransformTextPanel.position = new Vector3(TaskPanelPosition.x + rectTransformRepositoryPanel.sizeDelta.x, TaskPanelPosition.y, rectTransformRepositoryPanel.position.z);
        rectTransformTextPanel.sizeDelta = new Vector2(TaskPanelSize.x - rectTransformRepositoryPanel.sizeDelta.x, TaskPanelSize.y);
    }

    private void ResizeButtons()
    {
        GUIHelper.ResizeComponent(MenuButton, NativeCoordsMenuButton, _GUIParams.GuiNativeSize, _GUIParams);
        GUIHelper.ResizeComponent(MenuButton, NativeCoordsMenuButton, _GUIParams.GuiNativeSize, _GUIParams);
        GUIHelper.ResizeComponent(TimerAnimation, NativeCoordsTimer, _GUIParams.GuiNativeSize, _GUIParams);
		GUIHelper.ResizeComponent(ScopeButton, NativeCoordsScope, _GUIParams.GuiNativeSize, _GUIParams);
        GUIHelper.ResizeComponentOpposite(HintButton, NativeCoordsHintButton, _GUIParams.GuiNativeSize, _GUIParams);
    }

}
