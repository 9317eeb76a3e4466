/*
 * Shows one tutorial panel at a time, queues the rest, and records each one as completed when its
 * panel is closed. Each play method either spawns its prefab under this object's parent and
 * records it as playing, or, if a tutorial is already playing, adds its step to a list used as a
 * queue. Closing a panel marks its step complete, destroys the instance and then drains the queue:
 * the playing step is reset, the step at the head is started, and if none starts the completion
 * event fires. init must run first, since it creates the queue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialController : MonoBehaviour {

	/// <summary>
	/// Prefabs set in the Unity inspector, one per step; each play method instantiates its own one.
	/// </summary>
	public GameObject tutorialMainMenuWelcomePrefab;
	public GameObject tutorialMainMenuAdsPrefab;
	public GameObject tutorialMainMenuQuestsPrefab;
	public GameObject tutorialMainMenuQuickPlayPrefab;

	public GameObject tutorialBoardArcadePrefab;
	public GameObject tutorialBoardDoubleLettersPrefab;
	public GameObject tutorialBoardHolesPrefab;
	public GameObject tutorialBoardManyBoardsPrefab;
	public GameObject tutorialBoardMovingShapesPrefab;
	public GameObject tutorialBoardNormal1Prefab;
	public GameObject tutorialBoardNormal2Prefab;
	public GameObject tutorialBoardNormal3Prefab;
	public GameObject tutorialBoardPowerUpsPrefab;
	public GameObject tutorialBoardRushPrefab;
	public GameObject tutorialBoardShufflePrefab;
	public GameObject tutorialBoardStaplersPrefab;

	/// <summary>
	/// Live instances spawned from the prefabs above; destroyTutorial uses them to remove the panel
	/// for a step. A field still refers to the destroyed object until that step is played again.
	/// </summary>
	GameObject tutorialMainMenuWelcome;
	GameObject tutorialMainMenuAds;
	GameObject tutorialMainMenuQuests;
	GameObject tutorialMainMenuQuickPlay;
	GameObject tutorialBoardArcade;
	GameObject tutorialBoardDoubleLetters;
	GameObject tutorialBoardHoles;
	GameObject tutorialBoardManyBoards;
	GameObject tutorialBoardMovingShapes;
	GameObject tutorialBoardNormal1;
	GameObject tutorialBoardNormal2;
	GameObject tutorialBoardNormal3;
	GameObject tutorialBoardPowerUps;
	GameObject tutorialBoardRush;
	GameObject tutorialBoardShuffle;
	GameObject tutorialBoardStaplers;

	/// <summary>
	/// Identifies each tutorial panel; None means no tutorial is on screen. TutorialPanel stores
	/// one of these so a closed panel can be matched to its step.
	/// </summary>
	public enum TutorialStep
	{
		None,
		MainMenuWelcome,
		MainMenuAds,
		MainMenuQuests,
		MainMenuQuickPlay,
		BoardArcade,
		BoardDoubleLetters,
		BoardHoles,
		BoardManyBoards,
		BoardMovingShapes,
		BoardNormal1,
		BoardNormal2,
		BoardNormal3,
		BoardPowerUps,
		BoardRush,
		BoardShuffle,
		BoardStaplers
	}

	/// <summary>
	/// The step whose panel is on screen, or None. Play methods set it and only init and
	/// processQueueOfTutorials reset it, so it stays set after a panel is closed until the queue is
	/// processed, which is what lets the chained calls in getClikFromCloseTutorial queue instead of
	/// start.
	/// </summary>
	TutorialStep playingTutorial;
	/// <summary>
	/// Pending steps in play order, head at index 0. Most play methods append, BoardNormal2 and
	/// BoardNormal3 prepend, and starting a step removes its first occurrence.
	/// </summary>
	List<TutorialStep> queueOfTutorials;

	public delegate void TutorialCompleted ();
	/// <summary>
	/// Raised by processQueueOfTutorials when the queue yields no further tutorial while the Board
	/// or MainMenu scene is active.
	/// </summary>
	public static event TutorialCompleted OnTutorialCompleted;

	/// <summary>
	/// Must be called before any play method except the welcome one, since those read or add to the
	/// queue created here. The controller's own object is deactivated, but panels are parented to
	/// its parent, not to it, so they are still shown.
	/// </summary>
	public void init() {
		playingTutorial = TutorialStep.None;
		queueOfTutorials = new List<TutorialStep>();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// True from the moment a panel is spawned until processQueueOfTutorials finds nothing else to
	/// start, including while a closed panel's step is being handled.
	/// </summary>
	public bool isTutorialPlaying() {
		return playingTutorial != TutorialStep.None;
	}

	/// <summary>
	/// Destroys the spawned instance for the given step; None matches no case and does nothing.
	/// </summary>
	public void destroyTutorial(TutorialStep tutorialToDestroy) {
		switch (tutorialToDestroy) {
			case TutorialStep.MainMenuWelcome:
				Destroy(tutorialMainMenuWelcome);
				break;
			case TutorialStep.MainMenuAds:
				Destroy(tutorialMainMenuAds);
				break;
			case TutorialStep.MainMenuQuests:
				Destroy(tutorialMainMenuQuests);
				break;
			case TutorialStep.MainMenuQuickPlay:
				Destroy(tutorialMainMenuQuickPlay);
				break;
			case TutorialStep.BoardArcade:
				Destroy(tutorialBoardArcade);
				break;
			case TutorialStep.BoardDoubleLetters:
				Destroy(tutorialBoardDoubleLetters);
				break;
			case TutorialStep.BoardHoles:
				Destroy(tutorialBoardHoles);
				break;
			case TutorialStep.BoardManyBoards:
				Destroy(tutorialBoardManyBoards);
				break;
			case TutorialStep.BoardMovingShapes:
				Destroy(tutorialBoardMovingShapes);
				break;
			case TutorialStep.BoardNormal1:
				Destroy(tutorialBoardNormal1);
				break;
			case TutorialStep.BoardNormal2:
				Destroy(tutorialBoardNormal2);
				break;
			case TutorialStep.BoardNormal3:
				Destroy(tutorialBoardNormal3);
				break;
			case TutorialStep.BoardPowerUps:
				Destroy(tutorialBoardPowerUps);
				break;
			case TutorialStep.BoardRush:
				Destroy(tutorialBoardRush);
				break;
			case TutorialStep.BoardShuffle:
				Destroy(tutorialBoardShuffle);
				break;
			case TutorialStep.BoardStaplers:
				Destroy(tutorialBoardStaplers);
				break;
		}
	}

	/// <summary>
	/// Unlike the other play methods, this one has no busy check and no queue handling: it always
	/// spawns the welcome panel and sets it as playing, replacing any current step.
	/// </summary>
	public void playMainMenuWelcomeTutorial () {
		GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "MainMenuWelcome", "Step1", 1);
		playingTutorial = TutorialStep.MainMenuWelcome;
		tutorialMainMenuWelcome = Instantiate(tutorialMainMenuWelcomePrefab);
		// Passing false keeps the prefab's local position, rotation and scale relative to the new
		// parent rather than preserving its world placement.
		tutorialMainMenuWelcome.transform.SetParent(transform.parent.transform, false);
		// The element is first hidden with the flag true and then shown with false, so the panel
		// starts from its hidden state before its show runs.
		tutorialMainMenuWelcome.GetComponent<DoozyUI.UIElement>().Hide(true);
		tutorialMainMenuWelcome.GetComponent<DoozyUI.UIElement>().Show(false);
	}

	/// <summary>
	/// If another tutorial is on screen, the step is appended to the queue and the method returns
	/// without spawning anything; processQueueOfTutorials calls it again once the step reaches the
	/// head.
	/// </summary>
	public void playMainMenuAdsTutorial () {
		if (playingTutorial != TutorialStep.None) {
			queueOfTutorials.Add(TutorialStep.MainMenuAds);
			return;
		}
		GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "MainMenuAds", "Step1", 1);
		playingTutorial = TutorialStep.MainMenuAds;
		tutorialMainMenuAds = Instantiate(tutorialMainMenuAdsPrefab);
		tutorialMainMenuAds.transform.SetParent(transform.parent.transform, false);
		tutorialMainMenuAds.GetComponent<DoozyUI.UIElement>().Hide(true);
		tutorialMainMenuAds.GetComponent<DoozyUI.UIElement>().Show(false);
		// Removes the first occurrence of this step from the queue, which dequeues it when it was
		// started from the head. If the same step was queued twice, one entry stays behind.
		removeQueueOfTutorials(playingTutorial);
	}

	public void playMainMenuQuestsTutorial () {
		if (playingTutorial != TutorialStep.None) {
			queueOfTutorials.Add(TutorialStep.MainMenuQuests);
			return;
		}
		GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "MainMenuQuests", "Step1", 1);
		playingTutorial = TutorialStep.MainMenuQuests;
		tutorialMainMenuQuests = Instantiate(tutorialMainMenuQuestsPrefab);
		tutorialMainMenuQuests.transform.SetParent(transform.parent.transform, false);
		tutorialMainMenuQuests.GetComponent<DoozyUI.UIElement>().Hide(true);
		tutorialMainMenuQuests.GetComponent<DoozyUI.UIElement>().Show(false);
		removeQueueOfTutorials(playingTutorial);
	}

	public void playMainMenuQuickPlayTutorial () {
		if (playingTutorial != TutorialStep.None) {
			queueOfTutorials.Add(TutorialStep.MainMenuQuickPlay);
			return;
		}
		GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "MainMenuQuickPlay", "Step1", 1);
        playingTutorial = TutorialStep.MainMenuQuickPlay;
		tutorialMainMenuQuickPlay = Instantiate(tutorialMainMenuQuickPlayPrefab);
		tutorialMainMenuQuickPlay.transform.SetParent(transform.parent.transform, false);
		tutorialMainMenuQuickPlay.GetComponent<DoozyUI.UIElement>().Hide(true);
		tutorialMainMenuQuickPlay.GetComponent<DoozyUI.UIElement>().Show(false);
		removeQueueOfTutorials(playingTutorial);
	}

	public void playBoardArcadeTutorial () {
		if (playingTutorial != TutorialStep.None) {
			queueOfTutorials.Add(TutorialStep.BoardArcade);
			return;
		}
		GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "BoardArcade", "Step1", 1);
        playingTutorial = TutorialStep.BoardArcade;
		tutorialBoardArcade = Instantiate(tutorialBoardArcadePrefab);
		tutorialBoardArcade.transform.SetParent(transform.parent.transform, false);
		tutorialBoardArcade.GetComponent<DoozyUI.UIElement>().Hide(true);
		tutorialBoardArcade.GetComponent<DoozyUI.UIElement>().Show(false);
		removeQueueOfTutorials(playingTutorial);
	}

	public void playBoardDoubleLettersTutorial () {
		if (playingTutorial != TutorialStep.None) {
			queueOfTutorials.Add(TutorialStep.BoardDoubleLetters);
			return;
		}
		GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "BoardDoubleLetters", "Step1", 1);
        playingTutorial = TutorialStep.BoardDoubleLetters;
		tutorialBoardDoubleLetters = Instantiate(tutorialBoardDoubleLettersPrefab);
		tutorialBoardDoubleLetters.transform.SetParent(transform.parent.transform, false);
		tutorialBoardDoubleLetters.GetComponent<DoozyUI.UIElement>().Hide(true);
		tutorialBoardDoubleLetters.GetComponent<DoozyUI.UIElement>().Show(false);
		removeQueueOfTutorials(playingTutorial);
	}

	public void playBoardHolesTutorial () {
		if (playingTutorial != TutorialStep.None) {
			queueOfTutorials.Add(TutorialStep.BoardHoles);
			return;
		}
		GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "BoardHoles", "Step1", 1);
		playingTutorial = TutorialStep.BoardHoles;
		tutorialBoardHoles = Instantiate(tutorialBoardHolesPrefab);
		tutorialBoardHoles.transform.SetParent(transform.parent.transform, false);
		tutorialBoardHoles.GetComponent<DoozyUI.UIElement>().Hide(true);
		tutorialBoardHoles.GetComponent<DoozyUI.UIElement>().Show(false);
		removeQueueOfTutorials(playingTutorial);
	}

	public void playBoardManyBoardsTutorial () {
		if (playingTutorial != TutorialStep.None) {
			queueOfTutorials.Add(TutorialStep.BoardManyBoards);
			return;
		}
		GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "BoardManyBoards", "Step1", 1);
		playingTutorial = TutorialStep.BoardManyBoards;
		tutorialBoardManyBoards = Instantiate(tutorialBoardManyBoardsPrefab);
		tutorialBoardManyBoards.transform.SetParent(transform.parent.transform, false);
		tutorialBoardManyBoards.GetComponent<DoozyUI.UIElement>().Hide(true);
		tutorialBoardManyBoards.GetComponent<DoozyUI.UIElement>().Show(false);
		removeQueueOfTutorials(playingTutorial);
	}

	public void playBoardMovingShapesTutorial () {
		if (playingTutorial != TutorialStep.None) {
			queueOfTutorials.Add(TutorialStep.BoardMovingShapes);
			return;
		}
		GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "BoardMovingShapes", "Step1", 1);
		playingTutorial = TutorialStep.BoardMovingShapes;
		tutorialBoardMovingShapes = Instantiate(tutorialBoardMovingShapesPrefab);
		tutorialBoardMovingShapes.transform.SetParent(transform.parent.transform, false);
		tutorialBoardMovingShapes.GetComponent<DoozyUI.UIElement>().Hide(true);
		tutorialBoardMovingShapes.GetComponent<DoozyUI.UIElement>().Show(false);
		removeQueueOfTutorials(playingTutorial);
	}

	public void playBoardNormal1Tutorial () {
		if (playingTutorial != TutorialStep.None) {
			queueOfTutorials.Add(TutorialStep.BoardNormal1);
			return;
		}
		GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "BoardNormal", "Step1", 1);
		playingTutorial = TutorialStep.BoardNormal1;
		tutorialBoardNormal1 = Instantiate(tutorialBoardNormal1Prefab);
		tutorialBoardNormal1.transform.SetParent(transform.parent.transform, false);
		tutorialBoardNormal1.GetComponent<DoozyUI.UIElement>().Hide(true);
		tutorialBoardNormal1.GetComponent<DoozyUI.UIElement>().Show(false);
		removeQueueOfTutorials(playingTutorial);
	}

	/// <summary>
	/// Inserted at the head rather than appended, so the Normal steps run back to back ahead of
	/// anything else queued. Example: closing BoardNormal1 with [BoardRush] queued calls this while
	/// playingTutorial is still BoardNormal1, giving [BoardNormal2, BoardRush];
	/// processQueueOfTutorials then starts BoardNormal2 and the queue is back to [BoardRush].
	/// </summary>
	public void playBoardNormal2Tutorial () {
		if (playingTutorial != TutorialStep.None) {
			queueOfTutorials.Insert(0, TutorialStep.BoardNormal2);
			return;
		}
		GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "BoardNormal", "Step2", 1);
		playingTutorial = TutorialStep.BoardNormal2;
		tutorialBoardNormal2 = Instantiate(tutorialBoardNormal2Prefab);
		tutorialBoardNormal2.transform.SetParent(transform.parent.transform, false);
		tutorialBoardNormal2.GetComponent<DoozyUI.UIElement>().Hide(true);
		tutorialBoardNormal2.GetComponent<DoozyUI.UIElement>().Show(false);
		removeQueueOfTutorials(playingTutorial);
	}

	/// <summary>
	/// Same head insertion as BoardNormal2, used when BoardNormal2 closes, so BoardNormal3 follows
	/// it directly.
	/// </summary>
	public void playBoardNormal3Tutorial () {
		if (playingTutorial != TutorialStep.None) {
			queueOfTutorials.Insert(0, TutorialStep.BoardNormal3);
			return;
		}
		GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "BoardNormal", "Step3", 1);
		playingTutorial = TutorialStep.BoardNormal3;
		tutorialBoardNormal3 = Instantiate(tutorialBoardNormal3Prefab);
		tutorialBoardNormal3.transform.SetParent(transform.parent.transform, false);
		tutorialBoardNormal3.GetComponent<DoozyUI.UIElement>().Hide(true);
		tutorialBoardNormal3.GetComponent<DoozyUI.UIElement>().Show(false);
		removeQueueOfTutorials(playingTutorial);
	}

	public void playBoardPowerUpsTutorial () {
		if (playingTutorial != TutorialStep.None) {
			queueOfTutorials.Add(TutorialStep.BoardPowerUps);
			return;
		}
		GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "BoardPowerUps", "Step1", 1);
		playingTutorial = TutorialStep.BoardPowerUps;
		tutorialBoardPowerUps = Instantiate(tutorialBoardPowerUpsPrefab);
		tutorialBoardPowerUps.transform.SetParent(transform.parent.transform, false);
		tutorialBoardPowerUps.GetComponent<DoozyUI.UIElement>().Hide(true);
		tutorialBoardPowerUps.GetComponent<DoozyUI.UIElement>().Show(false);
		removeQueueOfTutorials(playingTutorial);
	}

	public void playBoardRushTutorial () {
		if (playingTutorial != TutorialStep.None) {
			queueOfTutorials.Add(TutorialStep.BoardRush);
			return;
		}
		GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "BoardRush", "Step3", 1);
		playingTutorial = TutorialStep.BoardRush;
		tutorialBoardRush = Instantiate(tutorialBoardRushPrefab);
		tutorialBoardRush.transform.SetParent(transform.parent.transform, false);
		tutorialBoardRush.GetComponent<DoozyUI.UIElement>().Hide(true);
		tutorialBoardRush.GetComponent<DoozyUI.UIElement>().Show(false);
		removeQueueOfTutorials(playingTutorial);
	}

	public void playBoardShuffleTutorial () {
		if (playingTutorial != TutorialStep.None) {
			queueOfTutorials.Add(TutorialStep.BoardShuffle);
			return;
		}
		GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "BoardShuffle", "Step1", 1);
		playingTutorial = TutorialStep.BoardShuffle;
		tutorialBoardShuffle = Instantiate(tutorialBoardShufflePrefab);
		tutorialBoardShuffle.transform.SetParent(transform.parent.transform, false);
		tutorialBoardShuffle.GetComponent<DoozyUI.UIElement>().Hide(true);
		tutorialBoardShuffle.GetComponent<DoozyUI.UIElement>().Show(false);
		removeQueueOfTutorials(playingTutorial);
	}

	public void playBoardStaplersTutorial () {
		if (playingTutorial != TutorialStep.None) {
			queueOfTutorials.Add(TutorialStep.BoardStaplers);
			return;
		}
		GameManager.instance.submitGoogleAnalytics(false, "Tutorial", "BoardStaplers", "Step1", 1);
		playingTutorial = TutorialStep.BoardStaplers;
		tutorialBoardStaplers = Instantiate(tutorialBoardStaplersPrefab);
		tutorialBoardStaplers.transform.SetParent(transform.parent.transform, false);
		tutorialBoardStaplers.GetComponent<DoozyUI.UIElement>().Hide(true);
		tutorialBoardStaplers.GetComponent<DoozyUI.UIElement>().Show(false);
		removeQueueOfTutorials(playingTutorial);
	}

	/// <summary>
	/// Looks up the main menu controller by tag and has it redraw its balances; called once the
	/// last queued tutorial closes in the MainMenu scene.
	/// </summary>
	void paintBalances(){
		GameManager.instance.debugEvents ("Entra en paint balances");
		GameObject cont = GameObject.FindGameObjectWithTag ("MainMenuController");
		MainMenuController mainController = (MainMenuController) cont.GetComponent (typeof(MainMenuController));
		mainController.updateMainMenuBalances ();

	}

	/// <summary>
	/// Does nothing when the queue is missing or does not hold the step.
	/// </summary>
	void removeQueueOfTutorials(TutorialStep tutorialToRemove) {
		if (queueOfTutorials != null && queueOfTutorials.Contains(tutorialToRemove)) {
			queueOfTutorials.Remove(tutorialToRemove);
		}
	}

	/// <summary>
	/// Resetting to None first is what makes the play method called below start its tutorial
	/// instead of queueing it again.
	/// </summary>
	void processQueueOfTutorials() {
		playingTutorial = TutorialStep.None;

		if (queueOfTutorials.Count > 0) {
			// Only the head is read; it is removed by the play method it triggers, not here. At
			// most one of the checks below matches.
			var tutorial = queueOfTutorials[0];
			if (tutorial == TutorialStep.MainMenuWelcome) {
				playMainMenuWelcomeTutorial();
			}
			if (tutorial == TutorialStep.MainMenuAds) {
				playMainMenuAdsTutorial();
			}
			if (tutorial == TutorialStep.MainMenuQuests) {
				playMainMenuQuestsTutorial();
			}
			if (tutorial == TutorialStep.MainMenuQuickPlay) {
				playMainMenuQuickPlayTutorial();
			}
			if (tutorial == TutorialStep.BoardArcade) {
				playBoardArcadeTutorial();
			}
			if (tutorial == TutorialStep.BoardDoubleLetters) {
				playBoardDoubleLettersTutorial();
			}
			if (tutorial == TutorialStep.BoardHoles) {
				playBoardHolesTutorial();
			}
			if (tutorial == TutorialStep.BoardManyBoards) {
				playBoardManyBoardsTutorial();
			}
			if (tutorial == TutorialStep.BoardMovingShapes) {
				playBoardMovingShapesTutorial();
			}
			if (tutorial == TutorialStep.BoardNormal1) {
				playBoardNormal1Tutorial();
			}
			if (tutorial == TutorialStep.BoardNormal2) {
				playBoardNormal2Tutorial();
			}
			if (tutorial == TutorialStep.BoardNormal3) {
				playBoardNormal3Tutorial();
			}
			if (tutorial == TutorialStep.BoardPowerUps) {
				playBoardPowerUpsTutorial();
			}
			if (tutorial == TutorialStep.BoardRush) {
				playBoardRushTutorial();
			}
			if (tutorial == TutorialStep.BoardShuffle) {
				playBoardShuffleTutorial();
			}
			if (tutorial == TutorialStep.BoardStaplers) {
				playBoardStaplersTutorial();
			}
		}

		// Still None means nothing was started from the queue, so the run of tutorials is over.
		// The event fires only in the Board and MainMenu scenes, and the main menu also refreshes
		// its balances.
		if (playingTutorial == TutorialStep.None) {
			if(SceneManager.GetActiveScene().name == "Board")
			{
				OnTutorialCompleted();
			}
			if(SceneManager.GetActiveScene().name == "MainMenu")
			{
				OnTutorialCompleted();
				paintBalances();
			}
		}
	}

	/// <summary>
	/// Handles the close of a panel for the given step: records completion through GameManager,
	/// destroys the panel instance, runs any follow-up for that step, and finally processes the
	/// queue. playingTutorial still holds the closed step during the switch.
	/// </summary>
	public void getClikFromCloseTutorial(TutorialStep step) {
		switch (step) {
			case TutorialStep.MainMenuWelcome:
				GameManager.instance.playerSetTutorialMainMenuCompleted();
				destroyTutorial(step);
				break;
			case TutorialStep.MainMenuAds:
				GameManager.instance.playerSetTutorialMainMenuAdsCompleted();
				destroyTutorial(step);
				break;
			case TutorialStep.MainMenuQuests:
				GameManager.instance.playerSetTutorialMainMenuQuestsCompleted();
				destroyTutorial(step);
                break;
			case TutorialStep.MainMenuQuickPlay:
				GameManager.instance.playerSetTutorialMainMenuQuickPlayCompleted();
				destroyTutorial(step);

				// After the quick-play tutorial closes, if a current level was stored, the saved
				// string is parsed as an int and the UI manager opens that level. This runs before
				// the queue is processed, so any queued tutorial is started afterwards.
				if(ZPlayerPrefs.HasKey("board_current_levelInformation")){
					GameObject controller = GameObject.FindGameObjectWithTag("UIManager");
					UIManager uiManager = (UIManager) controller.GetComponent(typeof(UIManager));
					uiManager.getClickFromLevel(int.Parse(ZPlayerPrefs.GetString("board_current_levelInformation")));
				}
				break;
			case TutorialStep.BoardArcade:
				GameManager.instance.playerSetTutorialBoardArcadeCompleted();
				destroyTutorial(step);
                break;
			case TutorialStep.BoardDoubleLetters:
				GameManager.instance.playerSetTutorialBoardDoubleLettersCompleted();
				destroyTutorial(step);
                break;
			case TutorialStep.BoardHoles:
				GameManager.instance.playerSetTutorialBoardHolesCompleted();
				destroyTutorial(step);
				break;
			case TutorialStep.BoardManyBoards:
				GameManager.instance.playerSetTutorialBoardManyBoardsCompleted();
				destroyTutorial(step);
                break;
			case TutorialStep.BoardMovingShapes:
				GameManager.instance.playerSetTutorialBoardMovingShapesCompleted();
				destroyTutorial(step);
				break;
			case TutorialStep.BoardNormal1:
				GameManager.instance.playerSetTutorialBoardNormal1Completed();
				destroyTutorial(step);
                // Called while playingTutorial is still BoardNormal1, so BoardNormal2 goes to the
                // head of the queue and is started by processQueueOfTutorials below.
                playBoardNormal2Tutorial();
                break;
			case TutorialStep.BoardNormal2:
				GameManager.instance.playerSetTutorialBoardNormal2Completed();
				destroyTutorial(step);
                playBoardNormal3Tutorial();
                break;
			case TutorialStep.BoardNormal3:
				GameManager.instance.playerSetTutorialBoardNormal3Completed();
				destroyTutorial(step);
				break;
			case TutorialStep.BoardPowerUps:
				GameManager.instance.playerSetTutorialBoardPowerUpsCompleted();
				destroyTutorial(step);
				break;
			case TutorialStep.BoardRush:
				GameManager.instance.playerSetTutorialBoardRushCompleted();
				destroyTutorial(step);
				break;
			case TutorialStep.BoardShuffle:
				GameManager.instance.playerSetTutorialBoardShuffleCompleted();
				destroyTutorial(step);
                break;
			case TutorialStep.BoardStaplers:
				GameManager.instance.playerSetTutorialBoardStaplersCompleted();
				destroyTutorial(step);
                break;
		}

		// Runs for every step, including the chained Normal cases, and is the only place here that
		// clears playingTutorial after a close.
		processQueueOfTutorials();
	}
}
