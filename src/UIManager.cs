/*
 * Routes button taps and the hardware Back key (Escape) to the controllers of the MainMenu and
 * Board scenes. Each tap's analytics event and each setting change goes to GameManager.instance.
 * Each handler finds its controller by tag on first use and caches it in a field, so that tagged
 * object must exist in the active scene when the handler runs. The string field screen records
 * which panel is showing: tap handlers write it, and Update passes Back presses to
 * processCallFromBackButton, which picks the handler for that panel. Leaving a level goes through
 * a rate-us popup, an interstitial or a direct scene load. actionAfterRateUs and
 * actionAfterInterstitial hold where to continue once the popup or ad ends.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Unity calls Update on this component once per frame only while it is enabled on an active
/// GameObject, so Back handling stops if it is disabled.
/// </summary>
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Back-key state matched by processCallFromBackButton, such as "packs", "levels", "board" or
    /// "board-pause", optionally with a "-help" suffix. It starts at "packs", so the first Back
    /// press on the main menu opens the exit popup.
    /// </summary>
    private string screen = "packs";
    /// <summary>
    /// Names the level-end handler that nextActionAfterRateUs runs again: "next", "replay" or
    /// "quit". While it is empty, no handler runs. It is never cleared after use.
    /// </summary>
    private string actionAfterRateUs = string.Empty;

    /// <summary>
    /// Component references found by tag on first use. Unity's overloaded == treats a destroyed
    /// component as null, so a reference kept from a previous scene fails the null check and is
    /// looked up again.
    /// </summary>
    private BoardController boardController;
    private MainMenuController mainMenuController;
    private BoardControllerPuzzle boardControllerPuzzle;
    private SettingsManager settingsManager;
    private BoardPausePopUp pause;

    /// <summary>
    /// Created with new on the first share tap and then reused by every share handler.
    /// </summary>
    private SocialSharing socialSharing;
    /// <summary>
    /// Scene that afterInterstitial loads, either "Board" or "MainMenu". It is null until first
    /// set. A null or unmatched value makes afterInterstitial load nothing.
    /// </summary>
    private string actionAfterInterstitial;

    /// <summary>
    /// Set when a level-end handler shows the rate popup and returns early. When that handler runs
    /// again, it sees true, clears the flag and loads the next scene directly instead of showing an
    /// interstitial.
    /// </summary>
    private bool rateUs = false;

    private void Update()
    {
        // GetKeyDown is true only in the frame the key goes down, so holding the key fires one
        // action. On Android the system Back button reports as KeyCode.Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            processCallFromBackButton();
        }
    }

    public void onTapOnStory()
    {
        // processCallFromBackButton also calls this for the "levels", "quick", "quest" and "shop"
        // screens. Outside MainMenu those presses do nothing, and no analytics event is sent.
        if (SceneManager.GetActiveScene().name != "MainMenu")
        {
            return;
        }
        GameManager.instance.submitGoogleAnalytics(false, "MainMenu", "Tap", "Story", 1);
        if (mainMenuController == null)
        {
            GameObject mmc = GameObject.FindGameObjectWithTag("MainMenuController");
            mainMenuController = (MainMenuController)mmc.GetComponent(typeof(MainMenuController));
        }
        mainMenuController.clickOnStory();
        // Resetting to "packs" makes the next Back press open the exit popup instead of returning
        // here again.
        screen = "packs";
        // Every main-menu navigation ends by closing the settings menu, in case the tap came from
        // inside it.
        checkSettingsStatus();
    }

    public void onTapOnQuest()
    {
        GameManager.instance.submitGoogleAnalytics(false, "MainMenu", "Tap", "Quest", 1);
        if (mainMenuController == null)
        {
            GameObject mmc = GameObject.FindGameObjectWithTag("MainMenuController");
            mainMenuController = (MainMenuController)mmc.GetComponent(typeof(MainMenuController));
        }
        mainMenuController.clickOnQuest();
        // From "quest", Back returns to the story screen through onTapOnStory.
        screen = "quest";
        checkSettingsStatus();
    }

    public void onTapOnQuestInfo()
    {
        if (mainMenuController == null)
        {
            GameObject mmc = GameObject.FindGameObjectWithTag("MainMenuController");
            mainMenuController = (MainMenuController)mmc.GetComponent(typeof(MainMenuController));
        }
        mainMenuController.onHelpOpenQuest();
        // Appends rather than assigns so setScreenFromHelp can restore the previous screen:
        // "quest" becomes "quest-help", and Back then routes to onTapOnBackHelp. A second call
        // without a restore gives "quest-help-help", which no case in processCallFromBackButton
        // matches.
        screen += "-help";
        checkSettingsStatus();
    }

    public void onTapOnShapeInfo()
    {
        if (mainMenuController == null)
        {
            GameObject mmc = GameObject.FindGameObjectWithTag("MainMenuController");
            mainMenuController = (MainMenuController)mmc.GetComponent(typeof(MainMenuController));
        }
        mainMenuController.onHelpOpenShape();
        // Same suffix rule as onTapOnQuestInfo. From "levels" this gives "levels-help".
        screen += "-help";
        checkSettingsStatus();
    }

    public void onTapOnSoftCurrencyInfo()
    {
        if (mainMenuController == null)
        {
            GameObject mmc = GameObject.FindGameObjectWithTag("MainMenuController");
            mainMenuController = (MainMenuController)mmc.GetComponent(typeof(MainMenuController));
        }
        mainMenuController.onHelpOpenSoftCurrency();
        // Same suffix rule. From "shop" this gives "shop-help", which Back sends to
        // onTapOnBackHelp.
        screen += "-help";
        checkSettingsStatus();
    }

    public void onTapOnShop()
    {
        GameManager.instance.submitGoogleAnalytics(false, "MainMenu", "Tap", "Shop", 1);
        if (mainMenuController == null)
        {
            GameObject mmc = GameObject.FindGameObjectWithTag("MainMenuController");
            mainMenuController = (MainMenuController)mmc.GetComponent(typeof(MainMenuController));
        }
        mainMenuController.clickOnShop();
        // From "shop", Back returns to the story screen through onTapOnStory.
        screen = "shop";
        checkSettingsStatus();
    }

    public void onTapOnContinueTutorial(TutorialController.TutorialStep step)
    {
        // Looked up on every call instead of being cached. The step value is passed through
        // unchanged to the controller.
        GameObject tut = GameObject.FindGameObjectWithTag("TutorialController");
        TutorialController tutCont = (TutorialController)tut.GetComponent(typeof(TutorialController));
        tutCont.getClikFromCloseTutorial(step);
    }

    private void OpenFacebookPage()
    {
        // Reads the level time before and after the app-link call, and also opens the web address
        // when the difference is one second or less.
        float t = Time.timeSinceLevelLoad;
        Application.OpenURL("fb://facewebmodal/f?href=https://www.facebook.com/examplegame");
        if (Time.timeSinceLevelLoad - t <= 1)
            Application.OpenURL("https://www.facebook.com/examplegame");
        checkSettingsStatus();
    }

    public void onTapOnFacebook()
    {
        GameManager.instance.submitGoogleAnalytics(false, "MainMenu", "Tap", "Facebook", 1);
        // The quest credit is given before the platform check, so the debug branch also counts as
        // a visit.
        GameManager.instance.questOnVisitFacebookPage();
        // When PLATFORM is "debug" and DEBUG is set, the tap grants 1000 hard currency instead of
        // opening any page.
        if (GameManager.PLATFORM == "debug" && GameManager.DEBUG)
        {
            GameManager.instance.playerAddHardCurrencyBalance(1000);
        }
		else
		{
			OpenFacebookPage();
        }
        checkSettingsStatus();
    }

    private void OpenTwitterPage()
    {
        // Same pattern as OpenFacebookPage: the app link first, then the web address when the
        // measured difference is at most one second.
        float t = Time.timeSinceLevelLoad;
        Application.OpenURL("twitter://user?screen_name=ExampleGame");
        if (Time.timeSinceLevelLoad - t <= 1)
            Application.OpenURL("https://twitter.com/ExampleGame");
        checkSettingsStatus();
    }

    public void onTapOnTwitter()
    {
        GameManager.instance.submitGoogleAnalytics(false, "MainMenu", "Tap", "Twitter", 1);
        GameManager.instance.questOnVisitTwitterPage();
        // In that debug configuration the tap deletes all ZPlayerPrefs data instead of opening a
        // page.
        if (GameManager.PLATFORM == "debug" && GameManager.DEBUG)
        {
            ZPlayerPrefs.DeleteAll();
        }
		else
		{
			OpenTwitterPage();
        }
        checkSettingsStatus();
    }

    public void onTapOnInstagram()
    {
        GameManager.instance.submitGoogleAnalytics(false, "MainMenu", "Tap", "Instagram", 1);
        GameManager.instance.questOnVisitInstagramPage();
        // Only the web address is opened here, with no app-link attempt or timing check.
        Application.OpenURL("https://www.instagram.com/examplegame/");
        checkSettingsStatus();
    }

    public void onTapOnGooglePlus()
    {
        if (mainMenuController == null)
        {
            GameObject mmc = GameObject.FindGameObjectWithTag("MainMenuController");
            mainMenuController = (MainMenuController)mmc.GetComponent(typeof(MainMenuController));
        }
        // Adds 500 hard currency with no platform check, no analytics event and no settings close.
        GameManager.instance.playerAddHardCurrencyBalance(500);
    }

    public void onTapOnGooglePlusConnect()
    {
        GameManager.instance.submitGoogleAnalytics(false, "MainMenu", "Tap", "ConnectGoogle+", 1);
        // The analytics event is sent before the login attempt, so it counts taps, not successful
        // logins.
        GameManager.instance.socialLoginToSocialServices();
        checkSettingsStatus();
    }

    private void checkSettingsStatus()
    {
        // Outside MainMenu this returns at once, so handlers shared with the Board scene can call
        // it without a SettingsManager there.
        if (SceneManager.GetActiveScene().name != "MainMenu")
        {
            return;
        }
        if (settingsManager == null)
        {
            // The SettingsManager-tagged object must exist in MainMenu, because GetComponent is
            // called on the result directly.
            GameObject settMan = GameObject.FindGameObjectWithTag("SettingsManager");
            settingsManager = (SettingsManager)settMan.GetComponent(typeof(SettingsManager));
        }
        settingsManager.closeSettingsMenu();
    }

    public void onTapOnLanguage(string lang)
    {
        // Two events are sent: the tap itself, and a second one with the chosen lang as its label.
        GameManager.instance.submitGoogleAnalytics(false, "MainMenu", "Tap", "Change language", 1);
        GameManager.instance.submitGoogleAnalytics(true, "Settings", "Language", lang, 1);
        // The setting is stored before the flags are redrawn, and both use the same lang string.
        GameManager.instance.settingChangeLanguage(lang);
        if (settingsManager == null)
        {
            GameObject settMan = GameObject.FindGameObjectWithTag("SettingsManager");
            settingsManager = (SettingsManager)settMan.GetComponent(typeof(SettingsManager));
        }
        settingsManager.assignLanguageFlags(lang);
    }

    public void onTapOnCheckSound()
    {
        // Reads the stored sound setting, then logs and stores its opposite. SoundManager.SM
        // re-reads the setting in both branches, so audio follows the new value at once.
        if (GameManager.instance.settingGetSound() == true)
        {
            GameManager.instance.submitGoogleAnalytics(false, "Settings", "Sound", "Disable", 1);
            GameManager.instance.settingChangeSound(false);
            SoundManager.SM.checkIfSoundEnabled();
        }
        else
        {
            GameManager.instance.submitGoogleAnalytics(false, "Settings", "Sound", "Enable", 1);
            GameManager.instance.settingChangeSound(true);
            SoundManager.SM.checkIfSoundEnabled();
        }
        if (settingsManager == null)
        {
            GameObject settMan = GameObject.FindGameObjectWithTag("SettingsManager");
            settingsManager = (SettingsManager)settMan.GetComponent(typeof(SettingsManager));
        }
        // The settings UI is refreshed after either branch, so its indicator shows the value just
        // stored.
        settingsManager.checkStatusSound();
    }

    public void onTapOnCheckNotification()
    {
        // Same toggle pattern as onTapOnCheckSound but without a SoundManager call; only the
        // setting and the settings UI change.
        if (GameManager.instance.settingGetNotifications() == true)
        {
            GameManager.instance.submitGoogleAnalytics(false, "Settings", "Notifications", "Disable", 1);
            GameManager.instance.settingChangeNotifications(false);
        }
        else
        {
            GameManager.instance.submitGoogleAnalytics(false, "Settings", "Notifications", "Enable", 1);
            GameManager.instance.settingChangeNotifications(true);
        }
        if (settingsManager == null)
        {
            GameObject settMan = GameObject.FindGameObjectWithTag("SettingsManager");
            settingsManager = (SettingsManager)settMan.GetComponent(typeof(SettingsManager));
        }
        settingsManager.checkStatusNotifications();
    }

    public void onTapOnSupport()
    {
        GameManager.instance.submitGoogleAnalytics(false, "MainMenu", "Tap", "Support", 1);
        GameManager.instance.socialSendMail();
    }

    public void onTapOnRateUs()
    {
        GameManager.instance.submitGoogleAnalytics(false, "MainMenu", "Tap", "RateUs", 1);
        // The Amazon store link is used only when PLATFORM is "amazon"; every other platform gets
        // the market link.
        if (GameManager.PLATFORM == "amazon")
        {
            Application.OpenURL("amzn://apps/android?p=com.example.app");
        }
        else
        {
            Application.OpenURL("market://details?id=com.example.app");
        }
    }

    public void getClickFromAchievement()
    {
        GameManager.instance.submitGoogleAnalytics(false, "MainMenu", "Tap", "ShowAchievementsUI", 1);
        // When game services are not ready, the method returns early, so the settings menu stays
        // open. The analytics event has already been sent either way.
        if (GameManager.instance.socialGameServicesReady() == true)
        {
            GameManager.instance.achievementsShowAchievementsUI();
        }
		else
		{
			return;
        }
        checkSettingsStatus();
    }

    public void getClickFromLeaderboard()
    {
        // Same early-return rule as getClickFromAchievement, applied to the leaderboard UI.
        GameManager.instance.submitGoogleAnalytics(false, "MainMenu", "Tap", "ShowLeaderboardUI", 1);
        if (GameManager.instance.socialGameServicesReady() == true)
        {
            GameManager.instance.leaderboardShowLeaderboardUI();
        }
		else
		{
			return;
        }
        checkSettingsStatus();
    }

	public void OnTapOnShufflePowerUp()
	{
		// The puzzle board is cached separately from boardController and is found by the
		// "BoardControllerPuzzle" tag.
		if (boardControllerPuzzle == null) {
			GameObject board = GameObject.FindGameObjectWithTag ("BoardControllerPuzzle");
			boardControllerPuzzle = (BoardControllerPuzzle)board.GetComponent (typeof(BoardControllerPuzzle));
		}
        // The sound plays only when sound is enabled; the power-up runs either way.
        if (GameManager.instance.settingGetSound() == true)
		{
			SoundManager.SM.playShuffleSound();
		}
		boardControllerPuzzle.shufflePowerUp ();
	}

	public void OnTapOnLetterHintPowerUp()
	{
		if (boardControllerPuzzle == null) {
			GameObject board = GameObject.FindGameObjectWithTag ("BoardControllerPuzzle");
			boardControllerPuzzle = (BoardControllerPuzzle)board.GetComponent (typeof(BoardControllerPuzzle));
		}
        // Same lookup and sound rule as the shuffle power-up, with the hint sound.
        if (GameManager.instance.settingGetSound() == true)
		{
			SoundManager.SM.playHintSound();
		}
		boardControllerPuzzle.letterHintPowerUp ();
	}

	public void OnTapOnWordHintPowerUp()
	{
		if (boardControllerPuzzle == null) {
			GameObject board = GameObject.FindGameObjectWithTag ("BoardControllerPuzzle");
			boardControllerPuzzle = (BoardControllerPuzzle)board.GetComponent (typeof(BoardControllerPuzzle));
		}
        // The word hint plays the time sound under the same enabled check.
        if (GameManager.instance.settingGetSound() == true)
		{
			SoundManager.SM.playTimeSound();
		}
		boardControllerPuzzle.wordHintPowerUp ();
	}

	public void onTapOnLaunchPausePopUp()
	{
		// Unlike the other Board lookups, this one returns quietly when no Board-tagged object
		// exists. It is also reached from the Back key whenever screen is "board".
		if (boardController == null) {
			GameObject board = GameObject.FindGameObjectWithTag ("Board");
			if (board == null) 
			{
				return;
			}
			boardController = (BoardController)board.GetComponent (typeof(BoardController));
		}
		if (boardController == null) 
		{
			return;
		}
        // Pause does not open over an active tutorial or start-level panel. screen stays "board",
        // so a later Back press tries again.
        if (boardController.isTutorialActive() == true || boardController.isLevelStartPanelActive() == true)
        {
            return;
        }
        GameManager.instance.submitGoogleAnalytics(false, "PausePopUp", "Open", GameManager.instance.levelGetCurrentLevelID().ToString(), 1);
		// Setting "board-pause" makes the next Back press run onTapOnContinuePause.
		screen = "board-pause";
		boardController.launchPauseMenu ();
	}

	public void onTapOnContinuePause()
	{
		if (boardController == null) {
			GameObject board = GameObject.FindGameObjectWithTag ("Board");
			boardController = (BoardController)board.GetComponent (typeof(BoardController));
		}
        GameManager.instance.submitGoogleAnalytics(false, "PausePopUp", "Close", GameManager.instance.levelGetCurrentLevelID().ToString(), 1);
        // Returning screen to "board" makes Back open the pause popup again.
        screen = "board";
        boardController.continuePauseMenu ();
	}

	public void onTapOnReplayPause()
	{
        // The analytics event is sent before the board lookup. The replay is recorded on the board
        // before the ad, and afterInterstitial then reloads Board.
        GameManager.instance.submitGoogleAnalytics(false, "PausePopUp", "Replay", GameManager.instance.levelGetCurrentLevelID().ToString(), 1);
        if (boardController == null)
		{
			GameObject board = GameObject.FindGameObjectWithTag ("Board");
			boardController = (BoardController)board.GetComponent (typeof(BoardController));
		}
        boardController.onLevelReplay();
        actionAfterInterstitial = "Board";
        boardController.showInterstitial();
    }

	public void onTapOnQuitPause()
	{
		if (boardController == null) {
			GameObject board = GameObject.FindGameObjectWithTag ("Board");
			boardController = (BoardController)board.GetComponent (typeof(BoardController));
		}
		// onLevelExit runs before the ad starts. The Quit analytics event is sent afterwards,
		// still using the current level id.
		boardController.onLevelExit ();
		actionAfterInterstitial = "MainMenu";
		boardController.showInterstitial ();
        GameManager.instance.submitGoogleAnalytics(false, "PausePopUp", "Quit", GameManager.instance.levelGetCurrentLevelID().ToString(), 1);
        // "packs" is set so that Back on the main menu, once loaded, opens the exit popup.
        screen = "packs";
    }

	public void onTapOnSoundPause()
	{
        // Same toggle as onTapOnCheckSound, but logged under PausePopUp and followed by a refresh
        // of the pause menu instead of the settings UI.
        if (GameManager.instance.settingGetSound() == true)
		{
			GameManager.instance.submitGoogleAnalytics (false, "PausePopUp", "Sound", "Disable", 1);
			GameManager.instance.settingChangeSound (false);
            SoundManager.SM.checkIfSoundEnabled();
        }
        else
        {
			GameManager.instance.submitGoogleAnalytics (false, "PausePopUp", "Sound", "Enable", 1);
			GameManager.instance.settingChangeSound (true);
            SoundManager.SM.checkIfSoundEnabled();
        }
		if(boardController == null)
		{
			GameObject board = GameObject.FindGameObjectWithTag ("Board");
			boardController = (BoardController)board.GetComponent (typeof(BoardController));
		}
		boardController.soundCheckPauseMenu();
	}

	public void onTapOnPlayOnStartLevel()
	{
		if (boardController == null) {
			GameObject board = GameObject.FindGameObjectWithTag ("Board");
			boardController = (BoardController)board.GetComponent (typeof(BoardController));
		}
		// The three start-popup handlers all set screen to "board", so Back then opens the pause
		// popup.
		screen = "board";
		boardController.onLevelStartFromPopUp();
	}

	public void onTapOnOpenStartLevelPopUp()
	{
		if (boardController == null) {
			GameObject board = GameObject.FindGameObjectWithTag ("Board");
			boardController = (BoardController)board.GetComponent (typeof(BoardController));
		}
		screen = "board";
		boardController.onOpenStartPopUp();
	}

	public void onTapOnContinueOnStartLevelPopUp()
	{
		if (boardController == null) {
			GameObject board = GameObject.FindGameObjectWithTag ("Board");
			boardController = (BoardController)board.GetComponent (typeof(BoardController));
		}
		screen = "board";
		boardController.onLevelContinueFromStartPopUp();
	}

    public void onTapOnReplayLevelCompleted()
    {
        if (boardController == null)
        {
            GameObject board = GameObject.FindGameObjectWithTag("Board");
            boardController = (BoardController)board.GetComponent(typeof(BoardController));
        }
        // The action is stored before the rate check so that a rate-popup answer can call this
        // method again. On that second call rateUs is true, and the else-if clears it and loads
        // the board without an interstitial, so a rated player is not also shown an ad.
        actionAfterRateUs = "replay";
        if (GameManager.instance.playerReadyToPresentRateUsPopUp())
        {
            boardController.rateUs();
            rateUs = true;
            return;
        }
        else if (rateUs == true)
        {
            rateUs = false;
            GameManager.instance.onLaunchGreyCurtain(false);
            SceneManager.LoadSceneAsync("Board");
        }
        else
        {
            actionAfterInterstitial = "Board";
            boardController.showInterstitial();
        }
        // This point is reached only when no rate popup was shown on this call, so one replay logs
        // one event.
        GameManager.instance.submitGoogleAnalytics(false, "LevelCompletePopUp", "Replay", GameManager.instance.levelGetCurrentLevelID().ToString(), 1);
        screen = "board";
        // Board background music starts on every path that did not return early, whether the next
        // scene loads now or after the ad.
        if (GameManager.instance.settingGetSound() == true)
        {
            SoundManager.SM.playBoardBackgroundSound();
        }
    }

    public void onTapOnNextLevelCompleted()
    {
        if (boardController == null)
        {
			GameObject board = GameObject.FindGameObjectWithTag ("Board");
			boardController = (BoardController)board.GetComponent (typeof(BoardController));
		}
        actionAfterRateUs = "next";
        // Same early return as the replay handler. nextActionAfterRateUs re-enters this method
        // after the popup is answered, and that call reaches the code below only if
        // playerReadyToPresentRateUsPopUp then returns false.
        if (GameManager.instance.playerReadyToPresentRateUsPopUp()) {
            boardController.rateUs();
            rateUs = true;
            return;
        }
        GameManager.instance.submitGoogleAnalytics(false, "LevelCompletePopUp", "Next", GameManager.instance.levelGetCurrentLevelID().ToString(), 1);
        // The code treats -1 from levelGetNextLevel as "no next level here" and then tries
        // levelGetNextLevelOpeningPack instead.
        int nextLevel = GameManager.instance.levelGetNextLevel(GameManager.instance.levelGetCurrentLevelID());
        if (nextLevel != -1)
        {
            GameManager.instance.levelSetCurrentLevelID(nextLevel);
            screen = "board";
            // After a rate popup, Board loads directly with the grey curtain call. Otherwise an
            // interstitial runs first and afterInterstitial loads Board.
            if (rateUs == true)
            {
                rateUs = false;
                GameManager.instance.onLaunchGreyCurtain(false);
                SceneManager.LoadSceneAsync("Board");
            }
            else
            {
                actionAfterInterstitial = "Board";
                boardController.showInterstitial();
            }
		}
		else 
		{
			// The second lookup also uses -1 as "none found", which leads to the main-menu branch
			// below.
			nextLevel = GameManager.instance.levelGetNextLevelOpeningPack (GameManager.instance.levelGetCurrentLevelID ());
			if (nextLevel != -1) 
			{
				// The current level is set before the unlock check, so it already holds nextLevel
				// on the failed-purchase path too.
				GameManager.instance.levelSetCurrentLevelID (nextLevel);
				// The integer quotient nextLevel / 1000 is the value passed to the pack checks;
				// for example, 12001 gives 12.
				if (GameManager.instance.packIsPackUnlocked (nextLevel / 1000)) 
				{
                    if (rateUs == true)
                    {
                        rateUs = false;
                        GameManager.instance.onLaunchGreyCurtain(false);
                        SceneManager.LoadSceneAsync("Board");
                    }
					else 
					{
						actionAfterInterstitial = "Board";
						boardController.showInterstitial ();
					}				
				}
				else 
				{
					// A locked pack triggers transactionPerformPackPurchase. A true result loads
					// Board the same way as an unlocked pack.
					if (GameManager.instance.transactionPerformPackPurchase (nextLevel / 1000)) 
					{
						if (rateUs == true)
						{
                            rateUs = false;
                            GameManager.instance.onLaunchGreyCurtain(false);
                            SceneManager.LoadSceneAsync("Board");
						} 
						else 
						{
							actionAfterInterstitial = "Board";
							boardController.showInterstitial ();
						}
					} else 
					{
						// A failed purchase returns to the main menu through an interstitial even
						// after a rate popup; rateUs is only cleared.
						if (rateUs == true) 
						{
							rateUs = false;
						}
						screen = "packs";
						actionAfterInterstitial = "MainMenu";
						boardController.showInterstitial ();
					}
				}
			}
			else
			{
				// With no following level at all, the flow goes to the main menu. After a rate
				// popup it loads synchronously with LoadScene, with no grey curtain call.
				screen = "packs";
				if (rateUs == true)
				{
                    rateUs = false;
                    SceneManager.LoadScene("MainMenu");
                }
				else
				{
					actionAfterInterstitial = "MainMenu";
					boardController.showInterstitial ();
				}
			}
		}
        // The board background sound is started even on the paths that head to MainMenu.
        if (GameManager.instance.settingGetSound() == true)
        {
            SoundManager.SM.playBoardBackgroundSound();
        }
    }

	public void onTapOnQuitLevelCompleted()
	{
		if (boardController == null) {
			GameObject board = GameObject.FindGameObjectWithTag ("Board");
			boardController = (BoardController)board.GetComponent (typeof(BoardController));
		}
        // Same rate-popup early return and re-entry rule as the other level-complete handlers.
        actionAfterRateUs = "quit";
        if (GameManager.instance.playerReadyToPresentRateUsPopUp()) {
            boardController.rateUs();
            rateUs = true;
            return;
        }
        GameManager.instance.submitGoogleAnalytics(false, "LevelCompletePopUp", "Quit", GameManager.instance.levelGetCurrentLevelID().ToString(), 1);
        screen = "packs";
        // After a rate popup MainMenu loads synchronously; otherwise an interstitial runs first
        // and afterInterstitial loads MainMenu.
        if (rateUs == true)
		{
            rateUs = false;
            SceneManager.LoadScene("MainMenu");
        }
		else
		{
			actionAfterInterstitial = "MainMenu";
			boardController.showInterstitial ();
		}
        if (GameManager.instance.settingGetSound() == true)
        {
            SoundManager.SM.playBoardBackgroundSound();
        }
    }

	public void onTapOnQuitLevelFailed()
	{
		if (boardController == null) {
			GameObject board = GameObject.FindGameObjectWithTag ("Board");
			boardController = (BoardController)board.GetComponent (typeof(BoardController));
		}
        // There is no rate-popup check on the failed-level path; Quit always goes through an
        // interstitial.
        GameManager.instance.submitGoogleAnalytics(false, "LevelFailedPopUp", "Quit", GameManager.instance.levelGetCurrentLevelID().ToString(), 1);
        screen = "packs";
		actionAfterInterstitial = "MainMenu";
		boardController.showInterstitial ();
    }

	public void onTapOnReplayLevelFailed()
	{
		if (boardController == null) {
			GameObject board = GameObject.FindGameObjectWithTag ("Board");
			boardController = (BoardController)board.GetComponent (typeof(BoardController));
		}
        GameManager.instance.submitGoogleAnalytics(false, "LevelFailedPopUp", "Replay", GameManager.instance.levelGetCurrentLevelID().ToString(), 1);
        screen = "board";
        // Background music starts before the interstitial is requested, and the replay reloads
        // Board afterwards.
        if (GameManager.instance.settingGetSound() == true)
        {
            SoundManager.SM.playBoardBackgroundSound();
        }
        actionAfterInterstitial = "Board";
        boardController.showInterstitial ();
	}

	public void onTapOnCloseQuestPopUp()
	{
		// The popup is closed through whichever controller belongs to the active scene. In any
		// other scene this handler does nothing.
		if (SceneManager.GetActiveScene ().name == "MainMenu") {
			if (mainMenuController == null) {
				GameObject mmc = GameObject.FindGameObjectWithTag ("MainMenuController");
				mainMenuController = (MainMenuController)mmc.GetComponent (typeof(MainMenuController));
			}
			screen = "packs";
			mainMenuController.processQueueOfPopUps ();
		} else if (SceneManager.GetActiveScene ().name == "Board") {
			if (boardController == null) {
				GameObject board = GameObject.FindGameObjectWithTag ("Board");
				boardController = (BoardController)board.GetComponent (typeof(BoardController));
			}
			screen = "board";
            // destroyQuestPopUp runs before processQueueOfPopUps, and screen goes back to "board"
            // so Back opens pause again.
            boardController.destroyQuestPopUp ();
			boardController.processQueueOfPopUps ();
		}
	}

    public void onTapOnNextShapeUnlockedPopUp()
    {
        if (boardController == null)
        {
            GameObject board = GameObject.FindGameObjectWithTag("Board");
            boardController = (BoardController)board.GetComponent(typeof(BoardController));
        }
        actionAfterRateUs = "next";
        // Back on "board-shape" also comes here, so a Back press can bring up the rate popup.
        if (GameManager.instance.playerReadyToPresentRateUsPopUp()) {
            boardController.rateUs();
            rateUs = true;
            return;
        }
        GameManager.instance.submitGoogleAnalytics(false, "LevelShapeUnlockedPopUp", "Next", GameManager.instance.levelGetCurrentLevelID().ToString(), 1);
        int nextLevel = GameManager.instance.levelGetNextLevel(GameManager.instance.levelGetCurrentLevelID());
        if (nextLevel != -1)
        {
            // Getting a plain next level here is logged as an error event. Both ids are
            // zero-padded to five digits, so 3 becomes "00003". The flow then continues like
            // onTapOnNextLevelCompleted.
            GameManager.instance.submitGoogleAnalytics(false, "error", "OpenPack", "got level instead of pack at " + GameManager.instance.levelGetCurrentLevelID().ToString("00000") + " got " + nextLevel.ToString("00000"), 1);
            GameManager.instance.levelSetCurrentLevelID(nextLevel);
            screen = "board";
            if (rateUs == true)
            {
                rateUs = false;
                GameManager.instance.onLaunchGreyCurtain(false);
                SceneManager.LoadSceneAsync("Board");
            }
            else
            {
                actionAfterInterstitial = "Board";
                boardController.showInterstitial();
            }
        }
        else
        {
            // fromLevel is captured before levelSetCurrentLevelID changes the current id, so the
            // "pack already unlocked" event names the level the player came from.
            int fromLevel = GameManager.instance.levelGetCurrentLevelID();
            nextLevel = GameManager.instance.levelGetNextLevelOpeningPack(fromLevel);
            if (nextLevel != -1)
            {
                GameManager.instance.levelSetCurrentLevelID(nextLevel);
                if (GameManager.instance.packIsPackUnlocked(nextLevel / 1000))
                {
                    // An already unlocked pack is logged as an error but still loads Board as
                    // normal.
                    GameManager.instance.submitGoogleAnalytics(false, "error", "OpenPack", "pack already unlocked at " + fromLevel.ToString("00000") + " got " + nextLevel.ToString("00000"), 1);
                    if (rateUs == true)
                    {
                        rateUs = false;
                        GameManager.instance.onLaunchGreyCurtain(false);
                        SceneManager.LoadSceneAsync("Board");
                    }
                    else
                    {
                        actionAfterInterstitial = "Board";
                        boardController.showInterstitial();
                    }
                }
                else
                {
                    if (GameManager.instance.transactionPerformPackPurchase(nextLevel / 1000))
                    {
                        if (rateUs == true)
                        {
                            rateUs = false;
                            GameManager.instance.onLaunchGreyCurtain(false);
                            SceneManager.LoadSceneAsync("Board");
                        }
                        else
                        {
                            actionAfterInterstitial = "Board";
                            boardController.showInterstitial();
                        }
                    }
                    else
                    {
                        // This event reads levelGetCurrentLevelID after it was set to nextLevel,
                        // so it records the new level id.
                        GameManager.instance.submitGoogleAnalytics(false, "error", "OpenPack", "notEnoughWorchys at " + GameManager.instance.levelGetCurrentLevelID().ToString("00000"), 1);
                        if (rateUs == true)
                        {
                            rateUs = false;
                        }
                        screen = "packs";
                        actionAfterInterstitial = "MainMenu";
                        boardController.showInterstitial();
                    }
                }
            }
            else
            {
                // No following pack is logged as an error, then the flow goes to the main menu as
                // in onTapOnNextLevelCompleted.
                GameManager.instance.submitGoogleAnalytics(false, "error", "OpenPack", "notFollowingPack at " + GameManager.instance.levelGetCurrentLevelID().ToString("00000"), 1);
                screen = "packs";
                if (rateUs == true)
                {
                    rateUs = false;
                    SceneManager.LoadScene("MainMenu");
                }
                else
                {
                    actionAfterInterstitial = "MainMenu";
                    boardController.showInterstitial();
                }
            }
        }
        if (GameManager.instance.settingGetSound() == true)
        {
            SoundManager.SM.playBoardBackgroundSound();
        }

    }

    public void onTapOnRateNowRate()
    {
        // Sends the player to the store, marks the popup completed and sets its next time to
        // DateTime.MaxValue. It then resumes the stored level-end action.
        GameManager.instance.submitGoogleAnalytics(false, "RateUsPopUp", "Rate", GameManager.instance.levelGetCurrentLevelID().ToString(), 1);
        if (GameManager.PLATFORM == "amazon")
        {
            Application.OpenURL("amzn://apps/android?p=com.example.app");
        }
        else
        {
            Application.OpenURL("market://details?id=com.example.app");
        }
        GameManager.instance.playerSetRateUsPopUpCompleted(true);
        GameManager.instance.playerSetNextTimeForRateUsPopUp(System.DateTime.MaxValue);
        nextActionAfterRateUs();
    }

    public void onTapOnLaterRate()
    {
        GameManager.instance.submitGoogleAnalytics(false, "RateUsPopUp", "Later", GameManager.instance.levelGetCurrentLevelID().ToString(), 1);
        GameManager.instance.playerSetRateUsPopUpCompleted(false);
        // Schedules the popup again after the configured gap in days from the current UTC time; a
        // gap of 3 means three days from now. The popup is not marked completed. Back on
        // "board-rate" also lands here.
        GameManager.instance.playerSetNextTimeForRateUsPopUp(System.DateTime.UtcNow.AddDays(GameManager.instance.settingGetRateUsPopUpGap()));
        nextActionAfterRateUs();
    }

    public void onTapOnNeverRate()
    {
        GameManager.instance.submitGoogleAnalytics(false, "RateUsPopUp", "Never", GameManager.instance.levelGetCurrentLevelID().ToString(), 1);
        // Stores the same completed flag and DateTime.MaxValue as Rate, but opens no store link.
        GameManager.instance.playerSetRateUsPopUpCompleted(true);
        GameManager.instance.playerSetNextTimeForRateUsPopUp(System.DateTime.MaxValue);
        nextActionAfterRateUs();
    }

    private void nextActionAfterRateUs()
    {
        // Runs the handler that showed the popup again while rateUs is still true, so that handler
        // loads the next scene without an interstitial. An empty or unknown value runs nothing.
        switch (actionAfterRateUs)
        {
            case "next":
                onTapOnNextLevelCompleted();
                break;
            case "replay":
                onTapOnReplayLevelCompleted();
                break;
            case "quit":
                onTapOnQuitLevelCompleted();
                break;
        }
    }

    public void getClickFromPack(int packId)
	{
		if (mainMenuController == null) {
			GameObject mmc = GameObject.FindGameObjectWithTag ("MainMenuController");
			mainMenuController = (MainMenuController)mmc.GetComponent (typeof(MainMenuController));
		}
		// The code treats packId -1 specially: it stores -1 as the current level id and reloads
		// MainMenu synchronously. Any other id opens that pack's level list and sets screen to
		// "levels".
		if (packId == -1) 
		{
			GameManager.instance.levelSetCurrentLevelID (packId);
			SceneManager.LoadScene ("MainMenu");
		}
		else 
		{
			screen = "levels";
			mainMenuController.clickOnPackButton (packId);
		}
        checkSettingsStatus();
    }

	public void getClickFromArcadeLevelPack()
	{
		// Stores -10 as the current level id and loads Board directly, with no interstitial and no
		// analytics event.
		GameManager.instance.levelSetCurrentLevelID (-10);
		screen = "board";
		GameManager.instance.onLaunchGreyCurtain(false);
		SceneManager.LoadSceneAsync("Board");
	}

	public void getClickFromPackAndPurchase(int packId)
	{
		if (mainMenuController == null) {
			GameObject mmc = GameObject.FindGameObjectWithTag ("MainMenuController");
			mainMenuController = (MainMenuController)mmc.GetComponent (typeof(MainMenuController));
		}
		// Same -1 handling as getClickFromPack. On the purchase path screen is left unchanged.
		if (packId == -1) {
			GameManager.instance.levelSetCurrentLevelID (packId);
			SceneManager.LoadScene ("MainMenu");
		} else {
			mainMenuController.clickOnPackButtonAndPurchase(packId);
		}
        checkSettingsStatus();
    }

    public void getClickFromLevel (int levelId)
	{
        // The event is sent for every id, including -1, which only goes back to the pack list.
        GameManager.instance.submitGoogleAnalytics(false, "Story", "Open", levelId.ToString (), 1);
        if (levelId == -1) 
		{
			if (mainMenuController == null) {
				GameObject mmc = GameObject.FindGameObjectWithTag ("MainMenuController");
				mainMenuController = (MainMenuController)mmc.GetComponent (typeof(MainMenuController));
			}
			screen = "packs";
			mainMenuController.clickOnBackLevelButton ();
		} 
		else 
		{
			GameManager.instance.levelSetCurrentLevelID (levelId);
			// The grey curtain call is skipped only when levelId equals the tutorial level id from
			// playerGetLevelIdForTutorial.
			if (levelId != GameManager.instance.playerGetLevelIdForTutorial ()) 
			{
				GameManager.instance.onLaunchGreyCurtain (false);
			}
			screen = "board";
			SceneManager.LoadSceneAsync ("Board");
		}
        checkSettingsStatus();
    }

	public void onTapOnOkHiddenObject()
	{
		if (boardController == null) {
			GameObject board = GameObject.FindGameObjectWithTag ("Board");
			boardController = (BoardController)board.GetComponent (typeof(BoardController));
		}
		screen = "board";
		// Both the Ok and Claim buttons call only closeHiddenObject and reset screen to "board".
		boardController.closeHiddenObject ();
	}

	public void onTapOnClaimHiddenObject()
	{
		if (boardController == null) {
			GameObject board = GameObject.FindGameObjectWithTag ("Board");
			boardController = (BoardController)board.GetComponent (typeof(BoardController));
		}
		screen = "board";
		boardController.closeHiddenObject ();
	}

	public void onTapOnLaunchHiddenObjectPopUp()
	{
        GameManager.instance.submitGoogleAnalytics(false, "HiddenObject", "Open", GameManager.instance.levelGetCurrentLevelID().ToString(), 1);
        if (boardController == null)
		{
			GameObject board = GameObject.FindGameObjectWithTag ("Board");
			boardController = (BoardController)board.GetComponent (typeof(BoardController));
		}
		// "board-hiddenObject" makes Back act like the Ok button.
		screen = "board-hiddenObject";
		boardController.launchHiddenObjectPanel ();
	}

	public void getClickFromShopPack (string shopPackID)
	{
		GameManager.instance.transactionPerformStoreItemPurchase (shopPackID);
		// The purchase runs in any scene, but the settings menu is closed only in MainMenu.
		if (SceneManager.GetActiveScene ().name == "MainMenu") {
			checkSettingsStatus ();
		}
	}

	public void onTapOnLaunchShopPopUp()
	{
        GameManager.instance.submitGoogleAnalytics(false, "ShopPopUp", "Open", GameManager.instance.levelGetCurrentLevelID().ToString(), 1);
        if (boardController == null)
		{
			GameObject board = GameObject.FindGameObjectWithTag ("Board");
			boardController = (BoardController)board.GetComponent (typeof(BoardController));
		}
		// "board-shop" makes Back run onTapOnContinueShopPopUp.
		screen = "board-shop";
		boardController.launchShopMenu ();
	}

	public void onTapOnContinueShopPopUp()
	{
		if (boardController == null) {
			GameObject board = GameObject.FindGameObjectWithTag ("Board");
			boardController = (BoardController)board.GetComponent (typeof(BoardController));
		}
        GameManager.instance.submitGoogleAnalytics(false, "ShopPopUp", "Close", GameManager.instance.levelGetCurrentLevelID().ToString(), 1);
        screen = "board";
		boardController.continueShopMenu ();
	}

	public void setScreen (string newScreen)
	{
		// Lets other components set the Back-key state, including values no method here assigns,
		// such as "board-quest", "board-shape", "board-rate", "board-complete" and "board-fail".
		screen = newScreen;
	}

    public void setScreenFromHelp()
    {
        // Removes every "-help" occurrence, so "shop-help" becomes "shop" and "quest-help-help"
        // becomes "quest".
        screen = screen.Replace("-help", string.Empty);
    }

    private void onTapOnBackHelp()
    {
        // Closes help through the controller of the active scene without changing screen. In
        // MainMenu, an uncached controller is looked up under the "ScrollList" tag, so the
        // MainMenuController component must be on that object.
        if (SceneManager.GetActiveScene().name == "MainMenu")
        {
            if (mainMenuController == null)
            {
                GameObject mmc = GameObject.FindGameObjectWithTag("ScrollList");
                mainMenuController = (MainMenuController)mmc.GetComponent(typeof(MainMenuController));
            }
            mainMenuController.onHelpClosedFromBack();
        }
        else
        {
            if (boardController == null)
            {
                GameObject board = GameObject.FindGameObjectWithTag("Board");
                boardController = (BoardController)board.GetComponent(typeof(BoardController));
            }
            boardController.onHelpClosedFromBack();
        }
    }

    private void processCallFromBackButton()
	{
		switch (screen) 
		{
			case "packs":
				// On "packs" outside MainMenu, Back does nothing. In MainMenu it opens the exit
				// popup, and screen stays "packs", so each further Back press calls
				// exitPopUpLaunch again.
				if (SceneManager.GetActiveScene().name == "MainMenu")
				{
                    if (mainMenuController == null)
					{
						GameObject mmc = GameObject.FindGameObjectWithTag ("MainMenuController");
						mainMenuController = (MainMenuController)mmc.GetComponent (typeof(MainMenuController));
					}
				} else
				{
					return;
				}
				if (mainMenuController != null)
				{
					mainMenuController.exitPopUpLaunch ();
				}
				break;
			case "levels":
			case "quick":
			case "quest":
			case "shop":
				// These screens go back to the story screen, which also sends the Story tap event
				// and resets screen to "packs".
				onTapOnStory ();
				break;
            case "quest-help":
            case "packs-help":
            case "levels-help":
            case "quick-help":
            case "shop-help":
                // Help in every main-menu screen and on the board closes through onTapOnBackHelp.
                onTapOnBackHelp();
                break;

            case "board":
				// On "board", Back tries to pause; it is ignored when the tutorial or start panel
				// is active.
				onTapOnLaunchPausePopUp ();
				break;
			case "board-pause":
				onTapOnContinuePause ();
				break;
            case "board-help":
                onTapOnBackHelp();
                break;
            case "board-hiddenObject":
				onTapOnOkHiddenObject ();
				break;
			case "board-shop":
				onTapOnContinueShopPopUp ();
				break;
			case "board-quest":
				onTapOnCloseQuestPopUp ();
				break;
			case "board-shape":
				// Back on the shape-unlocked popup acts as its Next button and can move on to the
				// next pack or buy it.
				onTapOnNextShapeUnlockedPopUp ();
				break;
            case "board-rate":
                // Back on the rate popup counts as Later, which also resumes the stored level-end
                // action.
                onTapOnLaterRate();
                break;
			case "board-complete":
			case "board-fail":
				// Complete and fail screens return to MainMenu synchronously, with no interstitial
				// and no analytics event.
				SceneManager.LoadScene ("MainMenu");
				break;
		}
	}

	public void onTapOnFacebookShareOnLevelComplete()
	{	
		if(socialSharing == null)
			socialSharing = new SocialSharing ();
		// The quest credit follows the share call in every share handler, whatever the share's
		// result.
		socialSharing.FacebookShareLevelScore ();
        GameManager.instance.questOnShareOnSocialNetworks();
    }

    public void onTapOnFacebookShareOnShapeUnlocked()
    {
        if (socialSharing == null)
            socialSharing = new SocialSharing();
        socialSharing.FacebookShareShapeUnlocked();
        GameManager.instance.questOnShareOnSocialNetworks();
    }

    public void onTapOnFacebookShareOnQuestCompleted()
	{
		if(socialSharing == null)
			socialSharing = new SocialSharing ();
		// The shared quest comes from the controller of the active scene. In any other scene
		// nothing is shared, but the quest is still credited.
		if (SceneManager.GetActiveScene ().name == "MainMenu")
		{
			if (mainMenuController == null) {
				GameObject mmc = GameObject.FindGameObjectWithTag ("MainMenuController");
				mainMenuController = (MainMenuController)mmc.GetComponent (typeof(MainMenuController));
			}
			socialSharing.FacebookShareQuestCompleted (mainMenuController.getQuestShared());
		}
		else if (SceneManager.GetActiveScene ().name == "Board")
		{
			if (boardController == null) {
				GameObject board = GameObject.FindGameObjectWithTag ("Board");
				boardController = (BoardController)board.GetComponent (typeof(BoardController));
			}
			socialSharing.FacebookShareQuestCompleted (boardController.getQuestShared());
		}
        GameManager.instance.questOnShareOnSocialNetworks();
    }

	public void onTapOnTwitterShareOnLevelComplete()
	{
		if(socialSharing == null)
			socialSharing = new SocialSharing ();
		socialSharing.TwitterShareLevelScore ();
        GameManager.instance.questOnShareOnSocialNetworks();
    }

    public void onTapOnTwitterShareOnShapeUnlocked()
    {
        if (socialSharing == null)
            socialSharing = new SocialSharing();
        socialSharing.TwitterShareShapeUnlocked();
        GameManager.instance.questOnShareOnSocialNetworks();
    }

    public void onTapOnTwitterShareOnQuestCompleted()
	{
		if(socialSharing == null)
			socialSharing = new SocialSharing ();
		if (SceneManager.GetActiveScene ().name == "MainMenu")
		{
			if (mainMenuController == null) {
				GameObject mmc = GameObject.FindGameObjectWithTag ("MainMenuController");
				mainMenuController = (MainMenuController)mmc.GetComponent (typeof(MainMenuController));
			}
			socialSharing.TwitterShareQuestCompleted (mainMenuController.getQuestShared());
		}
		else if (SceneManager.GetActiveScene ().name == "Board")
		{
			if (boardController == null) {
				GameObject board = GameObject.FindGameObjectWithTag ("Board");
				boardController = (BoardController)board.GetComponent (typeof(BoardController));
			}
			socialSharing.TwitterShareQuestCompleted (boardController.getQuestShared());
		}
        GameManager.instance.questOnShareOnSocialNetworks();
    }

	public void onTapOnYesOnExitPopUp()
	{
        GameManager.instance.submitGoogleAnalytics(false, "ExitPopUp", "Tap", "Yes", 1);
        // Application.Quit has no effect in the Unity Editor, so this button does nothing there
        // apart from the analytics event.
        Application.Quit ();
	}

	public void onTapOnNoOnExitPopUp()
	{
        GameManager.instance.submitGoogleAnalytics(false, "ExitPopUp", "Tap", "No", 1);
        if (mainMenuController == null)
		{
			GameObject mmc = GameObject.FindGameObjectWithTag ("MainMenuController");
			mainMenuController = (MainMenuController)mmc.GetComponent (typeof(MainMenuController));
		}
		// Only the popup is closed; screen stays "packs".
		mainMenuController.exitPopUpClose ();
	}

	public void onTapOnCloseOnNotEnoughWorchysPopUp()
	{
		if (mainMenuController == null)
		{
			GameObject mmc = GameObject.FindGameObjectWithTag ("MainMenuController");
			mainMenuController = (MainMenuController)mmc.GetComponent (typeof(MainMenuController));
		}
		mainMenuController.notEnoughSoftCurrencyPopUpClose ();
	}

	public void getClickFromSalePack (string shopPackID)
	{
        GameManager.instance.submitGoogleAnalytics(false, "SingleItemSale", "Purchase", shopPackID, 1);
        // The analytics event is sent before the purchase starts, so it counts taps rather than
        // completed purchases.
        GameManager.instance.transactionPerformStoreItemPurchase (shopPackID);
    }

	public void onTapOnSpecialSaleIcon()
	{
        GameManager.instance.submitGoogleAnalytics(false, "SingleItemSale", "Open", "Button", 1);
        if (mainMenuController == null)
		{
			GameObject mmc = GameObject.FindGameObjectWithTag ("MainMenuController");
			mainMenuController = (MainMenuController)mmc.GetComponent (typeof(MainMenuController));
		}
		mainMenuController.onSingleItemSaleLaunch ();
	}

	public void onTapOnCloseSingleItemSalePopUp (string shopPackID)
	{
		// The close event is labelled by scene, and the popup is closed through that scene's
		// controller. Other scenes do nothing.
		if (SceneManager.GetActiveScene ().name == "MainMenu") 
		{
            GameManager.instance.submitGoogleAnalytics(false, "SingleItemSale", "CloseMainMenu", shopPackID, 1);
            if (mainMenuController == null) 
			{
				GameObject mmc = GameObject.FindGameObjectWithTag ("MainMenuController");
				mainMenuController = (MainMenuController)mmc.GetComponent (typeof(MainMenuController));
			}
			mainMenuController.onSingleItemSaleClose ();
		}
		else if (SceneManager.GetActiveScene ().name == "Board") 
		{
            GameManager.instance.submitGoogleAnalytics(false, "SingleItemSale", "CloseBoard", shopPackID, 1);
            if (boardController == null) 
			{
				GameObject board = GameObject.FindGameObjectWithTag ("Board");
				boardController = (BoardController)board.GetComponent (typeof(BoardController));
			}
			boardController.onSingleItemSaleClose ();
		}
	}

	public void onTapOnGetFreeCoinsMainMenu()
	{
		GameManager.instance.adsPresentRewardedVideoForHardCurrency ();
	}

	public void afterInterstitial()
	{
        // The grey curtain call runs even when actionAfterInterstitial is null or unmatched and no
        // scene loads.
        GameManager.instance.onLaunchGreyCurtain(false);
		switch (actionAfterInterstitial)
		{
			case "Board":
				SceneManager.LoadSceneAsync ("Board");
				break;
			case "MainMenu":
				SceneManager.LoadSceneAsync ("MainMenu");
				break;
		}
	}

	public void onTapOnClaimFromNotificationPanel()
	{
		if (mainMenuController == null)
		{
			GameObject mmc = GameObject.FindGameObjectWithTag ("MainMenuController");
			mainMenuController = (MainMenuController)mmc.GetComponent (typeof(MainMenuController));
		}
		mainMenuController.notificationPanelClose ();
	}

	public void onTapOnContinueFromMessagePanel()
	{
		if (mainMenuController == null)
		{
			GameObject mmc = GameObject.FindGameObjectWithTag ("MainMenuController");
			mainMenuController = (MainMenuController)mmc.GetComponent (typeof(MainMenuController));
		}
		mainMenuController.messagePanelClose ();
	}

	public void onTapOnCloseDailyRewards()
	{
		// Daily rewards close through the controller of the active scene; other scenes ignore the
		// tap.
		if (SceneManager.GetActiveScene().name == "MainMenu") 
		{
			if (mainMenuController == null)
			{
				GameObject mmc = GameObject.FindGameObjectWithTag ("MainMenuController");
				mainMenuController = (MainMenuController)mmc.GetComponent (typeof(MainMenuController));
			}
            mainMenuController.onDailyRewardClosed();
        } else if (SceneManager.GetActiveScene().name == "Board")
        {
            if (boardController == null)
            {
                GameObject board = GameObject.FindGameObjectWithTag("Board");
                boardController = (BoardController)board.GetComponent(typeof(BoardController));
            }
            boardController.onDailyRewardClosed();
        }
    }
    public void onTapOnTestLevels()
    {
        // Passes the fixed argument 2 to GameManager.testLevels on each tap.
        GameManager.instance.testLevels(2);
    }
}
