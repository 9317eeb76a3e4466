/*
 * Runs the pop-up layer around a puzzle board. On start it records analytics, finds the UI
 * manager, loads the current level and lets the puzzle prepare. It then starts any pending
 * tutorial, or offers a single-item sale, or opens the level start panel. Each panel is
 * instantiated from its prefab under this object's parent and kept in a field, so later calls can
 * show, hide or destroy it. The puzzle is paused with onBeforeLevelPaused while a panel covers it,
 * and resumed with onAfterLevelPaused or onLevelStart. isLevelStartPanelRunning and levelPassed
 * decide which panel a help page returns to. Completed quests and a shape-unlock flag are shown
 * one at a time before the completed-level panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity; 
public class BoardController : MonoBehaviour
{
	//UI management
	private UIManager uiMan;

	//Tutorial
	public BoardControllerPuzzle boardControllerPuzzle;
	public TutorialController tutorial;
	/// <summary>
	/// True from the moment tutorialController starts any tutorial until onLevelStartFromTutorial
	/// runs. While it is true, Start skips both the start panel and the sale offer.
	/// </summary>
	private bool isTutorialRunning;

	//Level
	private Level level;

	//Level start pop up
	public GameObject startLevelPanelPrefab;
	/// <summary>
	/// Created in Start, onOpenStartPopUp or onSingleItemSaleClose. Help pages hide it, and reopen
	/// it while isLevelStartPanelRunning is true.
	/// </summary>
	private GameObject startLevelPanel;
	/// <summary>
	/// True while the start panel is the page that help closes return to. It is set whenever that
	/// panel is shown, and cleared only by onLevelStartFromPopUp and onLevelContinueFromStartPopUp.
	/// </summary>
	private bool isLevelStartPanelRunning;

	//Completed level pop up
	public GameObject completedLevelPanelPrefab;
	/// <summary>
	/// Built once in levelCompletedPopUp. It stays hidden until processQueueOfPopUps finds no quest
	/// or shape pop-up waiting.
	/// </summary>
	private GameObject completedLevelPanel;
	/// <summary>
	/// Set by levelCompletedPopUp and not cleared anywhere in this class. Help and back closes read
	/// it to return to the completed panel instead of resuming play.
	/// </summary>
	private bool levelPassed;

	//Pause menu
	public GameObject pauseMenuPanelPrefab;
	/// <summary>
	/// Created on the first launchPauseMenu and reused afterwards; later opens only reactivate and
	/// show it.
	/// </summary>
	private GameObject pauseMenuPanel;

	//Shop menu
	public GameObject shopMenuPanelPrefab;
	/// <summary>
	/// Created on the first launchShopMenu and kept after continueShopMenu hides it.
	/// </summary>
	private GameObject shopMenuPanel;

	//Hidden Object
	public GameObject hiddenObjectPanelPrefab;
	/// <summary>
	/// Built on first use; closeHiddenObject hides it but keeps the object.
	/// </summary>
	private GameObject hiddenObjectPanel;

	//Quest Completed
	public GameObject questCompletedPanelPrefab;
	private GameObject questCompletedPanel;
	/// <summary>
	/// Quests finished during the level, in arrival order. processQueueOfPopUps removes from index
	/// 0, so they show in the order addQuestCompleted received them.
	/// </summary>
	private List<Quest> questCompletedList;
	/// <summary>
	/// The quest on the current quest pop-up, returned by getQuestShared. It keeps its value after
	/// destroyQuestPopUp removes the panel.
	/// </summary>
	private Quest questToShare;

	//shape pop up
	public GameObject shapeUnlockedPanelPrefab;
	private GameObject shapeUnlockedPanel;
	/// <summary>
	/// Raised from outside through setShapeUnlockedPopUp. processQueueOfPopUps clears it when it
	/// first builds the shape panel.
	/// </summary>
	private bool shapeUnlockedPopUp;

	//Rate us
	public GameObject rateUsPanelPrefab;
	private GameObject rateUsPanel;

	//Help Panel
	public GameObject helpPanelPrefab;
	/// <summary>
	/// Every help open destroys the previous help panel before building a new one, so at most one
	/// exists at a time.
	/// </summary>
	private GameObject helpPanel;

	//Daily Reward
	public GameObject dailyRewardPanelPrefab;
	/// <summary>
	/// A new panel is built on each onDailyRewardOpen and destroyed on close.
	/// </summary>
	private GameObject dailyRewardPanel;

	//Single Sale
	public GameObject singleItemSalePrefab;
	private GameObject singleItemSalePanel;
	
	/// <summary>
	/// The event is reached through the TutorialController type. The handler therefore has to be
	/// removed when this component is disabled, or the event keeps calling it.
	/// </summary>
	private void OnEnable()
	{
		TutorialController.OnTutorialCompleted += onLevelStartFromTutorial;
	}

	private void OnDisable()
	{
		TutorialController.OnTutorialCompleted -= onLevelStartFromTutorial;
	}

	/// <summary>
	/// Removing the handler a second time has no effect in C#, so running this after OnDisable is
	/// harmless.
	/// </summary>
	private void OnDestroy()
	{
		TutorialController.OnTutorialCompleted -= onLevelStartFromTutorial;
	}

	/// <summary>
	/// The order of steps matters here. The level must be loaded before analytics and
	/// tutorialController read its ID and configuration. onBeforeLevelStart also runs before any
	/// tutorial or pop-up pauses the puzzle.
	/// </summary>
	private void Start ()
	{
		GameManager.instance.submitGoogleAnalyticsScreen ("Board");
		GameManager.instance.levelSetPlayedBoard (true);
		GameManager.instance.playerIncreaseNumberOfBoardsPlayed ();

		//Reset panels
		startLevelPanel = null;
		completedLevelPanel = null;
		helpPanel = null;
		pauseMenuPanel = null;
		hiddenObjectPanel = null;
		shopMenuPanel = null;
		questCompletedPanel = null;
		rateUsPanel = null;
		shapeUnlockedPanel = null;
		questCompletedList = new List<Quest>();

		//UI management init
		if (uiMan == null)
		{
			GameObject uiManGO = GameObject.FindGameObjectWithTag ("UIManager");
			uiMan = (UIManager)uiManGO.GetComponent (typeof(UIManager));
		}
		uiMan.setScreen ("board");

		//Set Level
		level = GameManager.instance.levelGetCurrentLevelInformation ();

		// The level ID is zero-padded to five digits. For example, level 42 is sent as "00042".
		GameManager.instance.submitGoogleAnalytics (true, "Level", "Start", level.getLevelID ().ToString ("00000"), 1);


		boardControllerPuzzle.onBeforeLevelStart ();
		tutorialController ();

		//Starting pop up
		if (!isTutorialRunning) {
			if (GameManager.instance.storeIsSingleItemOfferRunning () && !GameManager.instance.playerGetSingleItemShown () && GameManager.instance.storeIsStoreReady ()) {
				onSingleItemSaleLaunch ();
			}else{
				startLevelPanel = (GameObject)Instantiate (startLevelPanelPrefab);
				startLevelPanel.transform.SetParent (transform.parent.transform, false);
				startLevelPanel.GetComponent<BoardLevelStartPopUp> ().setUp ();
				startLevelPanel.GetComponent<DoozyUI.UIElement> ().Hide (true);
				isLevelStartPanelRunning = true;
				// The start panel covers the board, so the puzzle stays paused until the player
				// leaves through onLevelStartFromPopUp.
				boardControllerPuzzle.onBeforeLevelPaused ();

				if (!startLevelPanel.activeSelf) {
					startLevelPanel.SetActive (true);
				}
				startLevelPanel.GetComponent<DoozyUI.UIElement> ().Show(false);


			}



		}

		// An interstitial is requested on every board start, whichever branch above ran;
		// showInterstitial presents it later.
		GameManager.instance.adsRequestInterstitial ();
	}

	//Check which tutorial should be launched
	private void tutorialController(){
		// init runs before any play call. isTutorialRunning is reset here so a level with no
		// pending tutorial ends with it false.
		tutorial.init ();
		isTutorialRunning = false;

		if (!GameManager.instance.playerIsTutorialMainMenuCompleted ()) {
			this.boardControllerPuzzle.onBeforeLevelPaused ();
			tutorial.transform.gameObject.SetActive(true);
			tutorial.playMainMenuWelcomeTutorial ();
			isTutorialRunning = true;
		}

		// The normal-board tutorial plays only on the one level ID that the player data names for
		// it. It is also the only check that tells the puzzle it is a tutorial board.
		if (!GameManager.instance.playerIsTutorialBoardNormalCompleted () && level.getLevelID () == GameManager.instance.playerGetLevelIdForTutorial ()) {
			this.boardControllerPuzzle.onBeforeLevelPaused ();
			boardControllerPuzzle.onTutorialBoardStart ();
			tutorial.transform.gameObject.SetActive(true);
			tutorial.playBoardNormal1Tutorial ();
			isTutorialRunning = true;
		}

		// Holes count as present when the level's shape ratio is above zero.
		if (!GameManager.instance.playerIsTutorialBoardHolesCompleted () && level.getRatioOfShapes() > 0) {
			this.boardControllerPuzzle.onBeforeLevelPaused ();
			tutorial.transform.gameObject.SetActive(true);
			tutorial.playBoardHolesTutorial ();
			isTutorialRunning = true;
		}

		// This check and the two after it treat a configuration string of exactly "0" as the
		// feature being off; any other string triggers the tutorial.
		if (!GameManager.instance.playerIsTutorialBoardDoubleLettersCompleted () && level.getConfigOfDoubleLetters () != "0") {
			this.boardControllerPuzzle.onBeforeLevelPaused ();
			tutorial.transform.gameObject.SetActive(true);
			tutorial.playBoardDoubleLettersTutorial ();
			isTutorialRunning = true;
		}

		if (!GameManager.instance.playerIsTutorialBoardMovingShapesCompleted () && level.getConfigOfMovingShapes () != "0") {
			this.boardControllerPuzzle.onBeforeLevelPaused ();
			tutorial.transform.gameObject.SetActive(true);
			tutorial.playBoardMovingShapesTutorial ();
			isTutorialRunning = true;
		}

		if (!GameManager.instance.playerIsTutorialBoardStaplersCompleted () && level.getConfigOfErasers () != "0") {
			this.boardControllerPuzzle.onBeforeLevelPaused ();
			tutorial.transform.gameObject.SetActive(true);
			tutorial.playBoardStaplersTutorial ();
			isTutorialRunning = true;
		}

		// Only these four board types have a tutorial; any other type leaves the switch without
		// starting one.
		switch (level.getTypeBoard ()) {
		case Level.LevelType.arcade:
			if(!GameManager.instance.playerIsTutorialBoardArcadeCompleted ())
			{
				this.boardControllerPuzzle.onBeforeLevelPaused ();
				tutorial.transform.gameObject.SetActive(true);
				tutorial.playBoardArcadeTutorial ();
				isTutorialRunning = true;
			}
			break;
		case Level.LevelType.shuffle:
			if(!GameManager.instance.playerIsTutorialBoardShuffleCompleted ())
			{
				this.boardControllerPuzzle.onBeforeLevelPaused ();
				tutorial.transform.gameObject.SetActive(true);
				tutorial.playBoardShuffleTutorial ();
				isTutorialRunning = true;
			}
			break;
		case Level.LevelType.rush:
			if(!GameManager.instance.playerIsTutorialBoardRushCompleted ())
			{
				this.boardControllerPuzzle.onBeforeLevelPaused ();
				tutorial.transform.gameObject.SetActive(true);
				tutorial.playBoardRushTutorial ();
				isTutorialRunning = true;
			}
			break;
		case Level.LevelType.manyBoards:
			if(!GameManager.instance.playerIsTutorialBoardManyBoardsCompleted ())
			{
				this.boardControllerPuzzle.onBeforeLevelPaused ();
				tutorial.transform.gameObject.SetActive(true);
				tutorial.playBoardManyBoardsTutorial ();
				isTutorialRunning = true;
			}
			break;
		}

		// This check comes last so it can see whether anything earlier started. It needs more than
		// one pack unlocked in the current language and more than 10 boards played. Start
		// increases the board count before this runs, so the count includes the current board and
		// the earliest qualifying board is the 11th.
		if (!this.isTutorialRunning && !GameManager.instance.playerIsTutorialBoardPowerUpsCompleted() && GameManager.instance.progressionGetNumberOfPacksUnlockedCurrentLanguage () > 1 && GameManager.instance.playerGetNumberOfBoardsPlayed() > 10) {
			this.boardControllerPuzzle.onBeforeLevelPaused ();
			tutorial.transform.gameObject.SetActive(true);
			tutorial.playBoardPowerUpsTutorial ();
			isTutorialRunning = true;
		}
	}

	//Returns if there is tutorial running
	public bool isTutorialActive(){
		return isTutorialRunning;
	}

	//Callback called in event OnTutorialCompleted in TutorialController when the tutorial is completed
	public void onLevelStartFromTutorial(){
		GameManager.instance.submitGoogleAnalytics (false, "Level", "StartFromTutorial", level.getLevelID().ToString("00000"), 1);


		this.boardControllerPuzzle.onLevelStart ();
		isTutorialRunning = false;
	}

	//Callback called when player tap on user on starting pop up panel
	public void onLevelStartFromPopUp(){
		GameManager.instance.submitGoogleAnalytics (false, "Level", "StartFromPopUp", level.getLevelID().ToString("00000"), 1);


		startLevelPanel.GetComponent<DoozyUI.UIElement> ().Hide (false);
		this.boardControllerPuzzle.onLevelStart ();
		isLevelStartPanelRunning = false;
	}

	//Open level start pop up from pause menu
	public void onOpenStartPopUp(){
		GameManager.instance.submitGoogleAnalytics (false, "Level", "OpenStartPopUp", level.getLevelID().ToString("00000"), 1);


		if (startLevelPanel == null) {
			startLevelPanel = (GameObject)Instantiate (startLevelPanelPrefab);
			startLevelPanel.transform.SetParent (transform.parent.transform, false);
			startLevelPanel.GetComponent<BoardLevelStartPopUp> ().setUp ();
			startLevelPanel.GetComponent<DoozyUI.UIElement> ().Hide (true);
		}

		if (!startLevelPanel.activeSelf) {
			startLevelPanel.SetActive (true);
		}
		startLevelPanel.GetComponent<DoozyUI.UIElement> ().Show (false);

		this.boardControllerPuzzle.onBeforeLevelPaused ();

		isLevelStartPanelRunning = true;
	}

	//Continue game after open level start pup from pause menu
	public void onLevelContinueFromStartPopUp(){
		GameManager.instance.submitGoogleAnalytics (false, "Level", "ContinueFromStartPopUp", level.getLevelID().ToString("00000"), 1);


		startLevelPanel.GetComponent<DoozyUI.UIElement> ().Hide (false);
		this.boardControllerPuzzle.onAfterLevelPaused ();
		isLevelStartPanelRunning = false;
	}

	//Callback from pause menu: Replay level
	public void onLevelReplay(){
		GameManager.instance.submitGoogleAnalytics (false, "Level", "Replay", level.getLevelID().ToString("00000"), 1);


		this.boardControllerPuzzle.onLevelReplay ();
	}

	//Callback from pause menu: Exit level
	public void onLevelExit(){
		GameManager.instance.submitGoogleAnalytics (false, "Level", "Exit", level.getLevelID().ToString("00000"), 1);


		this.boardControllerPuzzle.onLevelExit ();
	}

	public bool isLevelStartPanelActive(){
		return isLevelStartPanelRunning;
	}

	//Completed Pop Up
	public void levelCompletedPopUp(int time, bool hiddenObjectFound){
		
		//Levels passed in current language
		levelPassed = true;

		GameManager.instance.submitGoogleAnalytics (true, "Level", "Completed", level.getLevelID().ToString("00000"), 1);

		//facebook event: achieved-level
		var fbEvent = new Dictionary<string, object>();
		// Facebook's standard level-achieved event, sent with the current level ID and a success
		// value of "1".
		fbEvent["fb_level"] = GameManager.instance.levelGetCurrentLevelID();
		fbEvent["fb_success"] = "1";
		FB.LogAppEvent(
			"fb_mobile_level_achieved",
			parameters: fbEvent
		);
		
		if (GameManager.instance.settingGetSound ()) {
			SoundManager.SM.playLevelCompletedSound ();
		}

		completedLevelPanel = (GameObject)Instantiate (completedLevelPanelPrefab);
		completedLevelPanel.transform.SetParent (transform.parent.transform, false);
		completedLevelPanel.GetComponent<BoardLevelCompletePopUp>().setUp();
		completedLevelPanel.GetComponent<DoozyUI.UIElement> ().Hide (true);
		processQueueOfPopUps();
	}

	//Open pause menu
	public void launchPauseMenu(){

		this.boardControllerPuzzle.onBeforeLevelPaused ();

		if (pauseMenuPanel != null) {
			if (!pauseMenuPanel.activeSelf) {
				pauseMenuPanel.SetActive (true);
			}
			if (!pauseMenuPanel.GetComponent<DoozyUI.UIElement> ().isVisible) {
				pauseMenuPanel.GetComponent<DoozyUI.UIElement> ().Show (false);
			}
		} else {
			// An open shop is closed before the pause menu is first created, so the two panels
			// never stack; its close resumes the puzzle, which is paused again.
			if (shopMenuPanel != null) {
				continueShopMenu ();
				this.boardControllerPuzzle.onBeforeLevelPaused ();
			}
			pauseMenuPanel = (GameObject)Instantiate (pauseMenuPanelPrefab);
			pauseMenuPanel.transform.SetParent (transform.parent.transform, false);
			pauseMenuPanel.GetComponent<DoozyUI.UIElement> ().Hide (true);
			pauseMenuPanel.GetComponent<BoardPausePopUp> ().setUp ();
			if (!pauseMenuPanel.activeSelf) {
				pauseMenuPanel.SetActive (true);
			}
			pauseMenuPanel.GetComponent<DoozyUI.UIElement> ().Show (false);
		}

	}

	//Close pause menu
	public void continuePauseMenu(){
		this.boardControllerPuzzle.onAfterLevelPaused ();
		pauseMenuPanel.GetComponent<DoozyUI.UIElement> ().Hide (false);
	}

	/// <summary>
	/// Asks the pause panel to refresh its sound state; the pause menu must have been launched at
	/// least once.
	/// </summary>
	public void soundCheckPauseMenu(){
		BoardPausePopUp pauseMenu = this.pauseMenuPanel.GetComponent<BoardPausePopUp> ();

		pauseMenu.checkStatusSound ();
	}

	//Launch shop menu
	public void launchShopMenu(){

		boardControllerPuzzle.onBeforeLevelPaused ();

		if (shopMenuPanel != null) {
			if (!shopMenuPanel.activeSelf) {
				shopMenuPanel.SetActive (true);
			}
			if (!shopMenuPanel.GetComponent<DoozyUI.UIElement> ().isVisible) {
				shopMenuPanel.GetComponent<DoozyUI.UIElement> ().Show (false);
			}
			shopMenuPanel.GetComponent<BoardShopPopUp>().updateShopList();
		} else {
			GameObject topBarGO = GameObject.FindGameObjectWithTag ("BoardTopBar");
			BoardTopInfoBar topInfoBar = (BoardTopInfoBar)topBarGO.GetComponent (typeof(BoardTopInfoBar));
			topInfoBar.hardCurrencyBalanceOverrideSorting (true);
			
			shopMenuPanel = (GameObject)Instantiate (shopMenuPanelPrefab);
			shopMenuPanel.transform.SetParent (transform.parent.transform, false);
			shopMenuPanel.GetComponent<DoozyUI.UIElement> ().Hide (true);

			if (!shopMenuPanel.activeSelf) {
				shopMenuPanel.SetActive (true);
			}
			shopMenuPanel.GetComponent<BoardShopPopUp>().setUp();
			shopMenuPanel.GetComponent<DoozyUI.UIElement> ().Show (false);
			uiMan.setScreen ("board-shop");
		}

	}

	//Close shop menu
	public void continueShopMenu(){
		boardControllerPuzzle.onAfterLevelPaused ();
		GameObject topBarGO = GameObject.FindGameObjectWithTag ("BoardTopBar");
		BoardTopInfoBar topInfoBar = (BoardTopInfoBar)topBarGO.GetComponent (typeof(BoardTopInfoBar));
		topInfoBar.hardCurrencyBalanceOverrideSorting (false); 
		shopMenuPanel.GetComponent<DoozyUI.UIElement> ().Hide (false);
	}

	//Update Shop Board when buying
	public void updateShopBoard(){
		if (shopMenuPanel.activeSelf) {
			BoardShopPopUp shopPanel = this.shopMenuPanel.GetComponent<BoardShopPopUp> ();
			shopPanel.updateShopList ();
		}
	}
	//Launch hidden object panel
	public void launchHiddenObjectPanel(){
		boardControllerPuzzle.onBeforeLevelPaused ();

		if (hiddenObjectPanel != null) {
			if (!hiddenObjectPanel.GetComponent<DoozyUI.UIElement> ().isVisible) {
				hiddenObjectPanel.GetComponent<DoozyUI.UIElement> ().Show (false);
			}
		} else {
			hiddenObjectPanel = (GameObject)Instantiate (hiddenObjectPanelPrefab);
			hiddenObjectPanel.transform.SetParent (transform.parent.transform, false);
			hiddenObjectPanel.GetComponent<DoozyUI.UIElement> ().Hide (true);

			hiddenObjectPanel.GetComponent<BoardHiddenObjectPanel>().setUp();
			hiddenObjectPanel.GetComponent<DoozyUI.UIElement> ().Show (false);
			uiMan.setScreen ("board-hiddenObject");
		}
	}

	//Close hidden object panel
	public void closeHiddenObject(){
		boardControllerPuzzle.onAfterLevelPaused ();
		hiddenObjectPanel.GetComponent<DoozyUI.UIElement> ().Hide (false);
	}

	//Help page
	public void onHelpOpenSoftCurrency(){
		if (helpPanel != null) {
			Destroy (helpPanel);
			helpPanel = null;
		}

		if (isLevelStartPanelRunning) {
			startLevelPanel.GetComponent<DoozyUI.UIElement> ().Hide (false);
		} else {
			completedLevelPanel.GetComponent<DoozyUI.UIElement> ().Hide (false);
		}
		uiMan.setScreen ("board-help");

		helpPanel = (GameObject)Instantiate (helpPanelPrefab);
		helpPanel.transform.SetParent (transform.parent.transform, false);

		helpPanel.GetComponent<HelpViewPopUp> ().setUp ("softCurrency", this);

		helpPanel.GetComponent<DoozyUI.UIElement> ().Show (false);

	}

	/// <summary>
	/// Only a running start panel is hidden here. When none is running, nothing is hidden and the
	/// puzzle is not paused.
	/// </summary>
	public void onHelpOpenLevelTypeAndShape(){

		if (helpPanel != null) {
			Destroy (helpPanel);
			helpPanel = null;
		}

		if (isLevelStartPanelRunning) {
			startLevelPanel.GetComponent<DoozyUI.UIElement> ().Hide (false);
		}
		
		uiMan.setScreen ("board-help");

		helpPanel = (GameObject)Instantiate (helpPanelPrefab);
		helpPanel.transform.SetParent (transform.parent.transform, false);

		helpPanel.GetComponent<HelpViewPopUp> ().setUp ("levelType", this);

		helpPanel.GetComponent<DoozyUI.UIElement> ().Show (false);

	}

	/// <summary>
	/// Follows the same flow as onHelpOpenLevelTypeAndShape, but with the variants page.
	/// </summary>
	public void onHelpOpenVariants(){

		if (helpPanel != null) {
			Destroy (helpPanel);
			helpPanel = null;
		}
		
		if (isLevelStartPanelRunning) {
			startLevelPanel.GetComponent<DoozyUI.UIElement> ().Hide (false);
		}
		
		uiMan.setScreen ("board-help");

		helpPanel = (GameObject)Instantiate (helpPanelPrefab);
		helpPanel.transform.SetParent (transform.parent.transform, false);

		helpPanel.GetComponent<HelpViewPopUp> ().setUp ("variants", this);

		helpPanel.GetComponent<DoozyUI.UIElement> ().Show (false);

	}

	/// <summary>
	/// Uses the same source-panel rule as onHelpOpenSoftCurrency: the start panel if it is running,
	/// otherwise the completed panel.
	/// </summary>
	public void onHelpOpenLetter(){
		if (helpPanel != null) {
			Destroy (helpPanel);
			helpPanel = null;
		}

		if (isLevelStartPanelRunning) {
			startLevelPanel.GetComponent<DoozyUI.UIElement> ().Hide (false);
		} else {
			completedLevelPanel.GetComponent<DoozyUI.UIElement> ().Hide (false);
		}
		
		uiMan.setScreen ("board-help");

		helpPanel = (GameObject)Instantiate (helpPanelPrefab);
		helpPanel.transform.SetParent (transform.parent.transform, false);

		helpPanel.GetComponent<HelpViewPopUp> ().setUp ("shape", this);

		helpPanel.GetComponent<DoozyUI.UIElement> ().Show (false);

	}

	/// <summary>
	/// Opened during play, so it pauses the puzzle instead of hiding a panel. onHelpClosedPowerUps
	/// resumes play and returns to the board screen.
	/// </summary>
	public void onHelpOpenPowerUps(){

		boardControllerPuzzle.onBeforeLevelPaused ();

		if (helpPanel != null) {
			Destroy (helpPanel);
			helpPanel = null;
		}
		
		uiMan.setScreen ("board-help");

		helpPanel = (GameObject)Instantiate (helpPanelPrefab);
		helpPanel.transform.SetParent (transform.parent.transform, false);

		helpPanel.GetComponent<HelpViewPopUp> ().setUp ("powerUps", this);

		boardControllerPuzzle.onBeforeLevelPaused ();

		helpPanel.GetComponent<DoozyUI.UIElement> ().Show (false);

	}

	/// <summary>
	/// Covers three cases: a running start panel, a passed level whose completed panel is hidden,
	/// or mid-play, where the puzzle is paused. The matching close undoes whichever case applied.
	/// </summary>
	public void onHelpOpenHiddenObject(){
		if (isLevelStartPanelRunning) {
			startLevelPanel.GetComponent<DoozyUI.UIElement> ().Hide (false);
		} else {
			if (levelPassed) {
				completedLevelPanel.GetComponent<DoozyUI.UIElement> ().Hide (false);
			} else {
				boardControllerPuzzle.onBeforeLevelPaused ();
			}
		}

		if (helpPanel != null) {
			Destroy (helpPanel);
			helpPanel = null;
		}
		
		uiMan.setScreen ("board-help");

		helpPanel = (GameObject)Instantiate (helpPanelPrefab);
		helpPanel.transform.SetParent (transform.parent.transform, false);

		helpPanel.GetComponent<HelpViewPopUp> ().setUp ("hiddenObject", this);

		helpPanel.GetComponent<DoozyUI.UIElement> ().Show (false);
	}

	/// <summary>
	/// The help panel is hidden, not destroyed; the next help open destroys it.
	/// </summary>
	public void onHelpClosedSoftCurrency(){
		helpPanel.GetComponent<DoozyUI.UIElement> ().Hide (false);

		if (isLevelStartPanelRunning) {
			if (!startLevelPanel.activeSelf) {
				startLevelPanel.SetActive (true);
			}
			startLevelPanel.GetComponent<DoozyUI.UIElement> ().Show (false);
			uiMan.setScreen ("board");
		} else {
			completedLevelPanel.GetComponent<DoozyUI.UIElement> ().Show (false);
			uiMan.setScreen ("board-complete");
		}
	}

	/// <summary>
	/// With no running start panel, nothing is reshown and the screen name stays board-help.
	/// </summary>
	public void onHelpClosedLevelTypeAndShape(){
		helpPanel.GetComponent<DoozyUI.UIElement> ().Hide (false);

		if (isLevelStartPanelRunning) {
			if (!startLevelPanel.activeSelf) {
				startLevelPanel.SetActive (true);
			}
			startLevelPanel.GetComponent<DoozyUI.UIElement> ().Show (false);
			uiMan.setScreen ("board");
		}
	}

	public void onHelpClosedVariants(){
		helpPanel.GetComponent<DoozyUI.UIElement> ().Hide (false);

		if (isLevelStartPanelRunning) {
			if (!startLevelPanel.activeSelf) {
				startLevelPanel.SetActive (true);
			}
			startLevelPanel.GetComponent<DoozyUI.UIElement> ().Show (false);
			uiMan.setScreen ("board");
		}
	}

	public void onHelpClosedLetter(){
		helpPanel.GetComponent<DoozyUI.UIElement> ().Hide (false);

		if (isLevelStartPanelRunning) {
			if (!startLevelPanel.activeSelf) {
				startLevelPanel.SetActive (true);
			}
			startLevelPanel.GetComponent<DoozyUI.UIElement> ().Show (false);
			uiMan.setScreen ("board");
		} else {

			completedLevelPanel.GetComponent<DoozyUI.UIElement> ().Show (false);
			uiMan.setScreen ("board-complete");
		}
	}

	public void onHelpClosedPowerUps(){
		helpPanel.GetComponent<DoozyUI.UIElement> ().Hide (false);

		boardControllerPuzzle.onAfterLevelPaused ();

		uiMan.setScreen ("board");
	}

	/// <summary>
	/// Mirrors onHelpOpenHiddenObject: it reshows the start panel, reshows the completed panel, or
	/// resumes play.
	/// </summary>
	public void onHelpClosedHiddenWord(){

		helpPanel.GetComponent<DoozyUI.UIElement> ().Hide (false);

		if (isLevelStartPanelRunning) {
			if (!startLevelPanel.activeSelf) {
				startLevelPanel.SetActive (true);
			}
			startLevelPanel.GetComponent<DoozyUI.UIElement> ().Show (false);
		} else {
			if (levelPassed) {
				completedLevelPanel.GetComponent<DoozyUI.UIElement> ().Show (false);
				uiMan.setScreen ("board-complete");
				return;
			}else{
				boardControllerPuzzle.onAfterLevelPaused ();
			}
		}
		// Every close but the one over the completed panel returns to the board screen.
		uiMan.setScreen ("board");
	}

	/// <summary>
	/// A back close destroys the help panel at once, then restores one of the same three cases as
	/// the hidden-object close. For a page opened during play, such as power-ups, this resumes the
	/// puzzle.
	/// </summary>
	public void onHelpClosedFromBack(){
		Destroy (helpPanel);
		helpPanel = null;
		if (isLevelStartPanelRunning) {
			if (!startLevelPanel.activeSelf) {
				startLevelPanel.SetActive (true);
			}
			startLevelPanel.GetComponent<DoozyUI.UIElement> ().Show (false);
			uiMan.setScreen ("board");
		} else {
			if (levelPassed) {
				completedLevelPanel.GetComponent<DoozyUI.UIElement> ().Show (false);
				uiMan.setScreen ("board-complete");
			}else{
				boardControllerPuzzle.onAfterLevelPaused ();
				uiMan.setScreen ("board");
			}
		}
	}

	//Show interstitial ad
	public void showInterstitial(){
		
			GameManager.instance.adsPresentInterstitial ();
	}

	//Rate US
	public void rateUs(){

		if (questCompletedPanel != null) {
			questCompletedPanel.GetComponent<DoozyUI.UIElement> ().Hide (false);
		}
		if (shapeUnlockedPanel != null) {
			shapeUnlockedPanel.GetComponent<DoozyUI.UIElement> ().Hide (false);
		}
		if (completedLevelPanel != null) {
			completedLevelPanel.GetComponent<DoozyUI.UIElement> ().Hide (false);
		}

		rateUsPanel = (GameObject)Instantiate (rateUsPanelPrefab);
		rateUsPanel.transform.SetParent (transform.parent.transform, false);
		rateUsPanel.GetComponent<DoozyUI.UIElement> ().Hide (true);

		rateUsPanel.GetComponent<DoozyUI.UIElement> ().Show (false);

		uiMan.setScreen ("board-rate");
	}

	//Destoy quest popUp
	public void destroyQuestPopUp(){
		if (questCompletedPanel == null) {
			return;
		}
		Destroy (questCompletedPanel);
		questCompletedPanel = null;
	}

	//Launch daily reward pop up
	public void onDailyRewardOpen(){
		completedLevelPanel.GetComponent<DoozyUI.UIElement> ().Hide (false);
		dailyRewardPanel = (GameObject)Instantiate (dailyRewardPanelPrefab);
		dailyRewardPanel.transform.SetParent (transform.parent.transform, false);
		dailyRewardPanel.GetComponent<SharedDailyRoulette>().setUp();
		dailyRewardPanel.GetComponent<DoozyUI.UIElement> ().Hide (true);
		dailyRewardPanel.GetComponent<DoozyUI.UIElement> ().Show (false);
	}

	//Callback from Pop Up, close pop up
	public void onDailyRewardClosed(){
		Destroy (dailyRewardPanel);
		dailyRewardPanel = null;
		uiMan.onTapOnNextLevelCompleted ();
	}

	//Launch single special sale pop up
	public void onSingleItemSaleLaunch(){
		GameManager.instance.submitGoogleAnalytics (false, "SingleItemSale", "Open", "Board", 1);

		singleItemSalePanel = (GameObject)Instantiate (singleItemSalePrefab);
		singleItemSalePanel.transform.SetParent (transform.parent.transform, false);
		singleItemSalePanel.GetComponent<SharedSpecialSalePanel>().setUp();
		GameManager.instance.playerSetSingleItemShown (true);
	}

	//Callback from Pop Up, close pop up
	public void onSingleItemSaleClose(){
		Destroy (singleItemSalePanel);

		startLevelPanel = (GameObject)Instantiate (startLevelPanelPrefab);
		startLevelPanel.transform.SetParent (transform.parent.transform, false);
		startLevelPanel.GetComponent<BoardLevelStartPopUp> ().setUp ();
		startLevelPanel.GetComponent<DoozyUI.UIElement> ().Hide (true);
		isLevelStartPanelRunning = true;
		boardControllerPuzzle.onBeforeLevelPaused ();

		if (!startLevelPanel.activeSelf) {
			startLevelPanel.SetActive (true);
		}
		startLevelPanel.GetComponent<DoozyUI.UIElement> ().Show(false);

	}

	//diplay Panels (queue of panels)
	public void processQueueOfPopUps(){
		if (questCompletedPanel != null) {
			questCompletedPanel.GetComponent<DoozyUI.UIElement> ().Hide (false);
		}
		if (shapeUnlockedPanel != null) {
			shapeUnlockedPanel.GetComponent<DoozyUI.UIElement> ().Hide (false);
		}


		// Each quest gets a new panel instance. The previous quest panel was hidden above, but its
		// reference is overwritten here.
		if (questCompletedList.Count > 0) {
			//Launch Quest One by One
			questToShare = questCompletedList[0];
			questCompletedList.RemoveAt(0);
			questCompletedPanel = (GameObject)Instantiate (questCompletedPanelPrefab);
			questCompletedPanel.transform.SetParent (transform.parent.transform, false);
			questCompletedPanel.GetComponent<QuestCompletedPopUp>().setUp(questToShare);
			questCompletedPanel.GetComponent<DoozyUI.UIElement> ().Hide (true);
			questCompletedPanel.GetComponent<DoozyUI.UIElement> ().Show (false);
			uiMan.setScreen ("board-quest");
		} else {
			//Launch unlocked new shape message
			//Check if new shape was unlock
			if (shapeUnlockedPopUp) {
				// If the shape panel already exists and the flag was raised again, the panel is
				// reshown instead of rebuilt, and the flag stays set.
				if (shapeUnlockedPanel != null) {
			
					shapeUnlockedPanel.GetComponent<DoozyUI.UIElement> ().Show (false);
				} else {
					shapeUnlockedPopUp = false;
					shapeUnlockedPanel = (GameObject)Instantiate (shapeUnlockedPanelPrefab);
					shapeUnlockedPanel.transform.SetParent (transform.parent.transform, false);
					shapeUnlockedPanel.GetComponent<BoardShapeUnlockedPopUp> ().setUp ();
					shapeUnlockedPanel.GetComponent<DoozyUI.UIElement> ().Hide (true);
					shapeUnlockedPanel.GetComponent<DoozyUI.UIElement> ().Show (false);
					uiMan.setScreen ("board-shape");
				
				}
			} else {

				// The queue ends on the completed panel only when the level was passed; otherwise
				// this call shows nothing new.
				if (levelPassed) {
					uiMan.setScreen ("board-complete");
					completedLevelPanel.GetComponent<DoozyUI.UIElement> ().Show (false);

				}
			}
		}
	}

	//Opens new Shape Pop up
	public void setShapeUnlockedPopUp(bool unlocked){
		// Only records the flag; the shape panel appears when processQueueOfPopUps next runs with
		// no quests queued.
		shapeUnlockedPopUp = unlocked;
	}

	public void addQuestCompleted(Quest questParam){
		// Queues a quest for processQueueOfPopUps; a quest added twice is shown twice.
		questCompletedList.Add (questParam);
	}

	public Quest getQuestShared(){
		return questToShare;
	}




}
