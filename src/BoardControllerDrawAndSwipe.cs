/*
 * Runs a word-search board. It builds a grid of letter objects, picks an image candidate, asks a
 * BoardCreator to place words in the grid and lays the letters out inside the board area. Touch
 * drags become straight-line selections whose letters are checked against the words still to find.
 * A found word moves from wordsNotFound to wordsFound; then, by level type, the board is
 * reshuffled (shuffle), regenerated with the next queued word count (manyBoards, arcade) or the
 * picture's blur level is raised (rush). Progress goes to ZPlayerPrefs under board_current_* keys,
 * and the constructor restores it when the saved level ID matches. Otherwise onBeforeLevelStart
 * builds a fresh board and places rocks and shapes, and onLevelStart shows and starts them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// Plain class, not a component. It works through the scene objects handed to its constructor and
/// through Unity statics such as Object.Instantiate and GameObject.FindGameObjectWithTag, so it has
/// no Update loop and acts only when its public methods are called.
/// </summary>
public class BoardControllerDrawAndSwipe {
  private BoardControllerPuzzle boardControllerPuzzle;
  private BoardCreator boardCreator;
  /// <summary>
  /// Pool of image candidates not yet tried for the next board. generateCandidateListForBoard fills
  /// it, and createTheBoard removes each candidate it tries, whether or not the board was built
  /// with it.
  /// </summary>
  private List<BoardImageController.ImageAndHiddenObjectCandidates> candidateList;

  /// <summary>
  /// Letter grid sized [getPX(), getPY()]. It shares its layout with the BoardCreator string matrix
  /// and with the saved grid string. The swipe code indexes it as board[col, row], so "col" runs
  /// along the PX axis and "row" along the PY axis.
  /// </summary>
  private BoardLetter[,] board;
  private GameObject boardArea;
  /// <summary>
  /// Image currently shown, with its hidden object candidates. saveHiddenObject searches that
  /// candidate list, and drawImage reads the image ID from it.
  /// </summary>
  private BoardImageController.ImageAndHiddenObjectCandidates candidate;
  private List<BoardWordToFind> words;
  /// <summary>
  /// Texts still to find on the current board. The hidden object word is not included. deleteWord
  /// removes entries, and createTheBoard or loadFromMemory refills the list.
  /// </summary>
  private List<string> wordsNotFound;
  /// <summary>
  /// Texts found so far in the whole level, across every regenerated board. The quota checks
  /// compare its Count with getNumberOfWordsToFind.
  /// </summary>
  private List<string> wordsFound;
  private BoardWordToFind hiddenObject;
  private string hiddenObjectWord;
  /// <summary>
  /// When true, the hidden object word is left out of isValidWord and
  /// getWordsNotFoundIncludingHiddenObject, and createTheBoard skips setting it up.
  /// </summary>
  private bool hiddenObjectFound;

  private GameObject pictureArea;

  private GameObject letterPrefab;

  private Level level;

  /// <summary>
  /// -1 in initialRow or initialCol means no drag is in progress. letterSelected sets both on the
  /// first touched letter, and letterReleased puts them back to -1.
  /// </summary>
  private int initialRow = -1;
  private int initialCol = -1;
  private GameObject selectorPrefab;
  private GameObject selectorContainer;
  /// <summary>
  /// Selector bar of the drag in progress. letterReleased sets it to null, which leaves the
  /// finished bar under selectorContainer, so the next touch creates a new one.
  /// </summary>
  private GameObject selector;
  private BoardSelectedWordBar selectedWordBar;
  /// <summary>
  /// Letters under the current drag, rebuilt by lookForCombination on each accepted move. The found
  /// and failed animations read the list and then clear it.
  /// </summary>
  private List<BoardLetter> listOfSwypeLetters ;
  /// <summary>
  /// Set by onWordFoundForManyBoards when a fresh board replaces the old one. The next release that
  /// reaches the animation branch resets it and clears the swiped letters instead of animating
  /// them.
  /// </summary>
  private bool skipFoundAnimation ;
  /// <summary>
  /// Image IDs used by this level, in the order they were shown. The last entry is the image on
  /// screen, and the loading code relies on that.
  /// </summary>
  private List<string> imagesUsedInThisLevel;
  /// <summary>
  /// Queue of word counts, one per board; entry [0] is the count for the board being built.
  /// manyBoards fills it from the level config; arcade holds one 1 for each word.
  /// </summary>
  private List<int> configOfDifficulttiesForManyBoards;
  private List<int> configOfDifficulttiesForArcade;

  private GameObject jumpingRockPrefab;
  private List<BoardJumpingRock> jumpingRocks;

  private GameObject movingShapePrefab;
  private List<BoardMovingShape> movingShapes;

  /// <summary>
  /// Stores the scene references, creates the PX × PY letter objects with a "_" placeholder and
  /// then picks a path. With no matching save, it prepares the difficulty queues and leaves board
  /// creation to onBeforeLevelStart. With a matching save, it restores the level through
  /// loadFromMemory.
  /// </summary>
  public BoardControllerDrawAndSwipe(BoardControllerPuzzle boardControllerPuzzleParam, Level levelParam, GameObject boardAreaParam, GameObject pictureAreaParam, GameObject selectedWordBarParam, GameObject selectorPrefabParam, GameObject letterPrefabParam, GameObject jumpingRockPrefabParam, GameObject movingShapePrefabParam) {
    level = levelParam;
    boardControllerPuzzle = boardControllerPuzzleParam;
    boardArea = boardAreaParam;
    pictureArea = pictureAreaParam;
    selectedWordBar = selectedWordBarParam.GetComponent<BoardSelectedWordBar>();
    selectorPrefab = selectorPrefabParam;
    letterPrefab = letterPrefabParam;
    jumpingRockPrefab = jumpingRockPrefabParam;
    movingShapePrefab = movingShapePrefabParam;

    // The tutorial level gets a scripted save written over any existing one. The saved ID then
    // matches, so the load branch below restores the tutorial grid.
    if (!GameManager.instance.playerIsTutorialBoardNormalCompleted() && level.getLevelID() == GameManager.instance.playerGetLevelIdForTutorial()) {
      loadLevelForNormalTutorial();
    }

    boardCreator = new BoardCreator(level);
    selectedWordBar.setWordToDisplay(string.Empty);
    jumpingRocks = null;
    movingShapes = null;

    words = new List<BoardWordToFind>();
    wordsNotFound = new List<string>();
    wordsFound = new List<string>();
    listOfSwypeLetters = new List<BoardLetter>();
    hiddenObject = new BoardWordToFind();
    imagesUsedInThisLevel = new List<string>();
    candidateList = new List<BoardImageController.ImageAndHiddenObjectCandidates>();

    // A rush picture starts at blur level 0. onWordFoundForRush then sets the level to found /
    // total, which reaches 1.0 when every word is found.
    if (level.getTypeBoard() == Level.LevelType.rush) {
      pictureArea.GetComponent<BoardImagePanel>().setBlurLevel(0.0f);
    }

    // Row j=0 is laid out at the top by drawBoard. The "_" values are placeholders until drawBoard
    // or loadFromMemory writes real letters into the same objects.
    board = new BoardLetter[level.getPX(), level.getPY()];
    for (int i = 0; i < level.getPX(); i++) {
      for (int j = 0; j < level.getPY(); j++) {
        GameObject letter = Object.Instantiate(letterPrefab) as GameObject;
        letter.transform.SetParent(boardArea.transform, false);
        BoardLetter boardLetter = letter.GetComponent(typeof(BoardLetter)) as BoardLetter;
        board[i, j] = boardLetter;
        board[i, j].initialSetup(i, j, "_", boardControllerPuzzle);
      }
    }
    // Selector bars are parented here, under the board area. Their start positions are then in the
    // same local space as the letters' localPosition they are placed from.
    selectorContainer = new GameObject();
    selectorContainer.transform.SetParent(boardArea.transform, false);
    selectorContainer.name = "SelectorContainer";

	// These queues are created only for their own level types. Every later use is guarded by the
	// same type check, so the other types keep them null.
	if (level.getTypeBoard() == Level.LevelType.manyBoards) {
      configOfDifficulttiesForManyBoards = new List<int>();

    } else if (level.getTypeBoard() == Level.LevelType.arcade) {
      configOfDifficulttiesForArcade = new List<int>();
    }

    // The saved ID is written with ToString("00000"), so level 1203 is stored as "01203" and
    // int.Parse reads it back as 1203. A missing key or a different ID means a fresh level.
    if (!ZPlayerPrefs.HasKey("board_current_levelInformation") || !(level.getLevelID() == int.Parse(ZPlayerPrefs.GetString("board_current_levelInformation")))) {
      if (level.getTypeBoard() == Level.LevelType.manyBoards) {
        configureDifficultiesForManyBoards();
      } else if (level.getTypeBoard() == Level.LevelType.arcade) {
        configureDifficultiesForArcade();
      }
      // A fresh level starts with the hidden object marked found, so createTheBoard does not set
      // one up.
      hiddenObjectFound = true;
    } else {
      // If restoring fails, the save is removed and the Board scene is reloaded behind the grey
      // curtain, so the next construction takes the fresh-level path.
      if (!loadFromMemory()) {
        deleteSavedLevel();
        GameManager.instance.onLaunchGreyCurtain(false);
        SceneManager.LoadSceneAsync("Board");
      }
    }
  }

  /// <summary>
  /// Builds one board. It fills candidateList for the head word count, tries candidates at random
  /// with BoardCreator until one succeeds, rebuilds the word lists from the placed positions, then
  /// draws the grid and image. manyBoards and arcade call it again each time a board is cleared.
  /// </summary>
  private void createTheBoard() {
    if (level.getTypeBoard() == Level.LevelType.manyBoards) {
      // An empty queue falls back to the number of words still not found. This path matters after
      // loading, because loadLevelProcessInformation removes the head even when it is the last
      // entry.
      if (configOfDifficulttiesForManyBoards.Count <= 0) {
        configOfDifficulttiesForManyBoards.Add(wordsNotFound.Count);
      }
      try { 
        generateCandidateListForBoard(false, configOfDifficulttiesForManyBoards[0]);
      } catch (System.Exception e) {
        if (wordsNotFound.Count > 0) {
          configOfDifficulttiesForManyBoards[0] = wordsNotFound.Count;
        } else {
          configOfDifficulttiesForManyBoards[0] = 1;
        }
  			generateCandidateListForBoard(false, configOfDifficulttiesForManyBoards[0]);
  			Fabric.Crashlytics.Crashlytics.RecordCustomException("board", "createBoardManyBoards", e.Message);
      }
    } else if (level.getTypeBoard() == Level.LevelType.arcade) {
      if (configOfDifficulttiesForArcade.Count <= 0) {
        configOfDifficulttiesForArcade.Add(1);
      }
  		try {
  			generateCandidateListForBoard(false, configOfDifficulttiesForArcade[0]);
  		} catch (System.Exception e) {
        // Arcade appends another 1 and retries with the unchanged head, then records the
        // exception.
        configOfDifficulttiesForArcade.Add(1);
  			generateCandidateListForBoard(false, configOfDifficulttiesForArcade[0]); 
  			Fabric.Crashlytics.Crashlytics.RecordCustomException("board", "createBoardArcade", e.Message);
  		}

    } else {
      generateCandidateListForBoard(false);
    }

    bool boardIsCreated = false;
    // Each tried candidate is removed, so the loop ends either with a built board or with an empty
    // pool.
    while (candidateList.Count > 0 && !boardIsCreated) {
      candidate = candidateList[Random.Range(0, candidateList.Count)];

      if (level.getTypeBoard() == Level.LevelType.manyBoards) {
  			boardIsCreated = boardCreator.boardGeneratorInit(candidate, configOfDifficulttiesForManyBoards[0]);
  		} else if (level.getTypeBoard() == Level.LevelType.arcade) {
  			boardIsCreated = boardCreator.boardGeneratorInit(candidate, configOfDifficulttiesForArcade[0]);
  		} else {
  			boardIsCreated = boardCreator.boardGeneratorInit(candidate);
  		}

      candidateList.Remove(candidate);
    }
    // If every candidate failed, the failure is counted and the whole method recurses,
    // regenerating candidates, up to five tries in a row; after that the player goes back to the
    // main menu. A success or the way back resets the counter.
    if (!boardIsCreated) {
			GameManager.instance.submitGoogleAnalytics(false, "error", "BoardControllerDrawAndSwipe", "initBoard at " + level.getLevelID().ToString("00000"), 1);
			GameManager.instance.levelAddTriesToGenerateLevel(1);
      if (GameManager.instance.levelGetTriesToGenerateLevel() < 5) {
        createTheBoard();
      } else {
        GameManager.instance.levelResetTriesToGenerateLevel();
        SceneManager.LoadScene("MainMenu");
      }
    } else {
      GameManager.instance.levelResetTriesToGenerateLevel();
      // The head is dropped only while another entry follows, so the last count is reused by later
      // boards. For example, [3,2] becomes [2] after the first board and stays [2] after the
      // second.
      if (level.getTypeBoard() == Level.LevelType.manyBoards && configOfDifficulttiesForManyBoards.Count > 1) {
        if (configOfDifficulttiesForManyBoards.Count > 0) {
          configOfDifficulttiesForManyBoards.RemoveAt(0);
        }
      } else if (level.getTypeBoard() == Level.LevelType.arcade && configOfDifficulttiesForArcade.Count > 1) {
        if (configOfDifficulttiesForArcade.Count > 0) {
          configOfDifficulttiesForArcade.RemoveAt(0);
        }
      }

      // Appended before drawImage, so the image just chosen becomes the last entry that saves and
      // loads treat as current.
      imagesUsedInThisLevel.Add(candidate.boardImageCandidate.getImageID());

      // Word lists are rebuilt from the creator's positions. A null position is reported and
      // skipped, so it never becomes a word to find.
      wordsNotFound.Clear();
      words.Clear();
      List<BoardCreator.WordPosition> listOfWordPositions = boardCreator.getListOfWordPositions();
      foreach (BoardCreator.WordPosition wordPosition in listOfWordPositions) {
        if (wordPosition == null) {
          GameManager.instance.submitGoogleAnalytics(false, "error", "BoardControllerDrawAndSwipe", "WordPosition at " + level.getLevelID().ToString("00000"), 1);
          continue;
        }
        BoardWordToFind word = new BoardWordToFind();
        word.initialSetup(wordPosition);
        wordsNotFound.Add(wordPosition.getValue());
        words.Add(word);
      }

      if (!hiddenObjectFound) {
        hiddenObject.initialSetup(boardCreator.getHiddenObjectPosition());
        hiddenObjectWord = hiddenObject.getValue();
      }

      drawBoard();
      drawImage();

      // "0" means the level has no double letters. Otherwise the config is a ';' list with one
      // entry per double letter.
      if (level.getConfigOfDoubleLetters() != "0") {
        setUpDoubleLetters();
      }


      // When progress already exists, as on a regenerated manyBoards or arcade board, the new grid
      // is saved at once. Before the first find, saving waits for saveInitialConfig.
      if (wordsFound.Count > 0) {
        saveBoardGrid();
        if (level.getConfigOfDoubleLetters() != "0") {
          saveDoubleLetters();
        }
      }
    }
  }

  /// <summary>
  /// Reshuffles the words still to find into new positions in the same grid objects. It then
  /// refreshes word positions, double letters and rock markers, and saves the state.
  /// </summary>
  public bool resetTheBoard() {
    bool boardIsReset = false;
    // Saved selector words are cleared because bars drawn for earlier finds no longer match the
    // reshuffled letters.
    saveSelectorWords(string.Empty);
    if (getWordsNotFoundIncludingHiddenObject().ToArray().Length == 0) {
        GameManager.instance.submitGoogleAnalytics(false, "error", "WordsNotFoundIsNull", level.getLevelID().ToString("00000"), 1);
        Fabric.Crashlytics.Crashlytics.RecordCustomException("boardControllerDrawAndSwype", "WordsNotFoundIsNull", "indexWordArrayIsNull");
        deleteSavedLevel();
        GameManager.instance.onLaunchGreyCurtain(false);
      SceneManager.LoadScene("Board");
    }
    // The loop exits only when resetBoard returns true, so the value returned at the end is true
    // whenever this method returns.
    while (!boardIsReset) {
      boardIsReset = boardCreator.resetBoard(getWordsNotFoundIncludingHiddenObject().ToArray(), string.Empty);
    }

    // Each listed position updates the first BoardWordToFind with the same text. Words not listed
    // keep their earlier positions.
    List<BoardCreator.WordPosition> listOfWordPositions = boardCreator.getListOfWordPositions();
    foreach (BoardCreator.WordPosition wordPosition in listOfWordPositions) {
      foreach (BoardWordToFind word in words) {
        if (word.getValue() == wordPosition.getValue()) {
          word.initialSetup(wordPosition);
          break;
        }
      }
    }

    // The new letters are copied into the existing objects. Cell sizes and positions stay as
    // drawBoard set them, so no relayout is needed.
    string[,] boardString = boardCreator.getBoardInStringMatrix();
    for (int i = 0; i < level.getPX(); i++) {
      for (int j = 0; j < level.getPY(); j++) {
        board[i, j].setValue(boardString[i, j]);
      }
    }
    if (!hiddenObjectFound) {
      hiddenObject.initialSetup(boardCreator.getHiddenObjectPosition());
    }

    // Existing double values are cleared and the same number is placed again at random on the new
    // letters.
    if (level.getConfigOfDoubleLetters() != "0") {
      for (int i = 0; i < level.getPX(); i++) {
        for (int j = 0; j < level.getPY(); j++) {
          board[i, j].resetDoubleValue();
        }
      }
      setUpDoubleLetters();
    }

    // The letter under each rock is marked again from the rock's stored position, so swipe
    // blocking keeps matching the rocks after the shuffle.
    if (level.getConfigOfErasers() != "0") {
      jumpingRocksSetRocksAfterShuffle();
    }

    // Before any find, the full initial snapshot is saved; after that, only the grid.
    if (wordsFound.Count == 0) {
      saveInitialConfig();
    } else {
      saveBoardGrid();
    }
    if (level.getConfigOfDoubleLetters() != "0") {
      saveDoubleLetters();
    }
    return boardIsReset;
  }

  /* Genera la lista de candidatos para el tablero ya mirando que no repitan imagen en un mismo pack y que no tengan objeto oculto inactivo (se valida en el candidato si es un objeto o no) */
  private void generateCandidateListForBoard(bool loadFromFile) {
    // Adds candidates to candidateList without clearing it first. Filters loosen in steps whenever
    // a step yields nothing: first not used in this pack, this level or the recent levels; then
    // only not in this level or the recent levels; then only not in this level; then every
    // candidate. Dividing the level ID by 1000 gives the pack key, for example 12034 gives 12.
    List<BoardImageController.ImageAndHiddenObjectCandidates> preCandidateList;
    List<string> usedImagesInPack = GameManager.instance.packGetListOfImagesUsedInPack(level.getLevelID() / 1000);
    List<string> usedImagesInLastLevels;
    if (level.getTypeBoard() == Level.LevelType.arcade) {
			// Arcade keeps its recent-image history under a separate key from the other level
			// types.
			if (ZPlayerPrefs.HasKey("board_images_used_last_levels_arcade")) {
				usedImagesInLastLevels = new List<string>(ZPlayerPrefs.GetString("board_images_used_last_levels_arcade").Split(';'));
			} else {
				usedImagesInLastLevels = new List<string>();
			}
		} else {
		 if (ZPlayerPrefs.HasKey("board_images_used_last_levels")) {
        usedImagesInLastLevels = new List<string> (ZPlayerPrefs.GetString("board_images_used_last_levels").Split(';'));
		} else {
			usedImagesInLastLevels = new List<string>();
		}
	}
    // Remove drops only the first empty entry, which is the one left by the trailing ';'. For
    // example, "a;b;" splits to ["a","b",""] and becomes ["a","b"].
    usedImagesInLastLevels.Remove(string.Empty);
    if (level.getPX() >= level.getPY()) {
      preCandidateList = GameManager.instance.levelGetImagesForALevelFromDictionary(level.getLevelID());
    } else {
      preCandidateList = GameManager.instance.levelGetImagesForALevelFromDictionary(level.getLevelID());
    }
    // With no images for the level, candidateList is left as it was and the caller's loop has
    // nothing new to try.
    if (preCandidateList.Count == 0) {
			GameManager.instance.submitGoogleAnalytics(false, "error", "getCandidateForBoard", "onPreCandidates at " + level.getLevelID().ToString("00000"), 1);
      return;
    }

    foreach (BoardImageController.ImageAndHiddenObjectCandidates ct in preCandidateList) {
      if (!usedImagesInPack.Contains(ct.boardImageCandidate.getImageID()) && !imagesUsedInThisLevel.Contains(ct.boardImageCandidate.getImageID()) && !usedImagesInLastLevels.Contains(ct.boardImageCandidate.getImageID())) {
        candidateList.Add(ct);
      }
    }

    if (candidateList.Count == 0) {
      GameManager.instance.submitGoogleAnalytics(false, "BoardCreator", "LevelWithPackPicRepetition", level.getLevelID().ToString("00000"), 1);
      foreach (BoardImageController.ImageAndHiddenObjectCandidates ct in preCandidateList) {
        if (!imagesUsedInThisLevel.Contains(ct.boardImageCandidate.getImageID()) && !usedImagesInLastLevels.Contains(ct.boardImageCandidate.getImageID())) {
          candidateList.Add(ct);
        }
      }
    }

    if (candidateList.Count == 0) {
      GameManager.instance.submitGoogleAnalytics(false, "BoardCreator", "LevelWithLastLevelPicRepetition", level.getLevelID().ToString("00000"), 1);
      foreach (BoardImageController.ImageAndHiddenObjectCandidates ct in preCandidateList) {
        if (!imagesUsedInThisLevel.Contains(ct.boardImageCandidate.getImageID())) {
          candidateList.Add(ct);
        }
      }
    }

    if (candidateList.Count == 0) {
			GameManager.instance.submitGoogleAnalytics(false, "BoardCreator", "LevelWithLevelPicRepetition", level.getLevelID().ToString("00000"), 1);
      foreach (BoardImageController.ImageAndHiddenObjectCandidates ct in preCandidateList) {
        candidateList.Add(ct);
      }
    }

    if (candidateList.Count == 0) {
			GameManager.instance.submitGoogleAnalytics(false, "BoardCreator", "LevelWithNoPics", level.getLevelID().ToString("00000"), 1);
      GameManager.instance.debugEvents("Board Creator: No candidates");
    }

    // When loading, the image in use (the last entry of imagesUsedInThisLevel) is added even if
    // the filters dropped it, so the loader can find it. imagesUsedInThisLevel must not be empty
    // here.
    if (loadFromFile) {
      foreach (BoardImageController.ImageAndHiddenObjectCandidates ct in preCandidateList) {
        if (imagesUsedInThisLevel[imagesUsedInThisLevel.Count - 1] == ct.boardImageCandidate.getImageID()) {
          candidateList.Add(ct);
          break;
        }
      }
    }
  }

  /* Genera la lista de candidatos para el tablero ya mirando que no repitan imagen en un mismo pack y que no tengan objeto oculto inactivo (se valida en el candidato si es un objeto o no) */
  private void generateCandidateListForBoard(bool loadFromFile, int numWords) {
    // Same filtering as the overload above, but it starts from an empty pool and asks for images
    // suited to the board size and the requested word count.
    candidateList.Clear();
    
    List<BoardImageController.ImageAndHiddenObjectCandidates> preCandidateList;
    List<string> usedImagesInPack = GameManager.instance.packGetListOfImagesUsedInPack(level.getLevelID() / 1000);
    List<string> usedImagesInLastLevels;
    if (level.getTypeBoard() == Level.LevelType.arcade) {
			if (ZPlayerPrefs.HasKey("board_images_used_last_levels_arcade")) {
				usedImagesInLastLevels = new List<string>(ZPlayerPrefs.GetString("board_images_used_last_levels_arcade").Split(';'));
			} else {
				usedImagesInLastLevels = new List<string>();
			}
		} else {
		  if (ZPlayerPrefs.HasKey("board_images_used_last_levels")) {
        usedImagesInLastLevels = new List<string> (ZPlayerPrefs.GetString("board_images_used_last_levels").Split(';'));
		} else {
			usedImagesInLastLevels = new List<string>();
		}
	}
    // The larger board dimension is passed, so an 8×6 board passes 8 and a 6×9 board passes 9.
    if (level.getPX() >= level.getPY()) {
      preCandidateList = GameManager.instance.levelGetImagesForALevelFromDictionary(level.getLevelID(), level.getPX(), numWords);
    } else {
      preCandidateList = GameManager.instance.levelGetImagesForALevelFromDictionary(level.getLevelID(), level.getPY(), numWords);
    }
    if (preCandidateList.Count == 0) {
			GameManager.instance.submitGoogleAnalytics(false, "error", "getCandidateForBoard", "onPreCandidates at " + level.getLevelID().ToString("00000"), 1);
      return;
    }

    foreach (BoardImageController.ImageAndHiddenObjectCandidates ct in preCandidateList) {
      if (!usedImagesInPack.Contains(ct.boardImageCandidate.getImageID()) && !imagesUsedInThisLevel.Contains(ct.boardImageCandidate.getImageID()) && !usedImagesInLastLevels.Contains(ct.boardImageCandidate.getImageID())) {
        candidateList.Add(ct);
      }
    }

    if (candidateList.Count == 0) {
      GameManager.instance.submitGoogleAnalytics(false, "BoardCreator", "LevelWithPackPicRepetition", level.getLevelID().ToString("00000"), 1);
      foreach (BoardImageController.ImageAndHiddenObjectCandidates ct in preCandidateList) {
        if (!imagesUsedInThisLevel.Contains(ct.boardImageCandidate.getImageID()) && !usedImagesInLastLevels.Contains(ct.boardImageCandidate.getImageID())) {
          candidateList.Add(ct);
        }
      }
    }

    if (candidateList.Count == 0) {
      GameManager.instance.submitGoogleAnalytics(false, "BoardCreator", "LevelWithLastLevelPicRepetition", level.getLevelID().ToString("00000"), 1);
      foreach (BoardImageController.ImageAndHiddenObjectCandidates ct in preCandidateList) {
        if (!imagesUsedInThisLevel.Contains(ct.boardImageCandidate.getImageID())) {
          candidateList.Add(ct);
        }
      }
    }

    if (candidateList.Count == 0) {
			GameManager.instance.submitGoogleAnalytics(false, "BoardCreator", "LevelWithLevelPicRepetition", level.getLevelID().ToString("00000"), 1);
      foreach (BoardImageController.ImageAndHiddenObjectCandidates ct in preCandidateList) {
        candidateList.Add(ct);
      }
    }

    // Loading appends the image in use so loadLevelProcessInformation can match it by ID even
    // after the filters dropped it.
    if (loadFromFile) {
      foreach (BoardImageController.ImageAndHiddenObjectCandidates ct in preCandidateList) {
        if (imagesUsedInThisLevel[imagesUsedInThisLevel.Count - 1] == ct.boardImageCandidate.getImageID()) {
          candidateList.Add(ct);
          break;
        }
      }
    }
    if (candidateList.Count == 0) {
			GameManager.instance.submitGoogleAnalytics(false, "BoardCreator", "LevelWithNoPics", level.getLevelID().ToString("00000"), 1);
      GameManager.instance.debugEvents("Board Creator: No candidates");
    }
  }

  /// <summary>
  /// Returns every letter to its "_" placeholder through initialSetup before a replacement board is
  /// generated into the same objects.
  /// </summary>
  private void cleanBoardLettersOfBoard() {
    for (int i = 0; i < level.getPX(); i++) {
      for (int j = 0; j < level.getPY(); j++) {
        board[i, j].initialSetup(i, j, "_", boardControllerPuzzle);
      }
    }
  }

  /// <summary>
  /// Fits the PX × PY cells into the board area with a 10-unit margin, keeping the prefab's aspect
  /// ratio. It then writes each cell's letter and its offsetMin/offsetMax relative to the area's
  /// centre, with y falling as j grows.
  /// </summary>
  private void drawBoard() {
    float assignSizeX;
    float assignSizeY;
    float separationBetweenLetters = 0;
    float separationBetweenLettersY = 0;
    float separationWithBorders = 10.0f;
    RectTransform rtPrefab = letterPrefab.GetComponent<RectTransform>();
    RectTransform rtArea = boardArea.GetComponent<RectTransform>();
    // Worked example: a 500×600 area with 5×6 cells and a 100×100 prefab gives (500 − 20) / 5 = 96
    // wide and (600 − 20) / 6 ≈ 96.7 tall.
    float assignSizeXCalculation = (rtArea.rect.width - ((level.getPX() * separationBetweenLetters) + (separationWithBorders * 2))) / level.getPX() ;
    float assignSizeYCalculation = (rtArea.rect.height - ((level.getPY() * separationBetweenLettersY) + (separationWithBorders * 2))) / level.getPY();
    float proporcionX = assignSizeXCalculation / rtPrefab.rect.width;
    float proporcionY = assignSizeYCalculation / rtPrefab.rect.height;

    float proporcionLetter = rtPrefab.rect.width / rtPrefab.rect.height;

    // The axis with the smaller scale wins, so cells fit both ways. In the example, 0.96 < 0.967
    // picks X, and both sides become 96 because the prefab ratio is 1.
    if (proporcionX < proporcionY) {
      assignSizeX = assignSizeXCalculation;
      assignSizeY = assignSizeXCalculation / proporcionLetter;
    } else { 
      assignSizeX = assignSizeYCalculation * proporcionLetter;
      assignSizeY = assignSizeYCalculation;
    }

    // Leftover space is split evenly so the grid is centred. In the example, X gives (500 − (480 +
    // 20)) / 2 = 0 and Y gives (600 − (576 + 20)) / 2 = 2.
    float centerX = (rtArea.rect.width - (((assignSizeX * level.getPX()) + (separationBetweenLetters * level.getPX())) + separationWithBorders * 2)) / 2;
    float centerY = (rtArea.rect.height - (((assignSizeY * level.getPY()) + (separationBetweenLettersY * level.getPY())) + separationWithBorders * 2)) / 2;

    string[,] boardString = boardCreator.getBoardInStringMatrix();
    for (int i = 0; i < level.getPX(); i++) {
      for (int j = 0; j < level.getPY(); j++) {
        board[i, j].setValue(boardString[i, j]);
        RectTransform rtLetter = board[i, j].GetComponent<RectTransform>();
        float assignPosMinX, assignPosMinY;
        assignPosMinX = (-(rtArea.rect.width / 2)) + (assignSizeX * i) + (separationBetweenLetters * i) + separationWithBorders + centerX;
        // The y value is measured down from the top edge and then one cell height lower, giving
        // the cell's bottom. In the example, cell (0,0) has bottom 300 − (10 + 2 + 96) = 192 and
        // left −250 + 10 = −240.
        assignPosMinY = (rtArea.rect.height / 2) - ((assignSizeY * j) + (separationBetweenLettersY * j) + separationWithBorders + centerY + assignSizeY);
        rtLetter.offsetMin = new Vector2(assignPosMinX, assignPosMinY);
        // offsetMax is offsetMin plus the cell size, so each letter's rect is exactly one cell. In
        // the example, cell (0,0) ends at (−144, 288).
        assignPosMinX = rtLetter.offsetMin.x + assignSizeX;
        assignPosMinY = rtLetter.offsetMin.y + assignSizeY;
        rtLetter.offsetMax = new Vector2(assignPosMinX, assignPosMinY);
      }
    }
  }

  /// <summary>
  /// The image list is saved here only when progress already exists. Before the first find,
  /// saveInitialConfig writes it.
  /// </summary>
  private void drawImage() {
    if (wordsFound.Count > 0) {
      saveUsedImages();
    }
    pictureArea.GetComponent<BoardImagePanel>().setUp(candidate.boardImageCandidate.getImageID(), level.getTypeBoard());
  }

  /* Mira que al hacer swype sea en la misma fila, la misma columna o diagonal en caso de no tener erasers o shapes*/
  private bool isValidCombination(int finalRow, int finalCol) {
    // Levels with shapes or erasers use the stricter check, which also rejects paths that cross
    // "+" cells or rocks.
    if (level.getRatioOfShapes() > 0 || level.getConfigOfErasers() != "0") {
      return shapesAndJumpingRocksIsValidCombination(finalRow, finalCol);
    }
    if (finalRow == initialRow || finalCol == initialCol) {
      return true;
    }
    // Diagonals need equal row and column distances. For example, start (row 2, col 1) to (row 5,
    // col 4) gives 3 = 3 and is accepted, while (row 4, col 2) gives 2 ≠ 1 and is rejected.
    if (finalRow - initialRow == finalCol - initialCol || finalRow - initialRow == -(finalCol - initialCol)) {
      return true;
    }
    return false;
  }

  /* Mira que al hacer swype sea en la misma fila, la misma columna o diagonal en caso de no tener erasers o shapes y que no haya ninguna piedra que lo bloquee en ese camino*/
  private bool shapesAndJumpingRocksIsValidCombination(int finalRow, int finalCol) {
    // Each branch walks from the start cell toward the end, stepping by ±1, and stops before the
    // end cell. For example, a start at col 1 and an end at col 4 test cols 1, 2 and 3.
    if (initialRow == finalRow) {
      int step = 1;
      if (initialCol > finalCol) {
        step = -1;
      }
      for (int i = 0; initialCol + (i * step) != finalCol; i++) {
        if (board[initialCol + (i * step), initialRow].getValue() == "+" || board[initialCol + (i * step), initialRow].isJumpingRockInThisLetter()) {
          return false;
        }
      }
      return true;
    } else if (initialCol == finalCol) {
      int step = 1;
      if (initialRow > finalRow) {
        step = -1;
      }
      for (int i = 0; initialRow + (i * step) != finalRow; i++) {
        if (board[initialCol, initialRow + (i * step)].getValue() == "+" || board[initialCol, initialRow + (i * step)].isJumpingRockInThisLetter()) {
          return false;
        }
      }
      return true;
    } else if (finalRow - initialRow == finalCol - initialCol || finalRow - initialRow == -(finalCol - initialCol)) {
      int rowStep = 1;
      if (initialRow > finalRow) {
        rowStep = -1;
      }
      int colStep = 1;
      if (initialCol > finalCol) {
        colStep = -1;
      }
      // Both indices advance together. The loop stops on the row, which reaches its end at the
      // same step as the column because the distances are equal.
      for (int i = 0; initialRow + (i * rowStep) != finalRow; i++) {
        if (board[initialCol + (i * colStep), initialRow + (i * rowStep)].getValue() == "+" || board[initialCol + (i * colStep), initialRow + (i * rowStep)].isJumpingRockInThisLetter()) {
          return false;
        }
      }
      return true;
    }
    return false;
  }

  /* Se guardan las letras que se han hecho swype */
  private void lookForCombination(int row, int col) {
    string word = string.Empty;
    string wordDisplay = string.Empty;
    float sizeX = board[0, 0].GetComponent<RectTransform>().sizeDelta.x;
    float sizeY = board[0, 0].GetComponent<RectTransform>().sizeDelta.y;
    // Half the shorter cell side. It shifts the bar's pivot back by half a cell so the bar starts
    // at the edge of the first letter; diagonals use size / 1.5.
    float size;
    if (sizeX > sizeY) {
      size = sizeY / 2;
    } else {
      size = sizeX / 2;
    }
    // The flags record the direction of travel: diagUpDown when the row decreases, diagDownUp when
    // it increases, diagLeftRight when the col increases and diagRightLeft when it decreases.
    bool diagUpDown = false;
    bool diagDownUp = false;
    bool diagLeftRight = false;
    bool diagRightLeft = false;

    // Counts the letters added, which sets the bar length.
    int times = 0;
    listOfSwypeLetters.Clear();
    if (row == initialRow && col == initialCol) {
      listOfSwypeLetters.Add(board[col, row]);
      word = board[col, row].getValue();
      if (board[col, row].isLetterHidden()) {
        wordDisplay = "-";
      } else {
        wordDisplay = board[col, row].getValue();
      }
    } else if (row == initialRow && col > initialCol) {
      diagUpDown = false;
      diagDownUp = false;
      diagLeftRight = true;
      diagRightLeft = false;
      for (int i = initialCol; i <= col; i++) {
        listOfSwypeLetters.Add(board[i, row]);
        word += board[i, row].getValue();
        if (board[i, row].isLetterHidden()) {
          wordDisplay += "-";
        } else {
          wordDisplay += board[i, row].getValue();
        }
        times ++;
      }
    } else if (row == initialRow && col < initialCol) {
      diagUpDown = false;
      diagDownUp = false;
      diagLeftRight = false;
      diagRightLeft = true;
      for (int i = initialCol; i >= col; i--) {
        listOfSwypeLetters.Add(board[i, row]);
        word += board[i, row].getValue();
        if (board[i, row].isLetterHidden()) {
          wordDisplay += "-";
        } else {
          wordDisplay += board[i, row].getValue();
        }
        times ++;
      }
    } else if (row < initialRow && col == initialCol) {
      diagUpDown = true;
      diagDownUp = false;
      diagLeftRight = false;
      diagRightLeft = false;
      for (int i = initialRow; i >= row; i--) {
        listOfSwypeLetters.Add(board[col, i]);
        word += board[col, i].getValue();
        if (board[col, i].isLetterHidden()) {
          wordDisplay += "-";
        } else {
          wordDisplay += board[col, i].getValue();
        }
        times ++;
      }
    } else if (row > initialRow && col == initialCol) {
      diagUpDown = false;
      diagDownUp = true;
      diagLeftRight = false;
      diagRightLeft = false;
      for (int i = initialRow; i <= row; i++) {
        listOfSwypeLetters.Add(board[col, i]);
        word += board[col, i].getValue();
        if (board[col, i].isLetterHidden()) {
          wordDisplay += "-";
        } else {
          wordDisplay += board[col, i].getValue();
        }
        times ++;
      }
    } else if (row < initialRow && col < initialCol) {
      diagUpDown = true;
      diagDownUp = false;
      diagLeftRight = false;
      diagRightLeft = true;
      // i runs from 0 down to the negative row distance, moving both indices back. For example,
      // start (row 4, col 4) to (row 2, col 2) visits (4,4), (3,3) and (2,2), giving times = 3.
      for (int i = 0; (i >= row - initialRow); i--) {
        listOfSwypeLetters.Add(board[initialCol + i, initialRow + i]);
        word += board[initialCol + i, initialRow + i].getValue();
        if (board[initialCol + i, initialRow + i].isLetterHidden()) {
          wordDisplay += "-";
        } else {
          wordDisplay += board[initialCol + i, initialRow + i].getValue();
        }
        times ++;
      }
    } else if (row > initialRow && col > initialCol) {
      diagUpDown = false;
      diagDownUp = true;
      diagLeftRight = true;
      diagRightLeft = false;
      for (int i = 0; (i <= row - initialRow); i++) {
        listOfSwypeLetters.Add(board[initialCol + i, initialRow + i]);
        word += board[initialCol + i, initialRow + i].getValue();
        if (board[initialCol + i, initialRow + i].isLetterHidden()) {
          wordDisplay += "-";
        } else {
          wordDisplay += board[initialCol + i, initialRow + i].getValue();
        }
        times ++;
      }
    } else if (row > initialRow && col < initialCol) {
      diagUpDown = false;
      diagDownUp = true;
      diagLeftRight = false;
      diagRightLeft = true;
      for (int i = 0; (i <= row - initialRow); i++) {
        listOfSwypeLetters.Add(board[initialCol - i, initialRow + i]);
        word += board[initialCol - i, initialRow + i].getValue();
        if (board[initialCol - i, initialRow + i].isLetterHidden()) {
          wordDisplay += "-";
        } else {
          wordDisplay += board[initialCol - i, initialRow + i].getValue();
        }
        times ++;
      }
    } else if (row < initialRow && col > initialCol) {
      diagUpDown = true;
      diagDownUp = false;
      diagLeftRight = true;
      diagRightLeft = false;
      // Here i is negative, so the col index grows while the row shrinks. For example, start (row
      // 4, col 1) to (row 2, col 3) visits cols 1, 2, 3 with rows 4, 3, 2.
      for (int i = 0; (i >= row - initialRow); i--) {
        listOfSwypeLetters.Add(board[initialCol - i, initialRow + i]);
        word += board[initialCol - i, initialRow + i].getValue();
        if (board[initialCol - i, initialRow + i].isLetterHidden()) {
          wordDisplay += "-";
        } else {
          wordDisplay += board[initialCol - i, initialRow + i].getValue();
        }
        times ++;
      }
    }

    selector.GetComponent<BoardControlSelector>().set_start_position(board[initialCol, initialRow].transform.localPosition.x, board[initialCol, initialRow].transform.localPosition.y);
    selector.GetComponent<BoardControlSelector>().set_adjust_pivot(0.5f, 0.5f);
    selector.GetComponent<BoardControlSelector>().set_negative_rotation();
    // Rotation follows direction: 0 for increasing col, 180 for decreasing col, 90 for decreasing
    // row, 270 for increasing row, and 45/135/225/315 for the diagonals. Straight bars are times ×
    // cell side. Diagonal bars are (times − 1/3) × the cell diagonal; for 90×90 cells and 3
    // letters, that is 3 × 127.28 − 42.43 ≈ 339.4.
    if (diagUpDown) {
      if (diagLeftRight) {
        selector.GetComponent<BoardControlSelector>().set_rotation(45);
        selector.GetComponent<BoardControlSelector>().set_adjust_tam(1, 0.7f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pos(-size / 1.5f, -size / 1.5f);
        selector.GetComponent<BoardControlSelector>().set_long(times * Mathf.Sqrt(Mathf.Pow(sizeX, 2) + Mathf.Pow(sizeY, 2)) - (Mathf.Sqrt(Mathf.Pow(sizeX, 2) + Mathf.Pow(sizeY, 2))) / 3);
      } else if (diagRightLeft) {
        selector.GetComponent<BoardControlSelector>().set_rotation(135);
        selector.GetComponent<BoardControlSelector>().set_adjust_tam(1, 0.7f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pos(size / 1.5f, -size / 1.5f);
        selector.GetComponent<BoardControlSelector>().set_long(times * Mathf.Sqrt(Mathf.Pow(sizeX, 2) + Mathf.Pow(sizeY, 2)) - (Mathf.Sqrt(Mathf.Pow(sizeX, 2) + Mathf.Pow(sizeY, 2))) / 3);
      } else {
        selector.GetComponent<BoardControlSelector>().set_rotation(90);
        selector.GetComponent<BoardControlSelector>().set_adjust_tam(1, 0.8f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pos(0, -size);
        selector.GetComponent<BoardControlSelector>().set_long(times * sizeY);
      }
    } else if (diagDownUp) {
      if (diagLeftRight) {
        selector.GetComponent<BoardControlSelector>().set_rotation(315);
        selector.GetComponent<BoardControlSelector>().set_adjust_tam(1, 0.7f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pos(-size / 1.5f, size / 1.5f);
        selector.GetComponent<BoardControlSelector>().set_long(times * Mathf.Sqrt(Mathf.Pow(sizeX, 2) + Mathf.Pow(sizeY, 2)) - (Mathf.Sqrt(Mathf.Pow(sizeX, 2) + Mathf.Pow(sizeY, 2))) / 3);
      } else if (diagRightLeft) {
        selector.GetComponent<BoardControlSelector>().set_rotation(225);
        selector.GetComponent<BoardControlSelector>().set_adjust_tam(1, 0.7f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pos(size / 1.5f, size / 1.5f);
        selector.GetComponent<BoardControlSelector>().set_long(times * Mathf.Sqrt(Mathf.Pow(sizeX, 2) + Mathf.Pow(sizeY, 2)) - (Mathf.Sqrt(Mathf.Pow(sizeX, 2) + Mathf.Pow(sizeY, 2))) / 3);
      } else {
        selector.GetComponent<BoardControlSelector>().set_rotation(270);
        selector.GetComponent<BoardControlSelector>().set_adjust_tam(1, 0.8f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pos(0, size);
        selector.GetComponent<BoardControlSelector>().set_long(times * sizeY);
      }
    } else if (diagLeftRight) {
      if (!diagUpDown && !diagDownUp) {
        selector.GetComponent<BoardControlSelector>().set_rotation(0);
        selector.GetComponent<BoardControlSelector>().set_adjust_tam(1, 0.8f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pos(-size, 0);
        selector.GetComponent<BoardControlSelector>().set_long(times * sizeX);
      }
    } else if (diagRightLeft) {
      if (!diagUpDown && !diagDownUp) {
        selector.GetComponent<BoardControlSelector>().set_rotation(180);
        selector.GetComponent<BoardControlSelector>().set_adjust_tam(1, 0.8f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pos(size, 0);
        selector.GetComponent<BoardControlSelector>().set_long(times * sizeX);
      }
    } else {
      selector.GetComponent<BoardControlSelector>().set_rotation(0);
      selector.GetComponent<BoardControlSelector>().set_adjust_tam(1, 0.8f);
      selector.GetComponent<BoardControlSelector>().set_adjust_pivot(0.5f, 0.5f);
      selector.GetComponent<BoardControlSelector>().set_adjust_pos(0, 0);
      selector.GetComponent<BoardControlSelector>().set_long(sizeX);
    }

    selectedWordBar.setWordValue(word);
    selectedWordBar.setWordToDisplay(wordDisplay);
  }
    
  /// <summary>
  /// Called for each letter a drag touches. "+" cells and cells under a rock are ignored. The first
  /// accepted letter creates the selector and fixes the start; later letters redraw the whole
  /// selection only when they form a straight line from that start.
  /// </summary>
  public void letterSelected(int row, int col, float px, float py) {
    if (board[col, row].getValue() == "+" || board[col, row].isJumpingRockInThisLetter()) {
      return;
    }
    if (initialRow == -1 || initialCol == -1 || selector == null) {
      listOfSwypeLetters.Add(board[col, row]);
        
      selector = Object.Instantiate(selectorPrefab) as GameObject;
      // The selector starts at the size of cell [0,0]; lookForCombination later sets its length
      // and angle.
      selector.GetComponent<RectTransform>().sizeDelta = new Vector2(board[0, 0].GetComponent<RectTransform>().sizeDelta.x, board[0, 0].GetComponent<RectTransform>().sizeDelta.y);
      selector.transform.SetParent(selectorContainer.transform, false);
      selector.transform.localScale = new Vector2(1, 1);
      selector.GetComponent<BoardControlSelector>().init();
      selector.GetComponent<BoardControlSelector>().set_start_position(board[col, row].transform.localPosition.x, board[col, row].transform.localPosition.y);

      initialRow = row;
      initialCol = col;

      selectedWordBar.setWordValue(board[col, row].getValue());
      if (board[col, row].isLetterHidden()) {
        selectedWordBar.setWordToDisplay("-");
      } else {
        selectedWordBar.setWordToDisplay(board[col, row].getValue());
      }
      if (GameManager.instance.settingGetSound()) {
        SoundManager.SM.playSwypeSound();
      }
    } else if (isValidCombination(row, col)) {
      lookForCombination(row, col);
      if (GameManager.instance.settingGetSound()) {
        SoundManager.SM.playSwypeSound();
      }
    }
  }

	/// <summary>
	/// Ends a drag. The bar's real letter string is checked with isValidWord. A miss shakes some
	/// letters and closes the bar as not found. A hit plays the found feedback and reports the word
	/// to the puzzle controller. In every case the bar text and the drag start are reset
	/// afterwards.
	/// </summary>
	public void letterReleased() {
    

    if (!isValidWord(selectedWordBar.getWordValue())) {
      letterFailedAnimation();
      if (selector != null) {
        selector.GetComponent<BoardControlSelector>().set_end_selector(false);
      }
      SoundManager.SM.playWordMissedSound();

		} else {
		// Encouragement is shown only when this is not the last word of the current board.
		if (wordsNotFound.Count > 1) {
          boardControllerPuzzle.encourageTextAnimation();
        }
			SoundManager.SM.playWordFoundSound();
			if (selector != null) {
				selector.GetComponent<BoardControlSelector>().set_end_selector(true);

				// wordsNotFound is read after this call. When nothing is left to find, neither
				// animation branch runs and the swiped letters stay in the list.
				boardControllerPuzzle.onWordFound(selectedWordBar.getWordValue());
				if (wordsNotFound.Count > 0) {
					// Shuffle levels drop the bar because the letters are about to move. Arcade
					// keeps the bar but plays no letter animation.
					if (level.getTypeBoard() == Level.LevelType.shuffle) {
						selector.GetComponent<BoardControlSelector>().set_end_selector(false);
						clearListOfSwyppedLetters();
					} else {
						if (skipFoundAnimation) {
							selector.GetComponent<BoardControlSelector>().set_end_selector(false);
							skipFoundAnimation = false;
							clearListOfSwyppedLetters();
							
						} else {
							if (level.getTypeBoard() != Level.LevelType.arcade) {
								letterFoundAnimation();
							}
						}
					}
				}
			}
			// Setting the reference to null leaves the finished bar in place under
			// selectorContainer as the marker of the found word.
			selector = null;

		}

		selectedWordBar.setWordValue(string.Empty);
		selectedWordBar.setWordToDisplay(string.Empty);
		initialRow = -1;
		initialCol = -1;
	}

	/// <summary>
	/// Closes the in-progress bar as not found, for example after a pause, without clearing the
	/// drag start.
	/// </summary>
	public void resetSelector() {
		if (selector != null) {
			selector.GetComponent<BoardControlSelector>().set_end_selector(false);
		}
	}

	/// <summary>
	/// Returns the live list, not a copy, so the animations below clear the same list this class
	/// fills.
	/// </summary>
	public List<BoardLetter> getListOfSwyppedLetters() {
		return listOfSwypeLetters;
	}

  public void clearListOfSwyppedLetters() {
    listOfSwypeLetters.Clear();
  }

  public void selectedWordBarRelocate(bool isWordHintPowerUpActive) {
    selectedWordBar.setPosition(isWordHintPowerUpActive);
  }

  /// <summary>
  /// Joins the IDs with "_", so ["a","b","c"] gives "a_b_c" and an empty list gives an empty
  /// string.
  /// </summary>
  public string getPicturesUsedInLevel() {
    string result = string.Empty;
    foreach (string s in imagesUsedInThisLevel) {
      if (result == string.Empty) {
        result += s;
      } else {
        result = result + "_" + s;
      }
    }
    return result;
  }

  /// <summary>
  /// Arcade replaces its recent list with this level's images only. Other types keep at most the
  /// last five earlier entries and then append this level's images. For example, "1;2;3;4;5;6;7;"
  /// with images 8 and 9 becomes "3;4;5;6;7;8;9;". Each image is also sent as an analytics event.
  /// </summary>
  private void addUsedImagesToLastLevelsUsedImages() {
    if (level.getTypeBoard() == Level.LevelType.arcade) {
			string result = string.Empty;
			foreach (string s in imagesUsedInThisLevel) {
				GameManager.instance.submitGoogleAnalytics(false, "Images", s, level.getLevelID().ToString("00000"), 1);
				result = result + s + ";";
			}
			ZPlayerPrefs.SetString("board_images_used_last_levels_arcade", result);
		} else {
    List<string> lastLevelsStringList;
    if (ZPlayerPrefs.HasKey("board_images_used_last_levels")) {
      lastLevelsStringList = new List<string> (ZPlayerPrefs.GetString("board_images_used_last_levels").Split(';'));
    } else {
      lastLevelsStringList = new List<string>();
    }
    lastLevelsStringList.Remove(string.Empty);
    while (lastLevelsStringList.Count > 5) {
      lastLevelsStringList.RemoveAt(0);
    }
    string result = string.Empty;
    foreach (string s in lastLevelsStringList) {
      result = result + s + ";";
    }
    foreach (string s in imagesUsedInThisLevel) {
      GameManager.instance.submitGoogleAnalytics(false, "Images", s, level.getLevelID().ToString("00000"), 1);
      result = result + s + ";";
    }
    ZPlayerPrefs.SetString("board_images_used_last_levels", result);
		}
  }

  // sin contar con el hidden object
  public List<string> getWords() {
    List<string> listOfResult = new List<string>();
    foreach (BoardWordToFind word in words) {
      listOfResult.Add(word.getValue());
    }
    return listOfResult;
  }

  // sin contar con el hidden object
  public List<string> getWordsNotFound() {
    // Returns the live list that deleteWord and createTheBoard change.
    return wordsNotFound;
  }

  /// <summary>
  /// Returns a new list with the hidden word appended while the hidden object is in play; otherwise
  /// it returns the live wordsNotFound, so changes to the result alter board state.
  /// </summary>
  public List<string> getWordsNotFoundIncludingHiddenObject() {
    if (hiddenObjectFound) {
      return wordsNotFound;
    } else {
      return new List<string> (wordsNotFound) {hiddenObjectWord};
    }
  }

  // sin contar con el hidden object
  public List<string> getWordsFound() {
    return wordsFound;
  }

  /// <summary>
  /// The mirror of the method above: it returns a copy with the hidden word added once the hidden
  /// object counts as found, and otherwise the live wordsFound.
  /// </summary>
  public List<string> getWordsFoundIncludingHiddenObject() {
    if (hiddenObjectFound) {
      return new List<string> (wordsFound) {hiddenObjectWord};
    } else {
      return wordsFound;
    }
  }

  // sin contar con el hidden object
  public int getNumberOfFoundWords() {
    return wordsFound.Count;
  }

  // si cuenta el objeto oculto como si fuese una palabra mas
  public bool isValidWord(string word) {
    if (word == hiddenObjectWord && !hiddenObjectFound) {
      return true;
    }
    foreach (string s in wordsNotFound) {
      if (word == s) {
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Handles a word the player found. It returns true when the level should end: the quota is met,
  /// a board type without regeneration is emptied, or a shuffle reset fails. The hidden object
  /// returns early after its own saving and the shuffle or rush response.
  /// </summary>
  public bool deleteWord(string word) {
    if (word == hiddenObjectWord) {
      hiddenObjectFound = true;

      // With no words found yet, the full snapshot is written; otherwise only the hidden object
      // and the time are updated.
      if (wordsFound.Count == 0) {
        saveInitialConfig();
      } else {
        saveHiddenObject();
        saveTimeSpent(boardControllerPuzzle.getTimeForLevel());
      }
      saveSelectorWords(hiddenObjectWord);

      if (level.getTypeBoard() == Level.LevelType.shuffle) {
        return onWordFoundForShuffle();
        
      } else if (level.getTypeBoard() == Level.LevelType.rush) {
        onWordFoundForRush();
      }
      return false;
    }
    // A GameObject tagged BoardTopBar must exist, because its component is used without a null
    // check. The counter is updated before the word is checked against the list.
    GameObject boardTopBarGo = GameObject.FindGameObjectWithTag("BoardTopBar");
    BoardTopInfoBar boardTopBar = (BoardTopInfoBar) boardTopBarGo.GetComponent(typeof(BoardTopInfoBar));
    boardTopBar.wordsToBeFoundUpdate();
    bool found = false;
    foreach (string s in wordsNotFound) {
      if (word == s) {
        found = true;
        break;
      }
    }
    if (found) {
      // List.Remove drops only the first matching entry, so a text listed twice still leaves one
      // copy to find.
      wordsNotFound.Remove(word);
      wordsFound.Add(word);
      // The first find writes the full snapshot, because nothing was saved before it. On the
      // tutorial level it also advances the tutorial panel. Later finds save only the lists and
      // the time.
      if (wordsFound.Count == 1) {
        saveInitialConfig();
        if (!GameManager.instance.playerIsTutorialBoardNormalCompleted() && level.getLevelID() == GameManager.instance.playerGetLevelIdForTutorial()) {
          TutorialPanel tutorialPanel = (TutorialPanel) Object.FindObjectOfType(typeof(TutorialPanel));
          if (tutorialPanel) {
            tutorialPanel.onContinueButtonClicked();
          }
        }
      } else {
        saveWordsFoundAndNotFound();
        saveTimeSpent(boardControllerPuzzle.getTimeForLevel());
      }
      saveSelectorWords(word);
    }

    // A cleared board ends the level for shuffle and plain boards. manyBoards and arcade end it
    // only if their handler reports the quota met; otherwise they regenerate and the new lists are
    // saved. On completion, images are recorded for the pack and the recent list, and the save is
    // deleted.
    if (wordsNotFound.Count == 0) {
      bool levelCompleted = true;
      if (level.getTypeBoard() == Level.LevelType.manyBoards) {
        levelCompleted = onWordFoundForManyBoards();

      } else if (level.getTypeBoard() == Level.LevelType.arcade) {
        levelCompleted = onWordFoundForArcade();

      } else if (level.getTypeBoard() == Level.LevelType.rush) {
        onWordFoundForRush();
      }
      if (levelCompleted) {
        GameManager.instance.packAddToListOfImagesUsedInPack(level.getLevelID() / 1000, imagesUsedInThisLevel);
        addUsedImagesToLastLevelsUsedImages();
        deleteSavedLevel();

      } else {
        saveWordsFoundAndNotFound();
      }
      return levelCompleted;
    } else {
      // With words left, shuffle reshuffles at once. manyBoards and arcade can still return true
      // when wordsFound reaches the level quota before the board is empty.
      if (level.getTypeBoard() == Level.LevelType.shuffle) {
          return onWordFoundForShuffle();
      } else if (level.getTypeBoard() == Level.LevelType.manyBoards) {
          return onWordFoundForManyBoards();
      } else if (level.getTypeBoard() == Level.LevelType.arcade) {
          return onWordFoundForArcade();
      } else if (level.getTypeBoard() == Level.LevelType.rush) {
        onWordFoundForRush();
      }
    }
    return false;
  }

  public bool isHiddenObjectFound() {
    return hiddenObjectFound;
  }

  /// <summary>
  /// Reshuffles after each find. It returns true only when resetTheBoard reports failure, and
  /// deleteWord passes that up as the end of the level.
  /// </summary>
  private bool onWordFoundForShuffle() {
    clearListOfSwyppedLetters();
    bool resetIsOk = resetTheBoard();
    saveSelectorWords(string.Empty);
    if (!resetIsOk) {
      GameManager.instance.submitGoogleAnalytics(false, "error", "shuffle", "onWordFound at " + level.getLevelID().ToString("00000"), 1);
      return true;
    }
    return false;
  }

  /// <summary>
  /// Reads the ';' counts from the level config, then appends whatever remains of the total. For
  /// example, "3;4" with 10 words gives [3,4,3], while "6;6" with 10 gives [6,6]. Each piece must
  /// parse as an integer, so an empty piece, such as one after a trailing ';', makes int.Parse
  /// throw.
  /// </summary>
  private void configureDifficultiesForManyBoards() {
    string[] vectorStrings = level.getConfigManyBoards().Split(';');
    int numOfWords = level.getNumberOfWordsToFind();
    foreach (string s in vectorStrings) {
      configOfDifficulttiesForManyBoards.Add(int.Parse(s));
      numOfWords -= int.Parse(s);
    }
    if (numOfWords > 0) {
        configOfDifficulttiesForManyBoards.Add(numOfWords);
    }
  }

  /// <summary>
  /// Returns true when the level quota is met. Otherwise it regenerates only when the current board
  /// is empty: selectors and saved selector words are cleared, letters go back to "_", and
  /// createTheBoard builds the next board from the queue head.
  /// </summary>
  private bool onWordFoundForManyBoards() {
    if (level.getNumberOfWordsToFind() == wordsFound.Count) {
      return true;
    }
    if (wordsNotFound.Count == 0) {
      skipFoundAnimation = true;
      boardControllerPuzzle.resetSelectors();
      saveSelectorWords(string.Empty);
      clearListOfSwyppedLetters();
      cleanBoardLettersOfBoard();
      createTheBoard();
    }
    return false;
  }

  /// <summary>
  /// Arcade boards hold one word each, so a level of 4 words queues [1,1,1,1].
  /// </summary>
  private void configureDifficultiesForArcade() {
    int numOfWords = level.getNumberOfWordsToFind();
    for (int i = 0; i < numOfWords; i++) {
        configOfDifficulttiesForArcade.Add(1);
    }
  }

  /// <summary>
  /// Same flow as the manyBoards handler, except it sets no animation skip for the release in
  /// progress.
  /// </summary>
  private bool onWordFoundForArcade() {
    if (level.getNumberOfWordsToFind() == wordsFound.Count) {
      return true;
    }
    if (wordsNotFound.Count == 0) {
      boardControllerPuzzle.resetSelectors();
      saveSelectorWords(string.Empty);
      clearListOfSwyppedLetters();
      cleanBoardLettersOfBoard();
      createTheBoard();
    }
    return false;
  }

  private void onWordFoundForRush() {
    // Multiplying by 1.0f forces float division. For example, 3 found of 8 gives 0.375, where
    // integer division would give 0.
    pictureArea.GetComponent<BoardImagePanel>().setBlurLevel((wordsFound.Count * 1.0f) / (level.getNumberOfWordsToFind() * 1.0f));
  }

  /// <summary>
  /// Places one double letter per non-empty config entry on a random cell that is neither already
  /// double nor originally "+", drawing again until such a cell comes up.
  /// </summary>
  public void setUpDoubleLetters() {
    string[] doubleLetters = level.getConfigOfDoubleLetters().Split(';');
    foreach (string s in doubleLetters) {
      if (s == string.Empty) { 
        continue;
      }
      int rndRow = Random.Range(0, level.getPX());
      int rndCol = Random.Range(0, level.getPY());
      while (board[rndRow, rndCol].isDoubleValue() || board[rndRow, rndCol].getOriginalValue() == "+") {
        rndRow = Random.Range(0, level.getPX());
        rndCol = Random.Range(0, level.getPY());
      }
      try {
        // A piece that fails to parse falls back to a fixed value of 5, and the exception is
        // recorded.
        board[rndRow, rndCol].setupDoubleValue(int.Parse(s));
      } catch (System.Exception e) {
        board[rndRow, rndCol].setupDoubleValue(5.0f);
        Fabric.Crashlytics.Crashlytics.RecordCustomException("boardDrawAndSwype", "setUpDoubleLetters", e.Message);
      }
    }
  }

  /// <summary>
  /// Places one moving shape per config entry over the picture, stopping at the first empty entry.
  /// Positions stay 32 units inside each edge and at least 64 units from every shape already
  /// placed. For example, a 400×300 picture gives x in [−168, 168) and y in [−118, 118). IDs start
  /// at 0 and follow list order.
  /// </summary>
  private void setUpMovingShapes() {
    movingShapes = new List<BoardMovingShape>();
    int id = 0;
    foreach (string s in level.getConfigOfMovingShapes().Split(';')) {
      if (s == string.Empty) { 
        break;
      }
      bool posFree = false;
      int sizeX = (int)pictureArea.GetComponent<RectTransform>().sizeDelta.x;
      int sizeY = (int)pictureArea.GetComponent<RectTransform>().sizeDelta.y;
      while (!posFree) {
        int posX = Random.Range(((sizeX / 2) - 32) * (-1), (sizeX / 2) - 32);
        int posY = Random.Range(((sizeY / 2) - 32) * (-1), (sizeY / 2) - 32);
        bool nearTheOtherShapes = false;
        foreach (BoardMovingShape movingShape in movingShapes) {
          float distance = Vector3.Distance(movingShape.getPosition(), new Vector3(posX, posY, 0));
          if (distance < 64) {
            nearTheOtherShapes = true;
            break;
          }
        }
        if (!nearTheOtherShapes) {
          GameObject go = Object.Instantiate(movingShapePrefab) as GameObject;
          go.transform.SetParent(pictureArea.transform, false);
          BoardMovingShape movingShape = (BoardMovingShape) go.GetComponentInChildren(typeof(BoardMovingShape));
          movingShape.setUp(id, int.Parse(s), this);
          movingShape.changePosition(new Vector3(posX, posY));
          movingShapes.Add(movingShape);
          id ++;
          posFree = true;
        }
      }
    }
  }

  /// <summary>
  /// Picks a new random spot for the shape with this ID, using the same inset and spacing rules.
  /// Every shape is checked, including the moving one at its old position.
  /// </summary>
  public void onMovingShapesMove(int movingShapeID) {
    bool posFree = false;
    int sizeX = (int)pictureArea.GetComponent<RectTransform>().sizeDelta.x;
    int sizeY = (int)pictureArea.GetComponent<RectTransform>().sizeDelta.y;
    while (!posFree) {
      int posX = Random.Range(((sizeX / 2) - 32) * (-1), (sizeX / 2) - 32);
      int posY = Random.Range(((sizeY / 2) - 32) * (-1), (sizeY / 2) - 32);
      bool nearTheOtherShapes = false;
      foreach (BoardMovingShape movingShape in movingShapes) {
        float distance = Vector3.Distance(movingShape.getPosition(), new Vector3(posX, posY, 0));
        if (distance < 64) {
          nearTheOtherShapes = true;
          break;
        }
      }
      if (!nearTheOtherShapes) {
        foreach (BoardMovingShape movingShape in movingShapes) {
          if (movingShape.getMovingShapeID() == movingShapeID) {
            movingShape.changePosition(new Vector3(posX, posY));
            break;
          }
        }
        posFree = true;
      }
    }
  }

  private void movingShapesStartTheMovingShapes() {
    // Shapes exist only after setUpMovingShapes, so a null list means there is nothing to start.
    if (movingShapes == null) {
      return;
    }
    foreach (BoardMovingShape movingShape in movingShapes) {
      movingShape.startTheMovingShape();
    }
  }

  private void movingShapesSetPause(bool pauseParam) {
    if (movingShapes == null) {
      return;
    }
    foreach (BoardMovingShape movingShape in movingShapes) {
      movingShape.setPause(pauseParam);
    }
  }
  
  /// <summary>
  /// Places one rock per config entry on a random cell that is not "+" and has no rock. Each rock
  /// gets the cell's size and position and marks the cell with its ID. IDs equal list indices,
  /// which onJumpingRocksJump relies on.
  /// </summary>
  private void setUpJumpingRocks() {
    jumpingRocks = new List<BoardJumpingRock>();
    int id = 0;
    foreach (string s in level.getConfigOfErasers().Split(';')) {
      if (s == string.Empty) { 
        break;
      }
      bool posFree = false;
      while (!posFree) {
        int posX = Random.Range(0, level.getPX());
        int posY = Random.Range(0, level.getPY());
        if (board[posX, posY].getValue() != "+" && !board[posX, posY].isJumpingRockInThisLetter()) {
          GameObject go = Object.Instantiate(jumpingRockPrefab) as GameObject;
          go.transform.SetParent(boardArea.transform, false);
          BoardJumpingRock jumpingRock = (BoardJumpingRock) go.GetComponent(typeof(BoardJumpingRock));
          jumpingRock.setUp(id, int.Parse(s), this);
          jumpingRock.GetComponent<RectTransform>().sizeDelta = board[posX, posY].GetComponent<RectTransform>().sizeDelta;
          jumpingRock.GetComponent<RectTransform>().localPosition = board[posX, posY].GetComponent<RectTransform>().localPosition;
          jumpingRock.setRow(posX);
          jumpingRock.setCol(posY);
          board[posX, posY].setJumpingRockID(id);
          jumpingRocks.Add(jumpingRock);
          id ++;
          posFree = true;
        }
      }
    }
  }

  /// <summary>
  /// The new cell is chosen while the old one still holds the rock's marker, so the rock cannot
  /// land where it already is. The marker is then cleared from its old cell, and the rock moves and
  /// marks the new one.
  /// </summary>
  public void onJumpingRocksJump(int jumpingRockID) {
    bool posFree = false;
    while (!posFree) {
      int posX = Random.Range(0, level.getPX());
      int posY = Random.Range(0, level.getPY());
      if (board[posX, posY].getValue() != "+" && !board[posX, posY].isJumpingRockInThisLetter()) {
        for (int i = 0; i < level.getPX(); i++) {
          for (int j = 0; j < level.getPY(); j++) {
            if (board[i, j].getJumpingRockID() == jumpingRockID) {
              board[i, j].resetJumpingRockID();
              // This break leaves only the inner loop, so the scan carries on through the
              // remaining columns.
              break;
            }
          }
        }
        jumpingRocks[jumpingRockID].changePosition(board[posX, posY].GetComponent<RectTransform>().localPosition);
        jumpingRocks[jumpingRockID].setRow(posX);
        jumpingRocks[jumpingRockID].setCol(posY);
        board[posX, posY].setJumpingRockID(jumpingRockID);
        posFree = true;
      }
    }
  }
  
  private void jumpingRocksStartTheJumpingRocks() {
    if (jumpingRocks == null) {
      return;
    }
    foreach (BoardJumpingRock jumpingRock in jumpingRocks) {
      jumpingRock.startTheJumpingRock();
    }
  }

  private void jumpingRocksSetPause(bool pauseParam) {
    if (jumpingRocks == null) {
      return;
    }
    foreach (BoardJumpingRock jumpingRock in jumpingRocks) {
      jumpingRock.setPause(pauseParam);
    }
  }

  /// <summary>
  /// Marks again, on each rock's stored cell, the letter under that rock, so the letter's rock
  /// marker matches the rock's position after the reshuffle.
  /// </summary>
  private void jumpingRocksSetRocksAfterShuffle() {
    if (jumpingRocks == null) {
      return;
    }
    foreach (BoardJumpingRock jumpingRock in jumpingRocks) {
      
      board[jumpingRock.getRow(), jumpingRock.getCol()].setJumpingRockID(jumpingRock.getJumpingRockID());
    }
  }

  public BoardWordToFind getWordForLetterHintPowerUp() {
    // wordsNotFound must not be empty: Random.Range(0, 0) returns 0 and the index would be out of
    // range. The result is null when no BoardWordToFind has the chosen text.
    int rng = Random.Range(0, wordsNotFound.Count);
    foreach (BoardWordToFind word in words) {
      if (word.getValue() == wordsNotFound[rng]) {
        return word;
      }
    }
    return null;
  }

  public void activateLetterHintPowerUpInLetter(int row, int col) { 
    // The first argument is passed as the first board index, the PX axis.
    board[row, col].letterHintPowerUp();
  }

  public void deactivateLetterHintPowerUpInLetter(int row, int col) { 
    board[row, col].stopLetterHintPowerUpNow();
  }

  public bool isLetterHintPowerUpActiveInLetter(int row, int col) {
    return board[row, col].isLetterHintActive();
  }

  public string getWordForWordHintPowerUp() {
    // Same precondition as the letter hint: there must be at least one word left to find.
    int rng = Random.Range(0, wordsNotFound.Count);
    return wordsNotFound[rng];
  }

  //Las funciones onBeforeLevelStart, onLevelStart, onBeforeLevelPaused, onAfterLevelPaused deben ejecutarse al mismo tiempo en el Indifferent o el Drawing and swype
  public void onBeforeLevelStart() {
    // A matching save was already restored by the constructor, so a board is built here only for a
    // fresh level. Rocks and shapes come after it because they read the letters.
    if (!ZPlayerPrefs.HasKey("board_current_levelInformation") || !(level.getLevelID() == int.Parse(ZPlayerPrefs.GetString("board_current_levelInformation")))) {
      createTheBoard();
    }

    if (level.getConfigOfErasers() != "0") {
      setUpJumpingRocks();
    }
    if (level.getConfigOfMovingShapes() != "0") {
      setUpMovingShapes();
    }

    // Both areas stay hidden until onLevelStart shows them and starts the rocks and shapes.
    boardArea.gameObject.SetActive(false);
    pictureArea.gameObject.SetActive(false);
  }
  public void onLevelStart() {
    if (level.getConfigOfErasers() != "0") {
      jumpingRocksStartTheJumpingRocks();
    }
    if (level.getConfigOfMovingShapes() != "0") {
      movingShapesStartTheMovingShapes();
    }

    boardArea.gameObject.SetActive(true);
    pictureArea.gameObject.SetActive(true);
  }
  public void onBeforeLevelPaused() {
    if (level.getConfigOfErasers() != "0") {
      jumpingRocksSetPause(true);
    }
    if (level.getConfigOfMovingShapes() != "0") {
      movingShapesSetPause(true);
    }

    // The areas are hidden while paused, along with the rock and shape pauses.
    boardArea.gameObject.SetActive(false);
    pictureArea.gameObject.SetActive(false);
  }
  public void onAfterLevelPaused() {
    if (level.getConfigOfErasers() != "0") {
      jumpingRocksSetPause(false);
    }
    if (level.getConfigOfMovingShapes() != "0") {
      movingShapesSetPause(false);
    }

    boardArea.gameObject.SetActive(true);
    pictureArea.gameObject.SetActive(true);
    // Closes a drag that the pause interrupted, so a bar is not left open.
    resetSelector();
  }
  public void onActivateBoardAndPictureAreas() {
    boardArea.gameObject.SetActive(true);
    pictureArea.gameObject.SetActive(true);
  }
  public void onDeactivateBoardAndPictureAreas() {
    boardArea.gameObject.SetActive(false);
    pictureArea.gameObject.SetActive(false);
  }
  public void onLevelReplay() {
    // Removes the save so the next construction builds a fresh board.
    deleteSavedLevel();
  }

  public void onLevelExit() {
    
	}

  /// <summary>
  /// Writes the full snapshot: ID, grid, word lists, hidden object, images, time and double
  /// letters. Any previous save of this same level is removed first. Later calls elsewhere update
  /// only parts of it.
  /// </summary>
  private void saveInitialConfig() {
    if (ZPlayerPrefs.HasKey("board_current_levelInformation")) {
      deleteSavedLevel(); 
    }
    saveLevelInfortion();
    saveBoardGrid();
    saveWordsFoundAndNotFound();
    saveHiddenObject();
    saveUsedImages();
    saveTimeSpent(boardControllerPuzzle.getTimeForLevel());
    if (level.getConfigOfDoubleLetters() != "0") {
      saveDoubleLetters();
    }
  }

  private void saveLevelInfortion() {
    // Five digits, zero-padded, so level 42 is stored as "00042".
    ZPlayerPrefs.SetString("board_current_levelInformation", level.getLevelID().ToString("00000"));
  }

  private void saveBoardGrid() {
    string valueToSave = string.Empty;
    for (int i = 0; i < level.getPX(); i++) {
      for (int j = 0; j < level.getPY(); j++) {
        // Cells are written with i outer and j inner, each followed by ';'. A 2×2 grid gives
        // [0,0];[0,1];[1,0];[1,1]; which loadFromMemory reads back in the same order.
        valueToSave += board[i, j].getOriginalValue() + ";";
      }
    }
    ZPlayerPrefs.SetString("board_current_boardGrid", valueToSave);
  }

  private void saveWordsFoundAndNotFound() {
    string foundWords= string.Empty;
    foreach (string word in wordsFound) {
      foundWords += word + ";";
    }
    string notFoundWords = string.Empty;
    foreach (string word in wordsNotFound) {
      notFoundWords += word + ";";
    }
    ZPlayerPrefs.SetString("board_current_wordsFound", foundWords);
    ZPlayerPrefs.SetString("board_current_wordsNotFound", notFoundWords);
  }

  private void saveSelectorWords(string wordToAdd) {
    if (wordToAdd == string.Empty) {
      ZPlayerPrefs.SetString("board_current_wordsWithSelector", string.Empty);
    } else {
      // An empty argument clears the list; anything else is appended with a ';'. For example,
      // "CAT;" plus "DOG" gives "CAT;DOG;".
      ZPlayerPrefs.SetString("board_current_wordsWithSelector", ZPlayerPrefs.GetString("board_current_wordsWithSelector") + wordToAdd + ";");
    }
  }

  private void saveHiddenObject() {
    // If no candidate has the hidden word, the ID key keeps whatever was stored before. The found
    // flag is stored as bool.ToString text.
    foreach (BoardImageHiddenObject hiddenObjectCandidate in candidate.hiddenObjectCandidateList) {
      if (hiddenObjectCandidate.getWord() == hiddenObjectWord) {
        ZPlayerPrefs.SetString("board_current_hiddenObjectID", hiddenObjectCandidate.getHiddenObjectID());
        break;
      }
    }
    ZPlayerPrefs.SetString("board_current_hiddenObjectWord", hiddenObjectWord);
    ZPlayerPrefs.SetString("board_current_hiddenObjectFound", hiddenObjectFound.ToString());
  }

  private void saveTimeSpent(int timeSpent) {
    ZPlayerPrefs.SetString("board_current_timeSpent", timeSpent.ToString());
  }

  private void saveUsedImages() {
    string imagesString = string.Empty;
    foreach (string s in imagesUsedInThisLevel) {
      imagesString += s + ";";
    }
    ZPlayerPrefs.SetString("board_current_usedImages", imagesString);
  }

  private void saveDoubleLetters() {
    string valueToSave = string.Empty;
    for (int i = 0; i < level.getPX(); i++) {
      for (int j = 0; j < level.getPY(); j++) {
        if (board[i, j].isDoubleValue()) {
          // Each double letter becomes "i;j;value;timer_". Loading splits on '_' and then on ';'.
          valueToSave += i.ToString() + ";" + j.ToString() + ";" + board[i, j].getDoubleValue() + ";" + board[i, j].getDoubleValueTimer().ToString() + "_";
        }
      }
    }
    ZPlayerPrefs.SetString("board_current_doubleLetter", valueToSave);
  }

	/*Carga los datos guardados en el memoria*/
  private bool loadFromMemory() {
    int auxLevelID = int.Parse(ZPlayerPrefs.GetString("board_current_levelInformation"));
    if (auxLevelID != level.getLevelID()) {
			GameManager.instance.submitGoogleAnalytics(false, "error", "BoardControllerDrawAndSwype", "Board loaded from memory not matching ID", 1);
      Fabric.Crashlytics.Crashlytics.RecordCustomException("BoardControllerDrawAndSwipe", "readErrorInLoadLevelLevelID", "board not matching level ID");
      return false;
    }
    string[] boardStringGrid = ZPlayerPrefs.GetString("board_current_boardGrid").Split(';');
    int cellIndex = 0;
    for (int i = 0; i < level.getPX(); i++) {
      for (int j = 0; j < level.getPY(); j++) {
        board[i, j].setValue(boardStringGrid[cellIndex]);
        cellIndex ++;
        // The trailing ';' makes the split one longer than the cell count. For example, "a;b;c;d;"
        // on 2×2 splits to 5 parts, and after 4 cells the index is 4 < 5. A shorter grid string
        // fails.
        if (cellIndex >= boardStringGrid.Length) {
          Fabric.Crashlytics.Crashlytics.RecordCustomException("BoardControllerDrawAndSwipe", "readErrorInLoadLevelBoardGridElements", "errorBoardGridElements");
          return false;
        }
      }
    }

    // The creator rebuilds its state from the restored letters, then drawBoard lays them out and
    // rewrites each value from the creator's matrix.
    boardCreator.loadBoardFromFile(board);
    drawBoard();

    wordsFound.AddRange(ZPlayerPrefs.GetString("board_current_wordsFound").Split(';'));
    wordsFound.Remove(string.Empty);
    wordsNotFound.AddRange(ZPlayerPrefs.GetString("board_current_wordsNotFound").Split(';'));
    wordsNotFound.Remove(string.Empty);
    // A save with nothing left to find cannot be resumed, so loading fails.
    if (wordsNotFound.Count <= 0) {
      Fabric.Crashlytics.Crashlytics.RecordCustomException("BoardControllerDrawAndSwipe", "readErrorInLoadLevelWordsNotFoundNumber", "errorWordsNotFoundNumber");
      return false;
    }

    // After a load the hidden object is not in play. The saved hidden object keys are not read
    // here.
    hiddenObjectWord = string.Empty;
    hiddenObjectFound = true;

    boardControllerPuzzle.setStartingTime(int.Parse(ZPlayerPrefs.GetString("board_current_timeSpent")));

    imagesUsedInThisLevel.AddRange(ZPlayerPrefs.GetString("board_current_usedImages").Split(';'));
    imagesUsedInThisLevel.Remove(string.Empty);

    // Rebuilds the queue by removing found words from the configured counts in order. For example,
    // "3;4;3" with 5 found clears the 3, turns 4 into 2 and keeps 3, giving [2,3]. The head is
    // then the current board's remainder, and 5 + 5 = 10 leaves nothing extra to append.
    if (level.getTypeBoard() == Level.LevelType.manyBoards) {
      //Primero se lo elimina si ya lo tenia para evitar guardarlo varias veces
      if (ZPlayerPrefs.HasKey("board_current_difficulties")) {
        ZPlayerPrefs.DeleteKey("board_current_difficulties");
      }
      List<string> configOfManyBoards = new List<string>();
      configOfManyBoards.AddRange(level.getConfigManyBoards().Split(';'));
      int wordsFoundRest = wordsFound.Count;
      int wordsToBeFound = 0;
      foreach (string s in configOfManyBoards) {
        if (s == string.Empty) {
          continue;
        }
        if ((wordsFoundRest - int.Parse(s)) >= 0) {
          wordsFoundRest -= int.Parse(s);
        } else {
          configOfDifficulttiesForManyBoards.Add(int.Parse(s) - wordsFoundRest);
          wordsToBeFound += int.Parse(s) - wordsFoundRest;
          wordsFoundRest = 0;
        }
      }
      if (wordsToBeFound + wordsFound.Count < level.getNumberOfWordsToFind()) {
        configOfDifficulttiesForManyBoards.Add(level.getNumberOfWordsToFind() - (wordsToBeFound + wordsFound.Count));
      }
    }

    if (level.getTypeBoard() == Level.LevelType.arcade) {
      //Primero se lo elimina si ya lo tenia para evitar guardarlo varias veces
      if (ZPlayerPrefs.HasKey("board_current_difficulties")) {
        ZPlayerPrefs.DeleteKey("board_current_difficulties");
      }
      // One queued 1 per word still to find; a total of 6 with 2 found gives four entries.
      for (int i = 0; i < level.getNumberOfWordsToFind() - wordsFound.Count; i++) {
        configOfDifficulttiesForArcade.Add(1);
      }
    }

    return loadLevelProcessInformation();
  }

  /* Completa la carga de la informacion del tablero (candidatos, boardCreator, listas de palabras, selectores)*/
  private bool loadLevelProcessInformation() {
    if (level.getTypeBoard() == Level.LevelType.manyBoards) {
      if (configOfDifficulttiesForManyBoards.Count > 0) {
        generateCandidateListForBoard(true, configOfDifficulttiesForManyBoards[0]);
      } else {
        GameManager.instance.submitGoogleAnalytics(false, "error", "BoardControllerDrawAndSwipe", "manyBoard Difficulties at " + level.getLevelID().ToString("00000"), 1);
        deleteSavedLevel();
        return false;
      }
    } else if (level.getTypeBoard() == Level.LevelType.arcade) {
      generateCandidateListForBoard(true, configOfDifficulttiesForArcade[0]);
    } else {
      generateCandidateListForBoard(true);
    }

    candidate = null;
    foreach (BoardImageController.ImageAndHiddenObjectCandidates imageCandidate in candidateList) {
      if (imageCandidate == null) {
        GameManager.instance.submitGoogleAnalytics(false, "error", "BoardControllerDrawAndSwipe", "Load level information in candidateList at " + level.getLevelID().ToString("00000"), 1);
        deleteSavedLevel();
        return false;
      }
      // The current image is the last entry of imagesUsedInThisLevel. Building the list with
      // loadFromFile true puts it in the pool.
      if (imageCandidate.boardImageCandidate.getImageID() == imagesUsedInThisLevel[imagesUsedInThisLevel.Count - 1]) {
        candidate = imageCandidate;
        break;
      }
    }
    if (candidate == null) {
      Fabric.Crashlytics.Crashlytics.RecordCustomException("BoardControllerDrawAndSwipe", "readErrorInLoadLevelCandidates", "errorGeneratingCandidates");
      return false;
    }
    candidateList.Remove(candidate);

    // The head count belongs to the restored board and is removed. Later entries serve the boards
    // after it. Other types use the number of words left.
    if (level.getTypeBoard() == Level.LevelType.manyBoards) {
			boardCreator.boardGeneratorInitFromFile(candidate, configOfDifficulttiesForManyBoards[0]);
      configOfDifficulttiesForManyBoards.RemoveAt(0);
    } else if (level.getTypeBoard() == Level.LevelType.arcade) {
			boardCreator.boardGeneratorInitFromFile(candidate, configOfDifficulttiesForArcade[0]);
      configOfDifficulttiesForArcade.RemoveAt(0);
    } else {
			boardCreator.boardGeneratorInitFromFile(candidate, wordsNotFound.Count);
    }

    foreach (string s in wordsNotFound) {
      if (s == null) {
        GameManager.instance.submitGoogleAnalytics(false, "error", "BoardControllerDrawAndSwipe", "Load level information in wordsNotFound at " + level.getLevelID().ToString("00000"), 1);
        deleteSavedLevel();
        return false;
      }
      BoardWordToFind wordToFind = new BoardWordToFind();
      // Each remaining text must be locatable in the restored grid; otherwise loading fails and
      // the save is discarded.
      BoardCreator.WordPosition wordPosition = boardCreator.getWordPositionOfAWord(s);
      if (wordPosition == null) {
        Fabric.Crashlytics.Crashlytics.RecordCustomException("BoardControllerDrawAndSwipe", "readErrorInLoadLevelFindingWordInBoardNotFound", "errorFindingWordInBoard");
        return false;
      }
      wordToFind.initialSetupFromFile(wordPosition);
      words.Add(wordToFind);
    }

    // Only found texts in this list get a located position and a finished bar. The list is cleared
    // on reshuffle and regeneration, so it holds the finds since the last clear. Other found words
    // get a placeholder position at 0,0.
    List<string> selectorWords = new List<string>(ZPlayerPrefs.GetString("board_current_wordsWithSelector").Split(';'));
    selectorWords.Remove(string.Empty);
    foreach (string s in wordsFound) {
      if (s == null) {
        GameManager.instance.submitGoogleAnalytics(false, "error", "BoardControllerDrawAndSwipe", "Load level information in WordsFound at " + level.getLevelID().ToString("00000"), 1);
        deleteSavedLevel();
        return false;
      }
      BoardWordToFind wordToFind = new BoardWordToFind();
      if (selectorWords.Contains(s)) {
        BoardCreator.WordPosition wordPosition = boardCreator.getWordPositionOfAWord(s);
        if (wordPosition == null) {
          Fabric.Crashlytics.Crashlytics.RecordCustomException("BoardControllerDrawAndSwipe", "readErrorInLoadLevelFindingWordInBoardFound", "errorFindingWordInBoard");
          return false;
        }
        wordToFind.initialSetup(wordPosition);
        loadLevelSetSelector(s, wordToFind.getInitialPositionRow(), wordToFind.getInitialPositionCol(), wordToFind.getFinalPositionRow(), wordToFind.getFinalPositionCol());
      } else {
        BoardCreator.WordPosition wordPosition = new BoardCreator.WordPosition(s, false, 0, 0);
        wordToFind.initialSetup(wordPosition);
      }
      wordToFind.setFound();
      words.Add(wordToFind);
    }

    // The hidden object gets a real position and bar when it is still in play or listed with a
    // bar; otherwise a placeholder.
    if (!hiddenObjectFound || selectorWords.Contains(hiddenObjectWord)) {
      BoardCreator.WordPosition hiddenObjectWordPosition = boardCreator.getWordPositionOfAWord(hiddenObjectWord);
      if (hiddenObjectWordPosition == null) {
        Fabric.Crashlytics.Crashlytics.RecordCustomException("BoardControllerDrawAndSwipe", "readErrorInLoadLevelWordInBoardHiddenObject", "errorFindingWordInBoard");
        return false;
      }
      hiddenObject.initialSetup(hiddenObjectWordPosition);
      loadLevelSetSelector(hiddenObjectWord, hiddenObject.getInitialPositionRow(), hiddenObject.getInitialPositionCol(), hiddenObject.getFinalPositionRow(), hiddenObject.getFinalPositionCol());
    } else {
      hiddenObject.initialSetup(new BoardCreator.WordPosition(hiddenObjectWord, false, 0, 0));
    }

    drawImage();

    if (level.getTypeBoard() == Level.LevelType.rush) {
      pictureArea.GetComponent<BoardImagePanel>().setBlurLevel((wordsFound.Count * 1.0f) / (level.getNumberOfWordsToFind() * 1.0f));
    }


    if (level.getConfigOfDoubleLetters() != "0") {
      // Each '_' entry must hold at least four ';' fields: the first board index, the second board
      // index, the value and the timer.
      List<string> doubleValueLetters = new List<string>(ZPlayerPrefs.GetString("board_current_doubleLetter").Split('_'));
      doubleValueLetters.Remove(string.Empty);
      foreach (string s in doubleValueLetters) {
        if (s == null) {
          GameManager.instance.submitGoogleAnalytics(false, "error", "BoardControllerDrawAndSwipe", "Load level information in doubleLetters at " + level.getLevelID().ToString("00000"), 1);
          deleteSavedLevel();
          return false;
        }
        string[] doubleValueLetter = s.Split(';');
        if (doubleValueLetter.Length < 4) {
          Fabric.Crashlytics.Crashlytics.RecordCustomException("BoardControllerDrawAndSwipe", "readErrorInLoadLevelDoubleLetters", "errorDoubleLetterArraySize");
          return false;
        }
				board[int.Parse(doubleValueLetter[0]), int.Parse(doubleValueLetter[1])].setupDoubleValueFromFile(doubleValueLetter[2], int.Parse(doubleValueLetter[3]));
      }
    }

    GameObject boardTopBarGo = GameObject.FindGameObjectWithTag("BoardTopBar");
    BoardTopInfoBar boardTopBar = (BoardTopInfoBar) boardTopBarGo.GetComponent(typeof(BoardTopInfoBar));
    // The top bar receives the count still to find for the whole level: total minus found.
    boardTopBar.wordsToBeFoundUpdate(level.getNumberOfWordsToFind() - wordsFound.Count);

    return true;
  }

  /// <summary>
  /// Recreates the finished bar of an already found word from its start and end cells. Here "row"
  /// is the first board index, the axis the swipe code calls "col". A rising first index therefore
  /// gets rotation 0, like a left-to-right swipe.
  /// </summary>
  private void loadLevelSetSelector(string word, int initialRow, int initialCol, int finalRow, int finalCol) {
    GameObject letterSelector;
    float sizeX = board[0, 0].GetComponent<RectTransform>().sizeDelta.x;
    float sizeY = board[0, 0].GetComponent<RectTransform>().sizeDelta.y;
    float size;
    if (sizeX > sizeY) {
      size = sizeY / 2;
    } else {
      size = sizeX / 2;
    }
    
    letterSelector = Object.Instantiate(selectorPrefab) as GameObject;
    letterSelector.GetComponent<RectTransform>().sizeDelta = new Vector2(board[0, 0].GetComponent<RectTransform>().sizeDelta.x, board[0, 0].GetComponent<RectTransform>().sizeDelta.y);
    letterSelector.transform.SetParent(selectorContainer.transform, false);
    letterSelector.transform.localScale = new Vector2(1, 1);
    letterSelector.GetComponent<BoardControlSelector>().set_start_position(board[initialRow, initialCol].transform.localPosition.x, board[initialRow, initialCol].transform.localPosition.y);

    if (finalRow > initialRow && finalCol == initialCol) {
      letterSelector.GetComponent<BoardControlSelector>().set_rotation(0);
      letterSelector.GetComponent<BoardControlSelector>().set_adjust_tam(1, 0.8f);
      letterSelector.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
      letterSelector.GetComponent<BoardControlSelector>().set_adjust_pos(-size, 0);
      // The lengths match lookForCombination: word.Length × cell side for straight bars and
      // (length − 1/3) × cell diagonal for diagonals.
      letterSelector.GetComponent<BoardControlSelector>().set_long(word.Length * sizeX);
    } else if (finalRow < initialRow && finalCol == initialCol) {
      letterSelector.GetComponent<BoardControlSelector>().set_rotation(180);
      letterSelector.GetComponent<BoardControlSelector>().set_adjust_tam(1, 0.8f);
      letterSelector.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
      letterSelector.GetComponent<BoardControlSelector>().set_adjust_pos(size, 0);
      letterSelector.GetComponent<BoardControlSelector>().set_long(word.Length * sizeX);
    } else if (finalRow == initialRow && finalCol < initialCol) {
      letterSelector.GetComponent<BoardControlSelector>().set_rotation(90);
      letterSelector.GetComponent<BoardControlSelector>().set_adjust_tam(1, 0.8f);
      letterSelector.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
      letterSelector.GetComponent<BoardControlSelector>().set_adjust_pos(0, -size);
      letterSelector.GetComponent<BoardControlSelector>().set_long(word.Length * sizeY);
    } else if (finalRow == initialRow && finalCol > initialCol) {
      letterSelector.GetComponent<BoardControlSelector>().set_rotation(270);
      letterSelector.GetComponent<BoardControlSelector>().set_adjust_tam(1, 0.8f);
      letterSelector.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
      letterSelector.GetComponent<BoardControlSelector>().set_adjust_pos(0, size);
      letterSelector.GetComponent<BoardControlSelector>().set_long(word.Length * sizeY);
    } else if (finalRow < initialRow && finalCol < initialCol) {
      letterSelector.GetComponent<BoardControlSelector>().set_rotation(135);
      letterSelector.GetComponent<BoardControlSelector>().set_adjust_tam(1, 0.7f);
      letterSelector.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
      letterSelector.GetComponent<BoardControlSelector>().set_adjust_pos(size / 1.5f, -size / 1.5f);
      letterSelector.GetComponent<BoardControlSelector>().set_long(word.Length * Mathf.Sqrt(Mathf.Pow(sizeX, 2) + Mathf.Pow(sizeY, 2)) - (Mathf.Sqrt(Mathf.Pow(sizeX, 2) + Mathf.Pow(sizeY, 2))) / 3);
    } else if (finalRow > initialRow && finalCol > initialCol) {
      letterSelector.GetComponent<BoardControlSelector>().set_rotation(315);
      letterSelector.GetComponent<BoardControlSelector>().set_adjust_tam(1, 0.7f);
      letterSelector.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
      letterSelector.GetComponent<BoardControlSelector>().set_adjust_pos(-size / 1.5f, size / 1.5f);
      letterSelector.GetComponent<BoardControlSelector>().set_long(word.Length * Mathf.Sqrt(Mathf.Pow(sizeX, 2) + Mathf.Pow(sizeY, 2)) - (Mathf.Sqrt(Mathf.Pow(sizeX, 2) + Mathf.Pow(sizeY, 2))) / 3);
    } else if (finalRow < initialRow && finalCol > initialCol) {
      letterSelector.GetComponent<BoardControlSelector>().set_rotation(225);
      letterSelector.GetComponent<BoardControlSelector>().set_adjust_tam(1, 0.7f);
      letterSelector.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
      letterSelector.GetComponent<BoardControlSelector>().set_adjust_pos(size / 1.5f, size / 1.5f);
      letterSelector.GetComponent<BoardControlSelector>().set_long(word.Length * Mathf.Sqrt(Mathf.Pow(sizeX, 2) + Mathf.Pow(sizeY, 2)) - (Mathf.Sqrt(Mathf.Pow(sizeX, 2) + Mathf.Pow(sizeY, 2))) / 3);
    } else if (finalRow > initialRow && finalCol < initialCol) {
      letterSelector.GetComponent<BoardControlSelector>().set_rotation(45);
      letterSelector.GetComponent<BoardControlSelector>().set_adjust_tam(1, 0.7f);
      letterSelector.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
      letterSelector.GetComponent<BoardControlSelector>().set_adjust_pos(-size / 1.5f, -size / 1.5f);
      letterSelector.GetComponent<BoardControlSelector>().set_long(word.Length * Mathf.Sqrt(Mathf.Pow(sizeX, 2) + Mathf.Pow(sizeY, 2)) - (Mathf.Sqrt(Mathf.Pow(sizeX, 2) + Mathf.Pow(sizeY, 2))) / 3);
    }
    // The bar is closed as found and kept only under selectorContainer, not in any field.
    letterSelector.GetComponent<BoardControlSelector>().set_end_selector(true);
  }

  /// <summary>
  /// Deletes the save only when it belongs to this level, so a save from another level is left
  /// alone.
  /// </summary>
  public void deleteSavedLevel() {
    if (!ZPlayerPrefs.HasKey("board_current_levelInformation")) {
      return;
    }
    if (level.getLevelID() == int.Parse(ZPlayerPrefs.GetString("board_current_levelInformation"))) {
      ZPlayerPrefs.DeleteKey("board_current_levelInformation");
      ZPlayerPrefs.DeleteKey("board_current_boardGrid");
      ZPlayerPrefs.DeleteKey("board_current_wordsFound");
      ZPlayerPrefs.DeleteKey("board_current_wordsNotFound");
      ZPlayerPrefs.DeleteKey("board_current_wordsWithSelector");
      ZPlayerPrefs.DeleteKey("board_current_hiddenObjectID");
      ZPlayerPrefs.DeleteKey("board_current_hiddenObjectWord");
      ZPlayerPrefs.DeleteKey("board_current_hiddenObjectFound");
      ZPlayerPrefs.DeleteKey("board_current_timeSpent");
      ZPlayerPrefs.DeleteKey("board_current_usedImages");
      ZPlayerPrefs.DeleteKey("board_current_doubleLetter");
    }
  }

  /// <summary>
  /// Replaces any save with a scripted tutorial state built from localized text: the grid, the
  /// words to find and the image. Time is zero and nothing is found, so the constructor's load path
  /// restores it.
  /// </summary>
  private void loadLevelForNormalTutorial() {
    if (ZPlayerPrefs.HasKey("board_current_levelInformation")) {
      ZPlayerPrefs.DeleteKey("board_current_levelInformation");
      ZPlayerPrefs.DeleteKey("board_current_boardGrid");
      ZPlayerPrefs.DeleteKey("board_current_wordsFound");
      ZPlayerPrefs.DeleteKey("board_current_wordsNotFound");
      ZPlayerPrefs.DeleteKey("board_current_wordsWithSelector");
      ZPlayerPrefs.DeleteKey("board_current_hiddenObjectID");
      ZPlayerPrefs.DeleteKey("board_current_hiddenObjectWord");
      ZPlayerPrefs.DeleteKey("board_current_hiddenObjectFound");
      ZPlayerPrefs.DeleteKey("board_current_timeSpent");
      ZPlayerPrefs.DeleteKey("board_current_usedImages");
      ZPlayerPrefs.DeleteKey("board_current_doubleLetter");
    }

    ZPlayerPrefs.SetString("board_current_levelInformation", level.getLevelID().ToString("00000"));
    ZPlayerPrefs.SetString("board_current_boardGrid", GameManager.instance.localeGetTextByKey("txt_tutorial_game_scene_normal_board_grid"));
    ZPlayerPrefs.SetString("board_current_wordsFound", string.Empty);
    ZPlayerPrefs.SetString("board_current_wordsNotFound", GameManager.instance.localeGetTextByKey("txt_tutorial_game_scene_normal_words"));
    ZPlayerPrefs.SetString("board_current_wordsWithSelector", string.Empty);
    ZPlayerPrefs.SetString("board_current_hiddenObjectID", string.Empty);
    ZPlayerPrefs.SetString("board_current_hiddenObjectWord", "True");
    ZPlayerPrefs.SetString("board_current_hiddenObjectFound", "True");
    ZPlayerPrefs.SetString("board_current_timeSpent", "0");
    ZPlayerPrefs.SetString("board_current_usedImages", GameManager.instance.localeGetTextByKey("txt_tutorial_game_scene_normal_used_image"));
  }
  public void letterFailedAnimation() {
    foreach (BoardLetter bl in getListOfSwyppedLetters()) {
      // Random.Range(0, 2) returns 0 or 1, so each swiped letter shakes with even chance. The list
      // is cleared afterwards.
      int rng = Random.Range(0, 2);
      if (rng == 1) {
        bl.animationLetterFailed();
      }
    }
    clearListOfSwyppedLetters();
  }
  public void letterFoundAnimation() {
    float count = 0;
    foreach (BoardLetter bl in getListOfSwyppedLetters()) {
      // The delays are staggered by 0.1 per letter (0, 0.1, 0.2, …), so the found effect runs
      // along the word in swipe order.
      bl.animationLetterFound(count * 0.1f);
      count ++;
    }
    clearListOfSwyppedLetters();
  }

}
