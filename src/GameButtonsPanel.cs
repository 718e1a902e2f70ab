/**
 * Name: GameButtonsPanel
 * Date: 09-14
 * Description: Объекты в всплывающем меню, кл. Далее/Повтор, блокировка подсказки и Лупы.
 * Подсказка и Лупа доступны игроку с курса, но НЕ в обоих случаях:
 * - Подсказка позволяет НЕ искать заданное слово, сразу получить его.
 * - Лупа позволяет НЕ читать слово в задании, а сразу увидеть его иллюстрацию. */

using System.Collections;
using System.Collections.Generic; // Lists
using UnityEngine; // GameObject etc
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using hdoplatform.domain;

/// <summary>
/// Handles the in-level buttons: replay, next level, menu, hint and the magnifier (scope). A
/// granted hint sets useHints, which blocks further free hints until HintBlockTimer has hidden
/// every hintImages entry and StopsHintBlockTimer clears the flag. A press while blocked leads to
/// an offer dialog or a one-time bonus dialog instead of a hint.
/// </summary>
public class GameButtonsPanel : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake with no guard, so if several panels exist, the one awakened last is the
	/// one other scripts reach.
	/// </summary>
	public static GameButtonsPanel Instance;

	/// <summary>
	/// Chosen once in Start from the game logic component found on the GameController object. It
	/// selects the branch Hits takes, and whether the scope button highlights words.
	/// </summary>
	public enum HintsType {
		find,
		puzzle,
		difference,
		findpair,
		other
	};

	/// <summary>
	/// Instantiated for every lasso hint. DoHintObj keeps its single copy in tmpOval, while
	/// DoHintTwoObj keeps its pair only in locals.
	/// </summary>
	[SerializeField]
	GameObject prefabOval;       //  Ссылка на префаб лассо
	/// <summary>
	/// Reset to null on every free hint press, then set to the object to circle or to rotate.
	/// PuzzleRotateHits keeps reading it across frames.
	/// </summary>
	GameObject hintObj;         // Объект с подсказкой
	/// <summary>
	/// The lasso currently shown by DoHintObj. DeleteOval destroys it after 3 seconds, and
	/// HintAdjustment moves it when the screen size changes.
	/// </summary>
	GameObject tmpOval;
	[SerializeField]
	public GameObject scrollMenu;
	[SerializeField]
	public GameObject photoHintBG; // Лупа (затемнялка)
	[SerializeField]
	GameObject _btnHint; // кл. Подсказка

	/// <summary>
	/// Both Hits and OnButtonClickScope check this for null before opening the offer dialog on it.
	/// </summary>
	public GameObject DialogGO; // кл. диалога (где заказываются подсказка и Лупа)
	public GameObject ShopGO; // Модальное окно интернет-магазина
	/// <summary>
	/// Opened by Next when the current level has fewer than 2 stars.
	/// </summary>
	public GameObject SteamDialogGO;
	public GameObject WallGO;


	public Text timer;
	public GameObject rewardImage;
	Sprite _spriteEnableHint; // кл. Подсказка

	public GameObject hintImage;
	/// <summary>
	/// Each entry is shown when a hint starts and hidden one by one afterwards. Their count splits
	/// timeout into equal steps.
	/// </summary>
	public List<GameObject> hintImages;

	public Sprite hintButtonEmptySprite;
	public Sprite hintButtonSprite;
	public GameObject activityIndicator; // спиннер загрузки

	Text lightText; // Текст, кот.подсвечиваем

	/// <summary>
	/// Closed and open positions of scrollMenu, computed in Start.
	/// </summary>
	Vector3 startPos, needPos;

	public Sprite sprite;
	Image img;

	private float startRotate;  	// кл. Меню - старт анимации поворота стрелки в кнопке
	private int endRotate;  			// кл. Меню - финиш анимации

	/// <summary>
	/// countHint grows by one for each granted hint, and countScope by one for each word clicked
	/// while the scope is active.
	/// </summary>
	public int countHint = 0;
	public int countScope = 0;

	/// <summary>
	/// pressMission is true while the side menu is open. moveScrollBar is true for the 0.5 s after
	/// a toggle, and MenuOpenOrClose ignores presses during that time.
	/// </summary>
	public bool pressMission = false;
	public bool moveScrollBar = false;

	/// <summary>
	/// True while the unfound words are highlighted. Both the scope toggle and
	/// removeWordsHighlightingIfNeeded read it.
	/// </summary>
	bool lightItem = false; // Подсветка кл. Лупы

	public HintsType hintsType;
	/// <summary>
	/// True from a granted hint until StopsHintBlockTimer runs. While it is true, Hits takes the
	/// offer or bonus branch instead of giving a hint.
	/// </summary>
	bool useHints = false;

	/// <summary>
	/// Number of seconds the hint button stays blocked. It is recomputed on each granted hint, with
	/// 10 as the starting value.
	/// </summary>
	public int timeout = 10;

	/// <summary>
	/// Set only when the lasso target has a PickItem. That lasso is parented to the target's
	/// parent, so it does not follow the target and must be moved by hand.
	/// </summary>
	private GameObject hintedObject;

	/// <summary>
	/// Last screen size seen. Both start at 0, so the first Update always calls HintAdjustment.
	/// </summary>
	private float _ScreenWidth;
	private float _ScreenHeight;

	//---------------------------------------
	void Awake() {
		// Awake runs before any Start, so Start methods of other objects can already use Instance.
		Instance = this;
	}
	//---------------------------------------
	// Использование кнопок на боковой панели
	void Start() {
		// Menu positions and the hint button sprite are read only when a menu exists. Scenes
		// without scrollMenu leave _spriteEnableHint null.
		if (scrollMenu != null) {
			if(null != scrollMenu.GetComponent<PopupMenuPanelResizer>()){
				scrollMenu.GetComponent<PopupMenuPanelResizer>().InitPopupMenuPanelResizer();
			}
			startPos = scrollMenu.transform.position; // Координаты Меню при закрытии (нулевые, самое начало)
			needPos = new Vector3(scrollMenu.transform.position.x,
					AppController.Instance.GUIParams.MainPanelHeight / 2f, 0); // Координаты Меню при открытии ([надпись "Меню"] по центру по ширине)
			
            _spriteEnableHint = _btnHint.GetComponent<Image>().sprite;
		}

		// Определяем тип игрового режима и устанавливаем тип используемой Подсказки
		GameObject controller = GameObject.Find("GameController");
		// When several logic components are present, the order of these checks decides the type:
		// find, then puzzle, then findpair, then difference. A missing controller gives other.
		if (controller == null) { hintsType = HintsType.other; return; }
		if (controller.GetComponent<GameLogicFind>() != null) { hintsType = HintsType.find; return; }
		if (controller.GetComponent<GameLogicPuzzle>() != null) { hintsType = HintsType.puzzle; return; }
		if (controller.GetComponent<GameLogicFindPair>() != null) { hintsType = HintsType.findpair; return; }
		if (controller.GetComponent<GameLogicDifference>() != null) { hintsType = HintsType.difference; return; }
		hintsType = HintsType.other;
	}
	//=============================================
	void Update() {
		// Compares against the stored size, so this runs on the first frame and after every resize
		// or rotation.
		if (_ScreenWidth != Screen.width || _ScreenHeight != Screen.height) {
			HintAdjustment();
		}
	}

	//---------------------------------------
	void HintAdjustment() {
		// The size is stored before the lasso is repositioned, so the work runs once per change.
		_ScreenWidth = Screen.width;
		_ScreenHeight = Screen.height;
		// Only a lasso on a PickItem target needs this, because it is a sibling of the target
		// rather than a child. z stays at 1, as in DoHintObj.
		if (hintedObject != null && tmpOval != null) {
			tmpOval.GetComponent<RectTransform>().position = new Vector3(hintedObject.GetComponent<RectTransform>().position.x,
																		 hintedObject.GetComponent<RectTransform>().position.y, 1);
		}
	}

	//---------------------------------------
	void OnApplicationQuit()
	{
		HdoUtils.HdoDebugOut ("***** GameButtonPanel:OnApplicationQuit");
		// Stops this panel's coroutines (scroll moves, puzzle rotation, hint timer, lasso removal
		// pairs) when the application quits.
		StopAllCoroutines ();
	}

	//---------------------------------------
	public void Replay(){
		AppController.Instance.AudioManager.PlayMenuButton();
		HdoUtils.HdoDebugOut ("TIMETRAP GameButtonsPanel : Replay");
		Firebase.Analytics.FirebaseAnalytics.LogEvent("ReplayLevel");
		// Reloads the current scene by its build index.
		AppController.Instance.MoveToLevel (SceneManager.GetActiveScene ().buildIndex, true);
	}

	//---------------------------------------
	// кл. Далее
	public void Next(){
		AppController.Instance.AudioManager.PlayMenuButton();
		HdoUtils.HdoDebugOut ("TIMETRAP GameButtonsPanel : Next");
		// With fewer than 2 stars the level does not advance; the get-more-stars panel opens
		// instead. For example, 1 star opens the panel, while 2 or 3 stars load buildIndex + 1.
		// resetPanel and openPanel are set before StartGetMoreStarsPanel runs.
		if (AppController.GetStarsForLevel (SceneManager.GetActiveScene ().buildIndex) < 2) {
			SteamDialogGO.SetActive(true);
			SteamDialogGO.GetComponent<PanelFadeAnimationScript>().resetPanel = true;
			SteamDialogGO.GetComponent<PanelFadeAnimationScript>().openPanel = true;
			SteamDialogGO.GetComponent<GetMoreStarsPanel>().StartGetMoreStarsPanel();
		} else {
			Firebase.Analytics.FirebaseAnalytics.LogEvent("LoadNextLevel");
			// The next level is the next build index, so the build order must match the level
			// order.
			AppController.Instance.MoveToLevel (SceneManager.GetActiveScene ().buildIndex + 1, true);
		}
	}
    //---------------------------------------
    // кл. Меню
    public void MenuButtonClickAfterLevelEnd()
    {
		AppController.Instance.AudioManager.PlayMenuButton();
		HdoUtils.HdoDebugOut ("TIMETRAP GameButtonsPanel : MenuButtonClickAfterLevelEnd");
		Firebase.Analytics.FirebaseAnalytics.LogEvent("LoadMenuAfterEndLevel");
        // Loads build index 1 whatever the current level is.
        AppController.Instance.MoveToLevel(1, true);
    }

	public void Menu() {
		AppController.Instance.AudioManager.PlayMenuButton(); // Play menu button sound
		// Highlighting and the photo view are closed first, so they do not stay on screen while
		// the menu moves.
		removeWordsHighlightingIfNeeded();

		MenuOpenOrClose (); // Открываем/закрываем панельку с кнопками на боковой панели
	}

	/// <summary>
	/// A two-state toggle: pressMission gives the direction and moveScrollBar is the lock. A press
	/// during the 0.5 s lock is dropped, not queued.
	/// </summary>
	void MenuOpenOrClose ()
	{
		if (!pressMission && !moveScrollBar) // Открыть боковую панельку (если не закрыта)
		{ 
			moveScrollBar = true;
			// The Animator trigger produces the visible motion. MoveScrollBar only times the lock.
			scrollMenu.GetComponent<Animator> ().SetTrigger ("menuOpen"); // Откусываем "Меню" у нижней границы модального окна с изображением.
			StartCoroutine (MoveScrollBar (needPos));
			pressMission = true;
		} else if (pressMission && !moveScrollBar) // Закрыть боковую панельку (если не открыта)
		{
			moveScrollBar = true;
			scrollMenu.GetComponent<Animator> ().SetTrigger ("menuClose");
			StartCoroutine (MoveScrollBar (startPos));
			pressMission = false;
		}
	}

	public void closeMenuIfNeeded() {
	}

	/// <summary>
	/// Used by Menu, Hits, the back button and the scope dialog. Each overlay is closed only if it
	/// is active, so this can be called at any moment.
	/// </summary>
	public void removeWordsHighlightingIfNeeded() {
		if (lightItem) { // Если просмотр фото с поиска слов открыт, закрыть
			DarkItem();
		}

		if (null != photoHintBG && photoHintBG.activeSelf) { // Если просмотр загаданной картинки открыт, закрыть
			photoHintBG.SetActive(false);
		}
	}

	/// <summary>
	/// Plays the click sound and clears the overlays before the caller leaves the level.
	/// </summary>
	public void HandleAndroidBackButtonPress() { // перед AppController.Instance.MoveToLevel(1, true); в ProcessHardwareAndroidButtons.
		AppController.Instance.AudioManager.PlayMenuButton();
		closeMenuIfNeeded();
		removeWordsHighlightingIfNeeded();
	}
	//---------------------------------------
	void DoHintObj (GameObject ObjToBeHinted) { // Подсказка для объекта ObjToBeHinted в виде Анимированной овальной обводки
		ScrollMoveToObj(ObjToBeHinted);

		tmpOval = Instantiate (prefabOval);
		tmpOval.name = "HintLasso";
		if (null == ObjToBeHinted.GetComponent<PickItem>()) {
			tmpOval.transform.SetParent (ObjToBeHinted.transform);
			tmpOval.GetComponent<RectTransform> ().localScale = Vector3.one;
			tmpOval.GetComponent<RectTransform> ().localPosition = new Vector3 (0, 0, 1);
		} else {
			hintedObject = ObjToBeHinted;
			ObjToBeHinted.GetComponent<PickItem>().lassoGO = tmpOval;
			tmpOval.transform.SetParent (ObjToBeHinted.transform.parent);
			tmpOval.GetComponent<RectTransform> ().localScale = Vector3.one;
			tmpOval.GetComponent<RectTransform> ().position = new Vector3 (ObjToBeHinted.GetComponent<RectTransform> ().position.x, 
				ObjToBeHinted.GetComponent<RectTransform> ().position.y, 1);
		}
		// Invoked by method name, so DeleteOval must keep that name. The lasso is removed after 3
		// s.
		Invoke("DeleteOval", 3f);
    }
	//---------------------------------------
	void DoHintTwoObj (GameObject ObjToBeHinted1, GameObject ObjToBeHinted2) { // Подсказка сразу для двух объектов в виде пары Анимированных овальных обводок
		GameObject tmpOval = Instantiate(prefabOval);
		GameObject tmpOval2 = Instantiate(prefabOval);
		tmpOval.name = "HintLasso";
		tmpOval2.name = "HintLasso";
		tmpOval.transform.SetParent (ObjToBeHinted1.transform);
		tmpOval.GetComponent<RectTransform> ().localScale = Vector3.one;
		tmpOval.GetComponent<RectTransform> ().localPosition = new Vector3 (0, 0, 1);
		tmpOval2.transform.SetParent (ObjToBeHinted2.transform);
		tmpOval2.GetComponent<RectTransform> ().localScale = Vector3.one;
		tmpOval2.GetComponent<RectTransform> ().localPosition = new Vector3 (0, 0, 1);
		// Anchors from -0.2 to 1.2 with zero offsets make the second lasso 1.4 times its parent in
		// each axis. For example, a 100x100 parent gives a 140x140 lasso.
		tmpOval2.GetComponent<RectTransform> ().anchorMax = new Vector2(1.2f, 1.2f);
		tmpOval2.GetComponent<RectTransform> ().anchorMin = new Vector2(-0.2f, -0.2f);
		tmpOval2.GetComponent<RectTransform> ().offsetMin = Vector2.zero;
		tmpOval2.GetComponent<RectTransform> ().offsetMax = Vector2.zero;
		StartCoroutine(DeleteTwoOvals(tmpOval, tmpOval2));
    }
	//---------------------------------------
	IEnumerator DeleteTwoOvals (GameObject oval1, GameObject oval2) { // Удаляет пару последних добавленных овальных обводок с холста через 2 сек (время действия подсказки)
		yield return new WaitForSeconds(2f);
		Destroy(oval1);
		Destroy(oval2);
	}

	//---------------------------------------
	public void Hits(Text _timerText) { // кл. Подсказка
		closeMenuIfNeeded();
		removeWordsHighlightingIfNeeded();

		if (!useHints) {
			// The sound plays on every unblocked press, even when no hint is found.
			AppController.Instance.AudioManager.PlayHint ();

			// Cleared so a target from the previous hint is not circled again.
			hintObj = null;

			if (hintsType == HintsType.find) {
				string sceneName = SceneManager.GetActiveScene().name;
				List<GameObject> itemForHints = new List<GameObject>();

				// Find mode skips destroyed entries (Unity's null check) and picks one of the rest
				// at random.
				for (int i = 0; i < GameLogicFind.Instance.activeItems.Count; i++) {
					GameObject item = GameLogicFind.Instance.activeItems [i].gameObject;
					if (item != null) {
						itemForHints.Add(item);
					}
				}

				int hintNumber = 0;
				if(itemForHints.Count > 0){
					useHints = true;
					// The integer upper bound is excluded: with 3 items the index is 0, 1 or 2.
					hintNumber = Random.Range(0, itemForHints.Count);
					hintObj = itemForHints[hintNumber].gameObject;
				}else{
					// With no active items left, the fallback depends on the literal scene name.
					// Repository scenes circle the first empty slot, in a fixed per-scene order,
					// together with its repository item. Renaming a scene turns off its fallback.
					GameObject slot = null;
					GameObject repoItem = null;
					if(sceneName == "FishingRod"){
						// FishingRod checks slots in the order 1, 0, 2, 3.
						if (RepositoryCatcher.Instance.slots[1].GetComponent<PlaceKeysController>().keyAtThePlace == null) { useHints = true; slot = RepositoryCatcher.Instance.slots[1]; repoItem = RepositoryCatcher.Instance.repoItems[1]; }
               		 	else if (RepositoryCatcher.Instance.slots[0].GetComponent<PlaceKeysController>().keyAtThePlace == null) { useHints = true; slot = RepositoryCatcher.Instance.slots[0]; repoItem = RepositoryCatcher.Instance.repoItems[0]; }
                 		else if (RepositoryCatcher.Instance.slots[2].GetComponent<PlaceKeysController>().keyAtThePlace == null) { useHints = true; slot = RepositoryCatcher.Instance.slots[2]; repoItem = RepositoryCatcher.Instance.repoItems[2]; }
                 		else if (RepositoryCatcher.Instance.slots[3].GetComponent<PlaceKeysController>().keyAtThePlace == null) { useHints = true; slot = RepositoryCatcher.Instance.slots[3]; repoItem = RepositoryCatcher.Instance.repoItems[3]; }
					}else
					if (sceneName == "Lock" || sceneName == "Shlemofon"){
						// i is kept in step with the foreach, so repoItems[i] pairs with the slot
						// at the same position.
						int i = 0;
						foreach (GameObject item in RepositoryCatcher.Instance.slots) {
							if (item.GetComponent<PlaceKeysController>().keyAtThePlace == null) {
								 useHints = true; slot = item; repoItem = RepositoryCatcher.Instance.repoItems[i]; 
								 break;
							}
							i++;
						}			
					}else
					if (sceneName == "LockSafe"){      
						// LockSafe checks the first four slots. When all are filled, it circles
						// the arm object instead of a pair.
						for (int i = 0; i < 4; i++){
							if(RepositoryCatcher.Instance.slots[i].GetComponent<PlaceKeysController>().keyAtThePlace == null){ 
								useHints = true; slot = RepositoryCatcher.Instance.slots[i]; repoItem = RepositoryCatcher.Instance.repoItems[i];
								break;
							}
						}
						if(!useHints) {
							useHints = true;
							hintObj = GameObject.Find("arm"); // Крутит замок
						}
					}else
					if (sceneName == "Phone"){            
						// Phone checks slots in the order 2, 3, 4, 0, 1, 5, 6, 7.
						if (RepositoryCatcher.Instance.slots[2].GetComponent<PlaceKeysController>().keyAtThePlace == null) { useHints = true; slot = RepositoryCatcher.Instance.slots[2]; repoItem = RepositoryCatcher.Instance.repoItems[2]; }
						else if (RepositoryCatcher.Instance.slots[3].GetComponent<PlaceKeysController>().keyAtThePlace == null) { useHints = true; slot = RepositoryCatcher.Instance.slots[3]; repoItem = RepositoryCatcher.Instance.repoItems[3]; }
						else if (RepositoryCatcher.Instance.slots[4].GetComponent<PlaceKeysController>().keyAtThePlace == null) { useHints = true; slot = RepositoryCatcher.Instance.slots[4]; repoItem = RepositoryCatcher.Instance.repoItems[4]; }
						else if (RepositoryCatcher.Instance.slots[0].GetComponent<PlaceKeysController>().keyAtThePlace == null) { useHints = true; slot = RepositoryCatcher.Instance.slots[0]; repoItem = RepositoryCatcher.Instance.repoItems[0]; }
						else if (RepositoryCatcher.Instance.slots[1].GetComponent<PlaceKeysController>().keyAtThePlace == null) { useHints = true; slot = RepositoryCatcher.Instance.slots[1]; repoItem = RepositoryCatcher.Instance.repoItems[1]; }
						else if (RepositoryCatcher.Instance.slots[5].GetComponent<PlaceKeysController>().keyAtThePlace == null) { useHints = true; slot = RepositoryCatcher.Instance.slots[5]; repoItem = RepositoryCatcher.Instance.repoItems[5]; }
						else if (RepositoryCatcher.Instance.slots[6].GetComponent<PlaceKeysController>().keyAtThePlace == null) { useHints = true; slot = RepositoryCatcher.Instance.slots[6]; repoItem = RepositoryCatcher.Instance.repoItems[6]; }
						else if (RepositoryCatcher.Instance.slots[7].GetComponent<PlaceKeysController>().keyAtThePlace == null) { useHints = true; slot = RepositoryCatcher.Instance.slots[7]; repoItem = RepositoryCatcher.Instance.repoItems[7]; }
					}else
					if (sceneName == "Street"){            
						// Street circles door1 while its image alpha is nonzero, and the key once
						// the door is fully transparent.
						if(GameObject.Find("door1").GetComponent<Image>().color.a != 0) {
							useHints = true;
							hintObj = GameObject.Find("door1"); // Открыть нужный замок
						} else {
							useHints = true;
							hintObj = GameObject.Find("key"); // Вставить другой ключ в замок (проверить на GOOD).
						}
					}else
					if (sceneName == "Torch"){            
						// Torch checks slots in the order 0, 1, 3, 2.
						if (RepositoryCatcher.Instance.slots[0].GetComponent<PlaceKeysController>().keyAtThePlace == null) { useHints = true; slot = RepositoryCatcher.Instance.slots[0]; repoItem = RepositoryCatcher.Instance.repoItems[0]; }
						else if (RepositoryCatcher.Instance.slots[1].GetComponent<PlaceKeysController>().keyAtThePlace == null) { useHints = true; slot = RepositoryCatcher.Instance.slots[1]; repoItem = RepositoryCatcher.Instance.repoItems[1]; }
						else if (RepositoryCatcher.Instance.slots[3].GetComponent<PlaceKeysController>().keyAtThePlace == null) { useHints = true; slot = RepositoryCatcher.Instance.slots[3]; repoItem = RepositoryCatcher.Instance.repoItems[3]; }
               			else if (RepositoryCatcher.Instance.slots[2].GetComponent<PlaceKeysController>().keyAtThePlace == null) { useHints = true; slot = RepositoryCatcher.Instance.slots[2]; repoItem = RepositoryCatcher.Instance.repoItems[2]; }
					}else
					if (sceneName == "Trap"){         
						// Trap checks slots in the order 0, 2, 1, 3, 5, 4, 8, 6, 7, 10, 9.
						if (RepositoryCatcher.Instance.slots[0].GetComponent<PlaceKeysController>().keyAtThePlace == null) { useHints = true; slot = RepositoryCatcher.Instance.slots[0]; repoItem = RepositoryCatcher.Instance.repoItems[0]; }
						else if (RepositoryCatcher.Instance.slots[2].GetComponent<PlaceKeysController>().keyAtThePlace == null) { useHints = true; slot = RepositoryCatcher.Instance.slots[2]; repoItem = RepositoryCatcher.Instance.repoItems[2]; }
						else if (RepositoryCatcher.Instance.slots[1].GetComponent<PlaceKeysController>().keyAtThePlace == null) { useHints = true; slot = RepositoryCatcher.Instance.slots[1]; repoItem = RepositoryCatcher.Instance.repoItems[1]; }
               			else if (RepositoryCatcher.Instance.slots[3].GetComponent<PlaceKeysController>().keyAtThePlace == null) { useHints = true; slot = RepositoryCatcher.Instance.slots[3]; repoItem = RepositoryCatcher.Instance.repoItems[3]; }
						else if (RepositoryCatcher.Instance.slots[5].GetComponent<PlaceKeysController>().keyAtThePlace == null) { useHints = true; slot = RepositoryCatcher.Instance.slots[5]; repoItem = RepositoryCatcher.Instance.repoItems[5]; }
						else if (RepositoryCatcher.Instance.slots[4].GetComponent<PlaceKeysController>().keyAtThePlace == null) { useHints = true; slot = RepositoryCatcher.Instance.slots[4]; repoItem = RepositoryCatcher.Instance.repoItems[4]; }
						else if (RepositoryCatcher.Instance.slots[8].GetComponent<PlaceKeysController>().keyAtThePlace == null) { useHints = true; slot = RepositoryCatcher.Instance.slots[8]; repoItem = RepositoryCatcher.Instance.repoItems[6]; }
						else if (RepositoryCatcher.Instance.slots[6].GetComponent<PlaceKeysController>().keyAtThePlace == null) { useHints = true; slot = RepositoryCatcher.Instance.slots[6]; repoItem = RepositoryCatcher.Instance.repoItems[7]; }
						else if (RepositoryCatcher.Instance.slots[7].GetComponent<PlaceKeysController>().keyAtThePlace == null) { useHints = true; slot = RepositoryCatcher.Instance.slots[7]; repoItem = RepositoryCatcher.Instance.repoItems[8]; }
						else if (RepositoryCatcher.Instance.slots[10].GetComponent<PlaceKeysController>().keyAtThePlace == null) { useHints = true; slot = RepositoryCatcher.Instance.slots[10]; repoItem = RepositoryCatcher.Instance.repoItems[10]; }
						else if (RepositoryCatcher.Instance.slots[9].GetComponent<PlaceKeysController>().keyAtThePlace == null) { useHints = true; slot = RepositoryCatcher.Instance.slots[9]; repoItem = RepositoryCatcher.Instance.repoItems[9]; }
					}

					// A pair lasso is drawn only when both objects were found. The LockSafe and
					// Street fallbacks set hintObj instead and reach the single lasso below.
					if (useHints && null != slot && null != repoItem) {
							DoHintTwoObj (slot, repoItem);
					}
				}
		
				// The single lasso covers the random active item and the arm, door and key
				// fallbacks.
				if (useHints && null != hintObj) {
					DoHintObj (hintObj);
				}
                        
			}

			else if (hintsType == HintsType.puzzle) {
				// Новый алгоритм подсказки для Пазлов
				List<GameObject> itemForHints = new List<GameObject>();

				// A piece at exactly 0 degrees counts as solved. Any other angle, such as 90 or
				// 270, makes it a candidate.
				for (int i = 0; i < GameLogicPuzzle.Instance.allActiveItems.Count; i++) {
					GameObject item = GameLogicPuzzle.Instance.allActiveItems[i].gameObject;
					if (item != null) {
						if(GameLogicPuzzle.Instance.allActiveItems[i].gameObject.transform.eulerAngles.z != 0) {
							itemForHints.Add(item);
						}
					}
				}

				int hintNumber = 0;
				// Random.Range with integer bounds excludes the upper bound, so the index is valid
				// when at least one piece is rotated; with none, no hint is given and the button is
				// not blocked.
				if (itemForHints.Count > 0) {
					useHints = true;
					hintNumber = Random.Range(0, itemForHints.Count);
					hintObj = itemForHints[hintNumber].gameObject;
					// Rotates the chosen piece to 0 and records it as solved.
					StartCoroutine(PuzzleRotateHits());
				}
			}

			else if (hintsType == HintsType.difference) {
				// The difference logic draws its own hint. Nothing is given once countDiff is 0.
				if (GameLogicDifference.Instance.countDiff != 0) {
					useHints = true;
					GameLogicDifference.Instance.DifferenceHint();
				}
			}

			else if (hintsType == HintsType.findpair) {
				// With a picked item waiting (newItem), scans for another object with the same
				// sprite name. The loop does not stop at a match, so the last match wins.
				if (GameLogicFindPair.Instance.newItem != null) {
					for (int i = 0; i < GameLogicFindPair.Instance.activeItems.Count; i++) {
						GameObject similarShadow = GameLogicFindPair.Instance.activeItems [i].gameObject;
						if (GUIHelper.GetSpriteName(similarShadow) == GUIHelper.GetSpriteName(GameLogicFindPair.Instance.newItem)
						    && similarShadow != GameLogicFindPair.Instance.newItem) {
							useHints = true;
							hintObj = similarShadow;
						}
					}
				} else {
					// !useHints in the condition stops the loop at the first non-null active item.
					for (int i = 0; !useHints && i < GameLogicFindPair.Instance.activeItems.Count; i++) {
						GameObject hint = GameLogicFindPair.Instance.activeItems[i].gameObject;
						if(hint != null ) {
							useHints = true;
							hintObj = hint;
						}
					}
				}

				if (useHints && null != hintObj) {
					DoHintObj(hintObj);
				}
			}

			else {
				// No hint is given here; useHints stays false, so no block starts.
				HdoUtils.HdoDebugOut ("TIMETRAP GameButtonsPanel : Hint for Transiton scene");
			}

			// В сиквенции useHints присваевается, и здесь выполняется.

            if (useHints) {
                // Block length, in order of priority: FastHint feature 4, debug build 5, day not
                // ended for the hint bonus 15, otherwise the remote tag value. For example, a tag
                // of "20" gives 20 s, and "abc" gives 30.
                countHint++;
                timeout = 10;
                if (hdoplatform.domain.AppController.Instance.hdoPlayer.FeatureFastHint) {
                    timeout = 4; // Успели поискать
                } else if (hdoplatform.domain.AppController.isDebugBuild) {
					timeout = 5;
				} else if (!hdoplatform.domain.AppController.Instance.IsDayEndedForHintBonus) {
					timeout = 15;
				} else {
					// TryParse writes 0 to timeout on failure, and that value is then replaced by
					// 30.
					if (!int.TryParse (hdoplatform.domain.AppController.Instance.TAGsManager.getTAGsValue (TAGsManager.feature_HintTimeout), out timeout)) {
						timeout = 30;
					}
				}

				// Поисковое приложение: Если это первое исвользование Подсказки в этом уровне:
				// уменьшить время блокировки Подсказки до 3 сек и закрыть подсказку по этому поводу
				if (GameObject.Find ("HintInfoTab") != null) {
					timeout = 3; // Успели поискать заданное слово
					GameObject.Find ("HintInfoPanel").GetComponent<HintInfoManager> ().CloseTabHelper ("Hint", 0);
					Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventTutorialComplete);
				}

				// HintBlockTimer ends by clearing useHints, which frees the button.
				StartCoroutine(HintBlockTimer());
            }

        } else {

            // With FastHint on, this branch does nothing, so a press during the block is ignored.
            if (!hdoplatform.domain.AppController.Instance.hdoPlayer.FeatureFastHint) {
                if ((null != DialogGO) && hdoplatform.domain.AppController.Instance.IsDayEndedForHintBonus) {
                    closeMenuIfNeeded();
                    removeWordsHighlightingIfNeeded();
                    DialogGO.GetComponent<SuggestDialogManager>().OpenDialog(SuggestDialogManager.DialogType.FastHint);
                    DialogGO.GetComponent<PanelFadeAnimationScript>().resetPanel = true;
                    DialogGO.GetComponent<PanelFadeAnimationScript>().openPanel = true;
                } else {
                    // Deliver Instant hint bonus
                    if (PlayerPrefs.GetInt("isInstantHintBonusShown") != 1)
                    {
                        PlayerPrefs.SetInt ("isInstantHintBonusShown", 1);

                        // Show bonus dialog !
                        GameObject HPDialog = Instantiate (hdoplatform.domain.AppController.Instance.instantHintBonusPanelPrefab);
                        HPDialog.name = "InstantHintBonusDialog";
                        // After reparenting, zero offsets set the rect edges onto its anchors, and
                        // the scale is reset to one.
                        HPDialog.transform.SetParent (GameObject.Find ("DialogCanvas").transform);
                        HPDialog.GetComponent<RectTransform> ().offsetMin = Vector2.zero;
                        HPDialog.GetComponent<RectTransform> ().offsetMax = Vector2.zero;
                        HPDialog.GetComponent<RectTransform> ().localScale = Vector3.one;

                        // The analytics event carries the level name and its build index.
                        Firebase.Analytics.Parameter[] parameters = {
                            new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterLevelName, SceneManager.GetActiveScene ().name),
                            new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterLevel, SceneManager.GetActiveScene ().buildIndex)
                        };

                        Firebase.Analytics.FirebaseAnalytics.LogEvent("OpenInstantHintBonusDialog", parameters);
                    }
                }
            }
        }
    }
    //---------------------------------------
    public void ScrollMoveToObj(GameObject hitObj) { // Скролл к объекту hitObj
		GameObject scrollToObj = GameObject.Find ("LevelCanvas");

		if (hintsType == HintsType.difference) {
			scrollToObj = GameObject.Find ("LevelCanvasLeft");
			if (scrollToObj && GameLogicDifference.Instance) {
				GameLogicDifference.Instance.moving = true;
			}
		}

		if (scrollToObj != null) {
			if (scrollToObj.GetComponentInChildren<PanoramaScrollingManager> () != null) { // Новый вариант: 2019
                PanoramaScrollingManager psm = scrollToObj.GetComponentInChildren<PanoramaScrollingManager>();
                RectTransform scrollPanel = psm.scrollPanel;
                Vector2 hintObjPos = hitObj.GetComponent<RectTransform>().anchoredPosition;
                // Сместиться на высший или низший мах
                Vector2 hintObjToPos = new Vector2(-hintObjPos.x, (psm.offset > Mathf.Abs(hintObjPos.y)) ? -hintObjPos.y : -Mathf.Sign(hintObjPos.y) * psm.offset);
                StartCoroutine(movePanel(scrollPanel, scrollPanel.anchoredPosition, hintObjToPos, 0.5f));
            }
            else { // Старый вариант - до 2019
				HdoUtils.HdoDebugOut ("TIMETRAP GameButtonsPanel : ScrollMoveToObj - Pick " + hitObj.name + 
				                    "\nPosition: " + hitObj.transform.position + "\nlocalPosition: " + hitObj.transform.localPosition + "\n");

				ScrollRect scroll = scrollToObj.GetComponentInChildren<ScrollRect> ();
				RectTransform rectTransform = hitObj.GetComponent<RectTransform> ();
				// Treats the target's anchors as a 0..1 position in the content. For example,
				// anchors (0.2,0.4) to (0.4,0.6) give a normalized position of (0.3,0.5).
				Vector2 objToPos = (rectTransform.anchorMin + rectTransform.anchorMax) / 2.0f;

				StartCoroutine(moveScroll (scroll, scroll.normalizedPosition, objToPos, 1f));
			}
		} else {
			HdoUtils.HdoDebugError ("TIMETRAP GameButtonsPanel : ScrollMoveToObj - LevelCanvas == null");
		}
	}

    /// <summary>
    /// Interpolates linearly by elapsedTime / time, one step per frame; a 0.5 s move at 60 fps
    /// takes about 30 frames. At the end it clears moving on the difference logic, if that logic
    /// exists.
    /// </summary>
    IEnumerator movePanel(RectTransform scrollPanel, Vector2 startPosition, Vector2 endPosition, float time)
    {
        float elapsedTime = 0f;
        while (elapsedTime < time) {
            Vector2 position = Vector2.Lerp(startPosition, endPosition, (elapsedTime / time));
            scrollPanel.anchoredPosition = position;
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        if (GameLogicDifference.Instance) {
			GameLogicDifference.Instance.moving = false;
		}
	}

	/// <summary>
	/// Same timing as movePanel, but drives ScrollRect.normalizedPosition.
	/// </summary>
	IEnumerator moveScroll (ScrollRect scroll, Vector2 startPosition, Vector2 endPosition, float time)
	{
		float elapsedTime = 0f;
		while (elapsedTime < time) {
			Vector2 position = Vector2.Lerp (startPosition, endPosition, (elapsedTime / time));
			scroll.normalizedPosition = position;
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		if (GameLogicDifference.Instance) {
			GameLogicDifference.Instance.moving = false;
		}
	}

	/// <summary>
	/// Adds PuzzleRotationAngleSpeed each step until the angle is within one step of 0 or 360, then
	/// snaps to 0. With a step of 10 and a start of 90, it goes 100, 110 … 350, then stops and
	/// snaps.
	/// </summary>
	IEnumerator PuzzleRotateHits() { // Поворачиваем деталь пазла до правильного угла
		float angleStep = AppController.Instance.GUIParams.Timings.PuzzleRotationAngleSpeed;
		while (hintObj.transform.eulerAngles.z > angleStep && hintObj.transform.eulerAngles.z < (360 - angleStep)) {
			hintObj.transform.eulerAngles = new Vector3(0, 0, hintObj.transform.eulerAngles.z + AppController.Instance.GUIParams.Timings.PuzzleRotationAngleSpeed);
			yield return new WaitForSeconds(Time.deltaTime*0.3f);
		}

		hintObj.transform.rotation = Quaternion.Euler(0, 0, 0);
		// The piece name must parse as a 1-based integer: a piece named "3" sets puzzlesRot[2] to
		// 1. A non-numeric name makes int.Parse throw.
		GameLogicPuzzle.Instance.puzzlesRot[int.Parse(hintObj.name) - 1] = 1;
		GameLogicPuzzle.Instance.CheckPuzzleRotation();
    }

	/// <summary>
	/// Clears the PickItem back-reference before destroying the lasso. hintedObject is set only in
	/// the PickItem case of DoHintObj.
	/// </summary>
	void DeleteOval()
	{
		if(tmpOval)
		{
			if(hintedObject)
			{
				hintedObject.GetComponent<PickItem>().lassoGO = null;
				hintedObject = null;
			}
			Destroy(tmpOval);
			tmpOval = null;
		}
	}

    //---------------------------------------
    // КНОПКА ЛУПА (СМОТРЕТЬ ЭСКИЗ ПРЕДМЕТА)
    public void OnButtonClickScope()
    {
		closeMenuIfNeeded();
		AppController.Instance.AudioManager.PlayMenuButton();
		int count = AppController.Instance.hdoPlayer.FeaturePreviewHint;
		GameObject photoHintInfoTab = GameObject.Find("PhotoHintInfoTab"); // Это первый раз, использование кнопкт Лупа в этом уровне?
		if(count > 0 || null != photoHintInfoTab) {
			if (hintsType == HintsType.find) {
				if (lightItem == false) {
					LightItem ();
					lightText = transform.GetChild (0).GetComponent<Text> ();
					// First use in the level: hides the first tutorial tab, opens the second one
					// and swaps the tutorial blocks.
					if (photoHintInfoTab != null) {
						HintInfoManager hintInfoManager = GameObject.Find("HintInfoPanel").GetComponent<HintInfoManager>();
						photoHintInfoTab.SetActive(false);
						hintInfoManager.SecondPhotoHintInfo.SetActive(true);    // Это первый раз, использование кнопкт Лупа в этом уровне?
						hintInfoManager.SecondPhotoHintInfo.GetComponent<PanelFadeAnimationScript>().openPanel = true;
						hintInfoManager.BlockToRemove.SetActive(false);
						hintInfoManager.BlockToActivate.SetActive(true);
					}
				} else {
					DarkItem ();
				}
			}
        } else { // Излишек "Лупы"...
            HdoUtils.HdoDebugOut("TIMETRAP GameButtonsPanel : FeaturePreviewHint == 0");
            if (null != DialogGO) {
				closeMenuIfNeeded();
				removeWordsHighlightingIfNeeded();
				DialogGO.GetComponent<SuggestDialogManager>().OpenDialog(SuggestDialogManager.DialogType.PreviewHint);
                DialogGO.GetComponent<PanelFadeAnimationScript>().resetPanel = true;
                DialogGO.GetComponent<PanelFadeAnimationScript>().openPanel = true;
            } else {
                HdoUtils.HdoDebugOut("TIMETRAP GameButtonsPanel : ERROR - DialogGO == null");
            }
		}
    }

	/// <summary>
	/// A present findpair logic takes priority; otherwise the find logic's text panel is
	/// highlighted.
	/// </summary>
	void LightItem() { // Подсветка кл. Лупа - слов, не найденных игроком
		lightItem = true;
		if (GameLogicFindPair.Instance == null) {
			GameLogicFind.Instance.TextPanel.GetComponent<TextPanelWorker> ().HighlighteWords (lightItem);
		} else {
			GameLogicFindPair.Instance.TextPanel.GetComponent<TextPanelWorker> ().HighlighteWords (lightItem);
		}
	}

	public void DarkItem() { // Снять подсветку слов, не найденных игроком
		lightItem = false;
		if (GameLogicFindPair.Instance == null) {
			GameLogicFind.Instance.TextPanel.GetComponent<TextPanelWorker> ().HighlighteWords (lightItem);
		} else {
			GameLogicFindPair.Instance.TextPanel.GetComponent<TextPanelWorker> ().HighlighteWords (lightItem);
		}

	}

	/// <summary>
	/// Called with a word's name: counts the use, removes the highlighting and shows the word's
	/// picture. During the tutorial (SecondPhotoHintInfoTab present) it closes that helper and
	/// spends nothing. Otherwise the label shows count-1 and one preview hint is taken.
	/// </summary>
	public void textItemClick(string itemName) { // Клик по слову (на фоне "Лупы")
		countScope++;
		DarkItem();

		photoHintBG.SetActive(true);
		if (GameObject.Find("SecondPhotoHintInfoTab") != null) {
			GameObject.Find("HintInfoPanel").GetComponent<HintInfoManager>().CloseTabHelper("PhotoHint", 0);
		} else {
			int count = AppController.Instance.hdoPlayer.FeaturePreviewHint;
			GameLogicFind.Instance.scope.text = GUIHelper.GetScopeString (count - 1);
			AppController.Instance.hdoPlayer.TakePreviewHint(1);
		}
		// The second child of photoHintBG holds the picture.
		Image itemImage = photoHintBG.transform.GetChild(1).gameObject.GetComponent<Image>();
		itemImage.sprite = GameLogicFind.Instance.GetSpriteFromSelectedItemsByItemName(itemName);
		itemImage.SetNativeSize();
		RectTransform itemImageRect = photoHintBG.transform.GetChild(1).gameObject.GetComponent<RectTransform>();
		// After native sizing, small pictures are enlarged: ×2 if either side is under 60, else
		// ×1.5 if either side is under 100. For example, 50x120 becomes 100x240, 80x200 becomes
		// 120x300, and 100x100 stays as it is.
		if (itemImageRect.sizeDelta.x < 60 || itemImageRect.sizeDelta.y < 60) {
			itemImageRect.sizeDelta *= 2;
		} else if (itemImageRect.sizeDelta.x < 100 || itemImageRect.sizeDelta.y < 100) {
			itemImageRect.sizeDelta *= 1.5f;
		}

	}
	//---------------------------------------
	// кл. Меню (боковая панель)
	IEnumerator MoveScrollBar (Vector3 toPosition)
	{
		// Clears moveScrollBar after 0.5 s, so the next menu press is accepted. The menu motion
		// itself comes from the Animator triggers.
		yield return new WaitForSeconds (.5f);

		moveScrollBar = false;
		yield return new WaitForSeconds (Time.deltaTime);
	}

	//---------------------------------------
	// Для лупы
	public void CloseLight() // Закрытие поля с фотоподсветкой слов, не найденных игроком
    {
		// Find mode only hides the photo; puzzle mode also clears lightItem. Other types do
		// nothing.
		if(hintsType == HintsType.find)
		{
			// Закрываем
			photoHintBG.SetActive(false);
		} else
		if (hintsType == HintsType.puzzle)
		{
			// Закрываем
			photoHintBG.SetActive(false);
			lightItem = false;
		}
    }

	//---------------------------------------
	// Использование кнопки Подсказка
	IEnumerator HintBlockTimer() {
		// All images are shown, then hidden in list order at equal steps of timeout / count. For
		// example, timeout 10 with 4 images hides one every 2.5 s; the float cast keeps the
		// fraction.
		foreach(GameObject hintItem in hintImages)
		{
			hintItem.SetActive(true);
		}

		float timeStep = (float)timeout / hintImages.Count;

		for(int i = 0; i < hintImages.Count; i++)
		{
			yield return new WaitForSeconds(timeStep);
			hintImages[i].SetActive(false);
		}
		
		// Releasing the block here is what lets the next press give a hint again.
		StopsHintBlockTimer();
	}

	/// <summary>
	/// Steps alpha by 0.1 per frame. value 1 fades the timer in and the reward image out; value -1
	/// does the opposite. For example, with value -1 the timer alpha is 1 - alpha and the image
	/// alpha is alpha.
	/// </summary>
	IEnumerator SwitchBetweenTimerAndImage (float value) {
		float alpha = 0;
		while (alpha <= 1) {
			alpha += 0.1f;
			timer.color = new Color(timer.color.r, timer.color.g, timer.color.b, (alpha * value) - (value - 1) / 2);
			rewardImage.GetComponent<Image>().color = new Color(1, 1, 1, -alpha * value + (value + 1) / 2);
			yield return null;
		}
	}

	// Выключает при работающем таймере блокировку Подсказки
	// Работает в паре с HintBlockTimer.
	public void StopsHintBlockTimer() {
		// This does not stop a running HintBlockTimer coroutine; that coroutine still calls this
		// method once its steps finish.
		foreach(GameObject hintItem in hintImages)
		{
			hintItem.SetActive(false);
		}
		
		useHints = false;
	}
	//---------------------------------------
}
