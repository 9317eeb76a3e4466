/*
 * Simulates level generation for a word-search game: for a Level it picks board images that carry
 * word lists, chooses word combinations, places them on a PX by PY grid and reports which images
 * were used. initTest runs one or more rounds of createTheBoard. Each round filters candidate
 * images against the pack, the level and recent history, then tries candidates at random through
 * boardGeneratorInit. That call builds a pool of word combinations and draws one. createBoard
 * places it by recursive backtracking in boardGenerator, fills the gaps with random letters and
 * rechecks that no word reads twice. The grid, placed words, combination pools and used start
 * indexes are fields shared by these calls, so each round starts from the state the previous one
 * left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds the state of one level's simulation. Rounds run one after another on the same instance,
/// and board together with boardInitializated carries shape cells from one accepted board to the
/// next round.
/// </summary>
public class TestBoardGeneratorSimulator
{
    /// <summary>
    /// Records one placed word: its text as written on the grid and the ordered list of cells it
    /// covers, first letter first. For an inverted word, value is the reversed text, so reading the
    /// cells in order spells value.
    /// </summary>
    public class WordPosition
    {
        private string value;
        /// <summary>
        /// True when the word was placed reading backwards, from one of directions 4 to 7 in
        /// findSolutions.
        /// </summary>
        private bool inverted;
        /// <summary>
        /// One grid cell; px indexes the first dimension of the board array and py the second.
        /// </summary>
        public struct coordinates
        {
            public int px;
            public int py;
        }
        /// <summary>
        /// Cells in the order the letters were written; the first entry is the start cell.
        /// </summary>
        private List<coordinates> position;

        /// <summary>
        /// Starts the cell list with the first letter's cell; setPosition appends the rest.
        /// </summary>
        public WordPosition(string valueParam, bool invertedParam, int pxParam, int pyParam)
        {
            value = valueParam;
            inverted = invertedParam;
            position = new List<coordinates>();
            coordinates position_;
            position_.px = pxParam;
            position_.py = pyParam;
            position.Add(position_);
        }

        /// <summary>
        /// Copies positionsParam into a new list, so appending to the source list later does not
        /// change this instance's cells.
        /// </summary>
        public WordPosition(string valueParam, bool invertedParam, List<coordinates> positionsParam)
        {
            value = valueParam;
            inverted = invertedParam;
            position = new List<coordinates>(positionsParam);
        }

        /// <summary>
        /// Appends one cell; boardGenerator calls it once for each letter after the first, in
        /// writing order.
        /// </summary>
        public void setPosition(int pxParam, int pyParam)
        {
            coordinates position_;
            position_.px = pxParam;
            position_.py = pyParam;
            position.Add(position_);
        }

        public string getValue()
        {
            return value;
        }

        public bool getInverted()
        {
            return inverted;
        }

        /// <summary>
        /// Returns the internal list itself, so a caller that changes it changes this word's cells.
        /// </summary>
        public List<coordinates> getPosition()
        {
            return position;
        }
    }
    /// <summary>
    /// Image candidate currently being tried; findWordsForAnImage reads its word lists and
    /// createTheBoard records its image ID after a successful board.
    /// </summary>
    private BoardImageController.ImageAndHiddenObjectCandidates candidate;
    /// <summary>
    /// Candidates not yet tried for the current board; createTheBoard removes each one after trying
    /// it.
    /// </summary>
    private List<BoardImageController.ImageAndHiddenObjectCandidates> candidateList;
    /// <summary>
    /// Image IDs of boards already built in this level; used to exclude repeats and listed in the
    /// string initTest returns.
    /// </summary>
    private List<string> imagesUsedInThisLevel;
    /// <summary>
    /// Queue of word counts, one entry per board still to build in a manyBoards level;
    /// createTheBoard drops the front entry after each success.
    /// </summary>
    private List<int> configOfDifficulttiesForManyBoards;
    /// <summary>
    /// Same kind of queue for arcade levels, where every entry is 1.
    /// </summary>
    private List<int> configOfDifficulttiesForArcade;
    /// <summary>
    /// Word combinations for the current image: partial collects them during enumeration, and final
    /// is the pool that getWordsForAnImage draws from and removes from.
    /// </summary>
    private List<List<string>> finalSolutionForCombinations, partialSolutionForCombinations;
    private int listOfMaxCombinations;
    /// <summary>
    /// Start indexes taken by getSubsetOfDictionary, across every image this instance has tried.
    /// </summary>
    private List<int> listOfUsedStartingIndexes;
    private List<string> combinationsUsedPerImage;
    /// <summary>
    /// Number of combinations in the pool right after findWordsForAnImage; zero makes
    /// boardGeneratorInit reject the candidate.
    /// </summary>
    private int totalCombinationsForAnImage;
    private Level level;
    /// <summary>
    /// The output grid, indexed [px, py]: "_" marks an empty cell, "+" a shape cell, and any other
    /// string a letter.
    /// </summary>
    private string[,] board;
    /// <summary>
    /// Set once a board is accepted; while true and the level has shapes, createBoard keeps the
    /// existing "+" cells instead of clearing them.
    /// </summary>
    private bool boardInitializated;
    /// <summary>
    /// Current word combination being placed; null once the pool has no valid combination left.
    /// </summary>
    private string[] words;
    /// <summary>
    /// Placed words of the accepted board, recorded by boardGenerator on the way back out of the
    /// recursion, so the last word comes first.
    /// </summary>
    private List<WordPosition> wordPositions;
    /// <summary>
    /// Word counts waiting for findWordsForAnImage; each boardGeneratorInit call adds one entry
    /// that findWordsForAnImage then takes off the front.
    /// </summary>
    private List<int> multiBoardConfig;
    /// <summary>
    /// Word looked up by extractHiddenObjectFromWordPositions, compared in normal reading order.
    /// </summary>
    private string hiddenObjectWord;
    /// <summary>
    /// Cells of the word matched to hiddenObjectWord after it has been moved out of wordPositions.
    /// </summary>
    private WordPosition hiddenObjectPosition;

    private int PXForTheLevel;/*Param px of level*/
    private int PYForTheLevel;/*Param py of level*/
    /// <summary>
    /// Longest word the grid can hold, the larger side; also the length limit for dictionary words.
    /// </summary>
    private int maxWordSize;
    /// <summary>
    /// Sum of the crossing counts of the placed words, compared with words.Length times the current
    /// factor.
    /// </summary>
    private float globalScore;/*Variable para controlar la densidad de texto y no poder poner más puntos que la densidad actual del texto*/
    /// <summary>
    /// Whether the last boardGenerator run placed every word; it is also assigned at each level of
    /// the recursion.
    /// </summary>
    private bool boardFilled;

    /// <summary>
    /// Reads the grid size from the level, allocates the shared lists and the grid, and sets up the
    /// per-board word-count queue for manyBoards and arcade levels.
    /// </summary>
    public TestBoardGeneratorSimulator(Level levelParam)
    {
        level = new Level(levelParam);
        PXForTheLevel = level.getPX();
        PYForTheLevel = level.getPY();

        // With an 8 by 10 grid, maxWordSize is 10.
        if (PXForTheLevel >= PYForTheLevel)
        {
            maxWordSize = PXForTheLevel;
        }
        else
        {
            maxWordSize = PYForTheLevel;
        }
        boardInitializated = false;
        finalSolutionForCombinations = new List<List<string>>();
        partialSolutionForCombinations = new List<List<string>>();
        combinationsUsedPerImage = new List<string>();
        listOfUsedStartingIndexes = new List<int>();
        wordPositions = new List<WordPosition>();
        // Cells start null; createBoard writes "_" into every cell before the first placement.
        board = new string[PXForTheLevel, PYForTheLevel];
        imagesUsedInThisLevel = new List<string>();
        multiBoardConfig = new List<int>();
        candidateList = new List<BoardImageController.ImageAndHiddenObjectCandidates>();

        // Only these two types get a queue; for any other type both queues stay null and initTest
        // builds a single board.
        if (level.getTypeBoard() == Level.LevelType.manyBoards)
        {
            configOfDifficulttiesForManyBoards = new List<int>();
            configureDifficultiesForManyBoards();
        }
        else if (level.getTypeBoard() == Level.LevelType.arcade)
        {
            configOfDifficulttiesForArcade = new List<int>();
            configureDifficultiesForArcade();
        }
    }

	/*ALL MAIN METHODS*/
	public string initTest()
    {
        // Starts at 1 so the loops below run whenever their queue has entries; if a queue is empty
        // from the start, no board is built and the result still begins with 1.
        int returnCreateBoard = 1;
        if (level.getTypeBoard() == Level.LevelType.manyBoards)
        {
            // Builds one board per queue entry and stops at the first failure, leaving the failure
            // code in returnCreateBoard.
            while (configOfDifficulttiesForManyBoards.Count > 0 && returnCreateBoard == 1)
            {
                returnCreateBoard = createTheBoard();
            }
        }
        else if (level.getTypeBoard() == Level.LevelType.arcade)
        {
            while (configOfDifficulttiesForArcade.Count > 0 && returnCreateBoard == 1)
            {
                returnCreateBoard = createTheBoard();
            }
        }
        else
        {
            // Other level types build one board with the level's full word count.
            returnCreateBoard = createTheBoard();
        }

        // History is saved even after a failed round, holding whatever images were recorded before
        // the failure.
        addUsedImagesToLastLevelsUsedImages();
        // The result is the code, the level ID padded to five digits, and each image ID followed
        // by ";". For level 42 with two boards built: "1,00042,imgA;imgB;".
        string result = returnCreateBoard.ToString() + "," + level.getLevelID().ToString("00000") + ",";

        foreach (string img in imagesUsedInThisLevel)
        {
            // Empty IDs are left out of the returned list.
            if (img != string.Empty)
            {
                result += img + ";";
            }
        }
        return result;
    }

    /*==================================*/

    private int createTheBoard()
    {
        // Rebuilds the candidate list for the word count at the front of the queue; that entry is
        // removed only after this board succeeds.
        if (level.getTypeBoard() == Level.LevelType.manyBoards)
        {
            generateCandidateListForBoard(configOfDifficulttiesForManyBoards[0]);
        }
        else if (level.getTypeBoard() == Level.LevelType.arcade)
        {
            generateCandidateListForBoard(configOfDifficulttiesForArcade[0]);
        }
        else
        {
            generateCandidateListForBoard();
        }


        bool boardInit = false;
        // Tries random candidates until one yields a board. Each tried candidate is removed, the
        // successful one too, but the candidate field keeps pointing to it for the image ID
        // recorded below.
        while (candidateList.Count > 0 && !boardInit)
        {
            // UnityEngine.Random.Range with ints excludes the upper bound, so any index of the
            // list can be drawn.
            candidate = candidateList[UnityEngine.Random.Range(0, candidateList.Count)];
            if (level.getTypeBoard() == Level.LevelType.manyBoards)
            {
                boardInit = boardGeneratorInit(configOfDifficulttiesForManyBoards[0]);
            }
            else if (level.getTypeBoard() == Level.LevelType.arcade)
            {
                boardInit = boardGeneratorInit(configOfDifficulttiesForArcade[0]);
            }
            else
            {
                boardInit = boardGeneratorInit();
            }

            candidateList.Remove(candidate);
        }


        // -10 means every candidate was tried without producing a board.
        if (candidateList.Count <= 0 && !boardInit)
        {
            return -10;
        }
        if (!boardInit)
        {
            return -11;
        }

        // The Count check keeps RemoveAt(0) off an empty queue.
        if (level.getTypeBoard() == Level.LevelType.manyBoards && configOfDifficulttiesForManyBoards.Count > 0)
        {
            configOfDifficulttiesForManyBoards.RemoveAt(0);
        }
        else if (level.getTypeBoard() == Level.LevelType.arcade && configOfDifficulttiesForArcade.Count > 0)
        {
            configOfDifficulttiesForArcade.RemoveAt(0);
        }

        // candidate still holds the image that produced the accepted board.
        imagesUsedInThisLevel.Add(candidate.boardImageCandidate.getImageID());
        return 1;
    }

    /// <summary>
    /// Fills candidateList for a board with the level's full word count. Images come from
    /// GameManager for the level, the larger grid side and the word count, then pass filters that
    /// drop one exclusion at a time until something is left.
    /// </summary>
    private void generateCandidateListForBoard()
    {
        List<BoardImageController.ImageAndHiddenObjectCandidates> preCandidateList;
        // The pack number is the level ID divided by 1000 with integer division, so level 12345
        // belongs to pack 12.
        List<string> imagesUsedInThisPack = GameManager.instance.packGetListOfImagesUsedInPack(level.getLevelID() / 1000);
        List<string> boardImagesUsedLastLevels;
        // Arcade and other levels keep separate recent-image histories under their own keys.
        if (level.getTypeBoard() == Level.LevelType.arcade)
        {
            if (ZPlayerPrefs.HasKey("board_images_used_last_levels_arcade"))
            {
                boardImagesUsedLastLevels = new List<string>(ZPlayerPrefs.GetString("board_images_used_last_levels_arcade").Split(';'));
            }
            else
            {
                boardImagesUsedLastLevels = new List<string>();
            }
        }
        else {
            if (ZPlayerPrefs.HasKey("board_images_used_last_levels"))
            {
                boardImagesUsedLastLevels = new List<string>(ZPlayerPrefs.GetString("board_images_used_last_levels").Split(';'));
            }
            else
            {
                boardImagesUsedLastLevels = new List<string>();
            }
        }
        // The stored string ends with ";", so Split leaves a trailing empty entry; List.Remove
        // takes out only the first empty string.
        boardImagesUsedLastLevels.Remove(string.Empty);

        // The larger side is passed as the size for the lookup, matching maxWordSize.
        if (level.getPX() >= level.getPY())
        {
            preCandidateList = GameManager.instance.levelGetImagesForALevelFromDictionary(level.getLevelID(), level.getPX(), level.getNumberOfWordsToFind());
        }
        else
        {
            preCandidateList = GameManager.instance.levelGetImagesForALevelFromDictionary(level.getLevelID(), level.getPY(), level.getNumberOfWordsToFind());
        }
        // With no images at all, an error event is reported and candidateList is left unchanged.
        if (preCandidateList.Count == 0)
        {
            GameManager.instance.submitGoogleAnalytics(false, "error", "getCandidateForBoard", "onPreCandidates at " + level.getLevelID().ToString("00000"), 1);
            return;
        }

        foreach (BoardImageController.ImageAndHiddenObjectCandidates c in preCandidateList)
        {

            // First pass rejects images already used in this pack, in this level, or in the recent
            // history.
            if (!imagesUsedInThisPack.Contains(c.boardImageCandidate.getImageID()) && !imagesUsedInThisLevel.Contains(c.boardImageCandidate.getImageID()) && !boardImagesUsedLastLevels.Contains(c.boardImageCandidate.getImageID()))
            {
                candidateList.Add(c);
            }
        }
        //If the level does not have candidates
        if (candidateList.Count == 0)
        {
            // Second pass allows pack repeats but still rejects level and history repeats. Each
            // relaxation reports its own analytics event.
            GameManager.instance.submitGoogleAnalytics(false, "BoardCreator", "LevelWithPackPicRepetition", level.getLevelID().ToString("00000"), 1);
            foreach (BoardImageController.ImageAndHiddenObjectCandidates c in preCandidateList)
            {

                if (!imagesUsedInThisLevel.Contains(c.boardImageCandidate.getImageID()) && !boardImagesUsedLastLevels.Contains(c.boardImageCandidate.getImageID()))
                {
                    candidateList.Add(c);
                }
            }

            if (candidateList.Count == 0)
            {
                GameManager.instance.submitGoogleAnalytics(false, "BoardCreator", "LevelWithLastLevelPicRepetition", level.getLevelID().ToString("00000"), 1);
                foreach (BoardImageController.ImageAndHiddenObjectCandidates c in preCandidateList)
                {

                    // Third pass rejects only images already used in this level.
                    if (!imagesUsedInThisLevel.Contains(c.boardImageCandidate.getImageID()))
                    {
                        candidateList.Add(c);
                    }
                }
            }

            if (candidateList.Count == 0)
            {
                GameManager.instance.submitGoogleAnalytics(false, "BoardCreator", "LevelWithLevelPicRepetition", level.getLevelID().ToString("00000"), 1);
                // Last pass accepts every image, including ones already used in this level.
                foreach (BoardImageController.ImageAndHiddenObjectCandidates c in preCandidateList)
                {
                    candidateList.Add(c);
                }
            }
            if (candidateList.Count == 0)
            {
                GameManager.instance.submitGoogleAnalytics(false, "BoardCreator", "LevelWithNoPics", level.getLevelID().ToString("00000"), 1);
            }

        }
    }

    /// <summary>
    /// Same as the overload above, but for a given word count, used by manyBoards and arcade
    /// rounds. It clears candidateList first because it runs once per board.
    /// </summary>
    private void generateCandidateListForBoard(int numWords)
    {
        candidateList.Clear();
        List<BoardImageController.ImageAndHiddenObjectCandidates> preCandidateList;
        List<string> imagesUsedInThisPack = GameManager.instance.packGetListOfImagesUsedInPack(level.getLevelID() / 1000);
        List<string> boardImagesUsedLastLevels;
        if (level.getTypeBoard() == Level.LevelType.arcade)
        {
            if (ZPlayerPrefs.HasKey("board_images_used_last_levels_arcade"))
            {
                boardImagesUsedLastLevels = new List<string>(ZPlayerPrefs.GetString("board_images_used_last_levels_arcade").Split(';'));
            }
            else
            {
                boardImagesUsedLastLevels = new List<string>();
            }


        }
        else
        {
            if (ZPlayerPrefs.HasKey("board_images_used_last_levels"))
            {
                boardImagesUsedLastLevels = new List<string>(ZPlayerPrefs.GetString("board_images_used_last_levels").Split(';'));
            }
            else
            {
                boardImagesUsedLastLevels = new List<string>();
            }
        }

        if (level.getPX() >= level.getPY())
        {
            // numWords from the queue replaces the level's total word count in the lookup.
            preCandidateList = GameManager.instance.levelGetImagesForALevelFromDictionary(level.getLevelID(), level.getPX(), numWords);
        }
        else
        {
            preCandidateList = GameManager.instance.levelGetImagesForALevelFromDictionary(level.getLevelID(), level.getPY(), numWords);
        }
        if (preCandidateList.Count == 0)
        {
            GameManager.instance.submitGoogleAnalytics(false, "error", "getCandidateForBoard", "onPreCandidates at " + level.getLevelID().ToString("00000"), 1);
            return;
        }

        // Same four-step fallback as above: exclude pack, level and history repeats, then
        // progressively fewer.
        foreach (BoardImageController.ImageAndHiddenObjectCandidates c in preCandidateList)
        {

            if (!imagesUsedInThisPack.Contains(c.boardImageCandidate.getImageID()) && !imagesUsedInThisLevel.Contains(c.boardImageCandidate.getImageID()) && !boardImagesUsedLastLevels.Contains(c.boardImageCandidate.getImageID()))
            {
                candidateList.Add(c);
            }
        }
        //If the level does not have candidates
        if (candidateList.Count == 0)
        {
            GameManager.instance.submitGoogleAnalytics(false, "BoardCreator", "LevelWithPackPicRepetition", level.getLevelID().ToString("00000"), 1);
            foreach (BoardImageController.ImageAndHiddenObjectCandidates c in preCandidateList)
            {

                if (!imagesUsedInThisLevel.Contains(c.boardImageCandidate.getImageID()) && !boardImagesUsedLastLevels.Contains(c.boardImageCandidate.getImageID()))
                {
                    candidateList.Add(c);
                }
            }

            if (candidateList.Count == 0)
            {
                GameManager.instance.submitGoogleAnalytics(false, "BoardCreator", "LevelWithLastLevelPicRepetition", level.getLevelID().ToString("00000"), 1);
                foreach (BoardImageController.ImageAndHiddenObjectCandidates c in preCandidateList)
                {

                    if (!imagesUsedInThisLevel.Contains(c.boardImageCandidate.getImageID()))
                    {
                        candidateList.Add(c);
                    }
                }
            }

            if (candidateList.Count == 0)
            {
                GameManager.instance.submitGoogleAnalytics(false, "BoardCreator", "LevelWithLevelPicRepetition", level.getLevelID().ToString("00000"), 1);
                foreach (BoardImageController.ImageAndHiddenObjectCandidates c in preCandidateList)
                {
                    candidateList.Add(c);
                }
            }
            if (candidateList.Count == 0)
            {
                GameManager.instance.submitGoogleAnalytics(false, "BoardCreator", "LevelWithNoPics", level.getLevelID().ToString("00000"), 1);
            }

        }
    }

    /// <summary>
    /// Tries to build a board from the current candidate. The clears drop the combination pools and
    /// placed words left by the previous candidate before the pool is refilled from this
    /// candidate's words.
    /// </summary>
    public bool boardGeneratorInit()
    {
        finalSolutionForCombinations.Clear();
        partialSolutionForCombinations.Clear();
        combinationsUsedPerImage.Clear();
        wordPositions.Clear();
        // findWordsForAnImage takes its word count from the front of multiBoardConfig, so the
        // count must be queued just before the call.
        multiBoardConfig.Add(level.getNumberOfWordsToFind());
        findWordsForAnImage();
        // No combination passed the shared-letter filter, or the dictionary had fewer words than
        // needed.
        if (totalCombinationsForAnImage == 0)
        {
            return false;
        }
        // drawValidWords sets words to null once the pool has no valid combination left.
        drawValidWords();

        if (words == null)
        {
            return false;
        }
        return createBoard();
    }

    /// <summary>
    /// Word-count overload used per board in manyBoards and arcade levels; otherwise the same
    /// sequence as above.
    /// </summary>
    public bool boardGeneratorInit(int numWords)
    {
        finalSolutionForCombinations.Clear();
        partialSolutionForCombinations.Clear();
        combinationsUsedPerImage.Clear();
        wordPositions.Clear();

        multiBoardConfig.Add(numWords);

        findWordsForAnImage();
        if (totalCombinationsForAnImage == 0)
        {
            return false;
        }
        drawValidWords();
        if (words == null)
        {
            return false;
        }
        return createBoard();
    }

    /// <summary>
    /// Places the current words and fills the rest of the grid, retrying until a placement meets
    /// the crossing target and no word reads twice. A combination that cannot be placed at all, or
    /// whose fill keeps repeating a word, is dropped for a new draw; false is returned once the
    /// pool runs out.
    /// </summary>
    public bool createBoard()
    {

        // Scratch grid: boardGenerator writes letters here for collision checks, while board only
        // receives a complete placement.
        string[,] boardAux = new string[PXForTheLevel, PYForTheLevel];
        bool isValidBoard = false;

        // Fraction of words.Length that the total crossing count must reach; it starts at 0.6 and
        // goes back to 0.6 whenever a new combination is drawn.
        float factor = 0.6f;
        // isValidBoard starts false, so the loop always runs at least once and ends only when a
        // placement is both filled and accepted.
        while (!boardFilled || !isValidBoard)
        {
            wordPositions.Clear();
            isValidBoard = false;
            for (int px = 0; px < PXForTheLevel; px++)
            {
                for (int py = 0; py < PYForTheLevel; py++)
                {
                    // Shape cells from an earlier accepted board are kept only once a board exists
                    // and the level uses shapes; otherwise every cell is cleared.
                    if (boardInitializated && level.getRatioOfShapes() > 0)
                    {
                        if (board[px, py] == "+")/*Shape case*/
                        {
                            boardAux[px, py] = "+";
                        }
                        else
                        {
                            board[px, py] = "_";
                            boardAux[px, py] = "_";
                        }
                    }
                    else
                    {
                        board[px, py] = "_";
                        boardAux[px, py] = "_";
                    }

                }
            }

            // globalScore is summed inside boardGenerator, so it must be zeroed before each run.
            globalScore = 0;
            float scoreToPass = 0;

            /*Porcentaje al que hay que llegar con la puntuación maxima que se puede obtener haciendo el boardGenerator*/
            scoreToPass = words.Length * factor;
            // Recursion starts at the first word; on success, board and wordPositions hold the
            // placement.
            boardFilled = boardGenerator(0, boardAux, words);
            // With 5 words the first target is 3.0 crossings. Each filled run that misses it
            // lowers factor by 0.005, so after 20 misses the target is 2.5, and after about 120 it
            // reaches zero and any filled placement passes.
            if (globalScore >= scoreToPass && boardFilled)
            {
                isValidBoard = true;

            }
            else
            {
                factor -= 0.005f;
            }

            // A combination that cannot be placed gets no retry; a new one is drawn and the target
            // starts over.
            if (!boardFilled)
            {
                factor = 0.6f;
                drawValidWords();

                if (words == null)
                {
                    return false;
                }
            }
            else if (isValidBoard)
            {
                // Shapes are added once, on the first accepted board of a level with shapes, in
                // random cells still "_" after the words are placed.
                if (level.getRatioOfShapes() > 0 && !boardInitializated)
                {
                    shapesInsertInBoard(boardAux);
                }
                // The fill works on a clone, so boardAux keeps its "_" cells for a refill if a
                // word repeats.
                string[,] newBoard = (string[,])boardAux.Clone();
                boardFill(newBoard);
                int countValidator = 0;
                // The fill is checked up to five times, and each failed check refills from
                // boardAux; countValidator is set to 5 to leave the loop on success.
                while (countValidator < 5)
                {
                    bool wordRepeated = false;
                    for (int index = 0; index < words.Length; index++)
                    {
                        // wordRepeated becomes true when some word is found more than once, which
                        // means the fill has to be redone.
                        if (words[index] != string.Empty && !checkIfValid(newBoard, words[index]))
                        {
                            wordRepeated = true;
                        }
                    }
                    if (!wordRepeated)
                    {
                        isValidBoard = true;
                        countValidator = 5;
                    }
                    else
                    {
                        newBoard = (string[,])boardAux.Clone();
                        boardFill(newBoard);
                        countValidator++;
                        isValidBoard = false;
                    }
                }

                // Letters from the last fill go into the "_" cells of board; cells already holding
                // placed letters or "+" keep their values.
                boardCopy(newBoard);
                // A combination that still reads a word twice after every fill is dropped like one
                // that does not fit.
                if (!isValidBoard)
                {
                    factor = 0.6f;
                    drawValidWords();
                    if (words == null)
                    {
                        return false;
                    }
                }
            }
        }




        // Only an accepted board sets boardInitializated, which makes later rounds keep its shape
        // cells.
        if (boardFilled && isValidBoard)
        {
            boardInitializated = true;
            // Uses whatever hiddenObjectWord currently holds; when it matches no placed word,
            // wordPositions is left whole.
            extractHiddenObjectFromWordPositions();
            return true;
        }
        return false;

    }

    /// <summary>
    /// Rebuilds the grid for a word list given by the caller, keeping shape cells. Unlike
    /// createBoard it has no pool to draw from, so any failure returns false.
    /// </summary>
    public bool resetBoard(string[] newWordsForGenerateBoard, string hiddenObjectParam)
    {
        string[,] boardAux = new string[PXForTheLevel, PYForTheLevel];
        bool isValidBoard = false;
        float factor = 0.6f;
        // The given array becomes the word list that boardGenerator and checkIfValid read.
        words = newWordsForGenerateBoard;
        while (!boardFilled || !isValidBoard)
        {
            wordPositions.Clear();
            isValidBoard = false;
            for (int px = 0; px < PXForTheLevel; px++)
            {
                for (int py = 0; py < PYForTheLevel; py++)
                {
                    // Shape cells are kept whenever the level has shapes, without checking
                    // boardInitializated, and no new shapes are inserted here.
                    if (level.getRatioOfShapes() > 0 && board[px, py] == "+")/*Shape case*/
                    {
                        boardAux[px, py] = "+";
                    }
                    else
                    {
                        board[px, py] = "_";
                        boardAux[px, py] = "_";
                    }
                }
            }

            globalScore = 0;
            float scoreToPass = 0;

            /*Porcentaje al que hay que llegar con la puntuación maxima que se puede obtener haciendo el boardGenerator*/
            scoreToPass = words.Length * factor;
            boardFilled = boardGenerator(0, boardAux, words);
            // The placement tries every spot, and these words are never redrawn, so a list that
            // does not fit now never will.
            if (!boardFilled)
            {
                return false;
            }
            // Same target as in createBoard: it drops by 0.005 per word after each miss until a
            // random placement reaches it.
            if (globalScore >= scoreToPass && boardFilled)
            {
                isValidBoard = true;
            }
            else
            {
                factor -= 0.005f;
            }

            if (isValidBoard)
            {
                // Same fill-and-check cycle as createBoard, on a clone of boardAux.
                string[,] newBoard = (string[,])boardAux.Clone();
                boardFill(newBoard);
                int countValidator = 0;
                while (countValidator < 5)
                {
                    bool wordRepeated = false;
                    for (int index = 0; index < words.Length; index++)
                    {
                        if (words[index] != string.Empty && !checkIfValid(newBoard, words[index]))
                        {
                            wordRepeated = true;
                        }
                    }
                    if (!wordRepeated)
                    {
                        isValidBoard = true;
                        countValidator = 5;
                    }
                    else
                    {
                        newBoard = (string[,])boardAux.Clone();
                        boardFill(newBoard);
                        countValidator++;
                        isValidBoard = false;
                    }
                }
                boardCopy(newBoard);
                // The same holds when a word still reads twice after every fill.
                if (!isValidBoard)
                {
                    return false;
                }
            }
        }
        if (boardFilled && isValidBoard)
        {
            // An empty hiddenObjectParam leaves hiddenObjectWord and wordPositions unchanged.
            if (hiddenObjectParam != string.Empty)
            {
                hiddenObjectWord = hiddenObjectParam;
                extractHiddenObjectFromWordPositions();
            }


            return true;
        }
        return false;
    }

    /// <summary>
    /// Places words[index] and every later word on boardAux by recursive backtracking. On success
    /// it writes each word into board and wordPositions, deepest word first, adds the crossing
    /// counts to globalScore and returns true. Before each next candidate position boardAux is
    /// restored, and false is returned when no position works.
    /// </summary>
    private bool boardGenerator(int index, string[,] boardAux, string[] words)
    {
        string wordInBoard = words[index];
        int Px, Py;
        int crossing = 0;
        bool invertedWord = false;

        // The reversed text is what gets written for directions 4 to 7, which findSolutions
        // reports for the reversed word.
        string reversedWord = string.Empty;
        for (int x = wordInBoard.Length - 1; x >= 0; x--)
        {
            reversedWord += wordInBoard[x];
        }

        // Every position where the word fits on the current scratch grid, each with its count of
        // shared letters.
        List<Solution> solutions = findSolutions(boardAux, wordInBoard);

        // Sorted by crossing count, highest first, so all crossing solutions sit at the front of
        // the list.
        solutions.Sort(delegate (Solution x, Solution y) { return -1 * ((x.getCrossing()).CompareTo(y.getCrossing())); });


        // Counts the solutions that share a letter; for the first word it stays 0, so any position
        // may be drawn.
        int solutionsCrossigsOverOneToSelect = 0;
        //Selects always an intersect solution (if the word is the first then does not need to intersect) and then select a random solution
        if (index > 0)
        {
            foreach (Solution s in solutions)
            {
                if (s.getCrossing() > 0)
                {
                    solutionsCrossigsOverOneToSelect++;
                }
            }
        }

        // Each pass removes the drawn solution, so the loop ends once every position for this word
        // has been tried.
        while (solutions.Count > 0)
        {
            Solution aux;
            int dir;
            int alt;

            //Select crossing solution and then any solution
            if (solutionsCrossigsOverOneToSelect > 0)
            {
                alt = solutionsCrossigsOverOneToSelect;
                solutionsCrossigsOverOneToSelect--;
            }
            else
            {
                alt = solutions.Count;
            }

            // While crossing solutions remain, alt shrinks by one per pass and the draw stays
            // within the front alt entries, which are exactly the untried crossing ones: with 3 of
            // them the draws are below 3, then 2, then 1. After that the draw spans the whole
            // remaining list.
            int rand = UnityEngine.Random.Range(0, alt);
            aux = solutions[rand];

            dir = aux.getDir();
            Px = aux.getPx();
            Py = aux.getPy();
            crossing = aux.getCrossing();
            solutions.RemoveAt(rand);
            // Directions 4 to 7 are the reversed word written along directions 0 to 3, so the
            // writing code below only handles 0 to 3.
            if (dir > 3)
            {
                dir -= 4;
                wordInBoard = reversedWord;
                invertedWord = true;
            }
            else
            {
                wordInBoard = words[index];
                invertedWord = false;
            }
            // The last word ends the recursion: it is written to board and boardAux and counts as
            // a full success.
            if (index == words.Length - 1)
            {

                if (dir == 0)/*HORIZONTAL RIGHT*/
                {
                    // Letters go straight into board; a WordPosition is created at the first
                    // letter and each later cell is appended to it.
                    int Print = Px;
                    int posWord = 0;
                    while (Print < wordInBoard.Length + Px)
                    {
                        if (posWord == 0)
                        {
                            WordPosition wordPosition;
                            if (invertedWord)
                            {
                                wordPosition = new WordPosition(wordInBoard, true, Print, Py);
                            }
                            else
                            {

                                wordPosition = new WordPosition(wordInBoard, false, Print, Py);
                            }
                            wordPositions.Add(wordPosition);
                        }
                        else
                        {
                            wordPositions[wordPositions.Count - 1].setPosition(Print, Py);
                        }
                        board[Print, Py] = wordInBoard[posWord].ToString();
                        Print++;
                        posWord++;
                    }

                }

                else if (dir == 1)/*VERTICAL DOWN*/
                {
                    int Print = Py;
                    int posWord = 0;
                    while (Print < wordInBoard.Length + Py)
                    {
                        if (posWord == 0)
                        {
                            WordPosition wordPosition;
                            if (invertedWord)
                            {
                                wordPosition = new WordPosition(wordInBoard, true, Px, Print);
                            }
                            else
                            {
                                wordPosition = new WordPosition(wordInBoard, false, Px, Print);
                            }
                            wordPositions.Add(wordPosition);
                        }
                        else
                        {
                            wordPositions[wordPositions.Count - 1].setPosition(Px, Print);
                        }
                        board[Px, Print] = wordInBoard[posWord].ToString();
                        Print++;
                        posWord++;
                    }
                }

                else if (dir == 2)/*DIAGONAL DOWN*/
                {
                    // Diagonal down advances both coordinates; the loop runs for the word's
                    // length, bounded by x.
                    int Printx = Px;
                    int Printy = Py;
                    int posWord = 0;
                    while (Printx < wordInBoard.Length + Px)
                    {

                        if (posWord == 0)
                        {
                            WordPosition wordPosition;
                            if (invertedWord)
                            {
                                wordPosition = new WordPosition(wordInBoard, true, Printx, Printy);
                            }
                            else
                            {

                                wordPosition = new WordPosition(wordInBoard, false, Printx, Printy);
                            }
                            wordPositions.Add(wordPosition);

                        }
                        else
                        {
                            wordPositions[wordPositions.Count - 1].setPosition(Printx, Printy);
                        }

                        board[Printx, Printy] = wordInBoard[posWord].ToString();
                        Printx++;
                        Printy++;
                        posWord++;
                    }
                }
                else if (dir == 3)/*DIAGONAL ¿UP?*/
                {
                    // Diagonal up advances x and lowers y, matching the start cells findSolutions
                    // chose with py at least the length minus one.
                    int Printx = Px;
                    int Printy = Py;
                    int posWord = 0;
                    while (Printx < wordInBoard.Length + Px)
                    {

                        if (posWord == 0)
                        {
                            WordPosition wordPosition;
                            if (invertedWord)
                            {
                                wordPosition = new WordPosition(wordInBoard, true, Printx, Printy);
                            }
                            else
                            {

                                wordPosition = new WordPosition(wordInBoard, false, Printx, Printy);
                            }
                            wordPositions.Add(wordPosition);
                        }
                        else
                        {
                            wordPositions[wordPositions.Count - 1].setPosition(Printx, Printy);
                        }

                        board[Printx, Printy] = wordInBoard[posWord].ToString();
                        Printx++;
                        Printy--;
                        posWord++;
                    }
                }
                // The scratch grid also receives the last word; writeInBoardAux writes into
                // boardAux in place.
                boardAux = writeInBoardAux(boardAux, dir, Px, Py, wordInBoard);

                // Adds the number of letters this word shares with words placed before it.
                globalScore += crossing;
                return true;//RETORNAMOS BOARDFILLED=TRUE
            }
            // The recursion places the remaining words on top of this placement. If it fails, the
            // grid goes back to how it was before this word and the loop tries the next candidate
            // position for this word, and false is returned only when none is left.
            string[,] boardAuxBefore = (string[,])boardAux.Clone();
            // writeInBoardAux writes this word into boardAux itself, so the deeper call sees it.
            boardFilled = boardGenerator(index + 1, writeInBoardAux(boardAux, dir, Px, Py, wordInBoard), words);
            if (boardFilled)
            {
                // This word is written to board only after all later words are placed, so failed
                // branches never touch board or wordPositions.
                if (dir == 0)/*HORIZONTAL RIGHT*/
                {
                    int Print = Px;
                    int posWord = 0;
                    while (Print < wordInBoard.Length + Px)
                    {
                        if (posWord == 0)
                        {
                            WordPosition wordPosition;
                            if (invertedWord)
                            {
                                wordPosition = new WordPosition(wordInBoard, true, Print, Py);
                            }
                            else
                            {

                                wordPosition = new WordPosition(wordInBoard, false, Print, Py);
                            }
                            wordPositions.Add(wordPosition);
                        }
                        else
                        {
                            wordPositions[wordPositions.Count - 1].setPosition(Print, Py);
                        }

                        board[Print, Py] = wordInBoard[posWord].ToString();
                        Print++;
                        posWord++;
                    }

                }

                else if (dir == 1)/*VERTICAL DOWN*/
                {
                    int Print = Py;
                    int posWord = 0;
                    while (Print < wordInBoard.Length + Py)
                    {

                        if (posWord == 0)
                        {
                            WordPosition wordPosition;
                            if (invertedWord)
                            {
                                wordPosition = new WordPosition(wordInBoard, true, Px, Print);
                            }
                            else
                            {
                                wordPosition = new WordPosition(wordInBoard, false, Px, Print);
                            }
                            wordPositions.Add(wordPosition);
                        }
                        else
                        {
                            wordPositions[wordPositions.Count - 1].setPosition(Px, Print);
                        }

                        board[Px, Print] = wordInBoard[posWord].ToString();
                        Print++;
                        posWord++;
                    }
                }

                else if (dir == 2)/*DIAGONAL DOWN*/
                {
                    int Printx = Px;
                    int Printy = Py;
                    int posWord = 0;

                    while (Printx < wordInBoard.Length + Px)
                    {

                        if (posWord == 0)
                        {
                            WordPosition wordPosition;
                            if (invertedWord)
                            {
                                wordPosition = new WordPosition(wordInBoard, true, Printx, Printy);
                            }
                            else
                            {

                                wordPosition = new WordPosition(wordInBoard, false, Printx, Printy);
                            }
                            wordPositions.Add(wordPosition);
                        }
                        else
                        {
                            wordPositions[wordPositions.Count - 1].setPosition(Printx, Printy);
                        }

                        board[Printx, Printy] = wordInBoard[posWord].ToString();
                        Printx++;
                        Printy++;
                        posWord++;
                    }
                }

                else if (dir == 3)/*DIAGONAL ¿UP?*/
                {
                    int Printx = Px;
                    int Printy = Py;
                    int posWord = 0;

                    while (Printx < wordInBoard.Length + Px)
                    {

                        if (posWord == 0)
                        {
                            WordPosition wordPosition;
                            if (invertedWord)
                            {
                                wordPosition = new WordPosition(wordInBoard, true, Printx, Printy);
                            }
                            else
                            {

                                wordPosition = new WordPosition(wordInBoard, false, Printx, Printy);
                            }
                            wordPositions.Add(wordPosition);
                        }
                        else
                        {
                            wordPositions[wordPositions.Count - 1].setPosition(Printx, Printy);
                        }

                        board[Printx, Printy] = wordInBoard[posWord].ToString();
                        Printx++;
                        Printy--;
                        posWord++;
                    }
                }
                globalScore += crossing;
                return true;
            }
            // Takes this word's letters back off the scratch grid before the next candidate
            // position is tried.
            Array.Copy(boardAuxBefore, boardAux, boardAux.Length);
        }
        // Reached when no position for this word lets the remaining words be placed.
        return false;//NO ES VALIDO
    }

    /// <summary>
    /// Writes wordInBoard into the grid from (Posx, Posy) along direction 0 to 3. auxt is
    /// reassigned to boardAux, so the letters land in the caller's array and that same array is
    /// returned; the restore by Array.Copy in boardGenerator relies on this.
    /// </summary>
    private string[,] writeInBoardAux(string[,] boardAux, int dir, int Posx, int Posy, string wordInBoard)
    {

        string[,] auxt = new string[PXForTheLevel, PYForTheLevel];
        auxt = boardAux;

        if (dir == 0)/*HORIZONTAL RIGHT*/
        {
            int i = Posx;
            int j = 0;
            while (i < wordInBoard.Length + Posx)
            {
                auxt[i, Posy] = wordInBoard[j].ToString();
                i++; j++;
            }
        }
        else if (dir == 1)/*VERTICAL DOWN*/
        {
            int i = Posy;
            int j = 0;
            while (i < wordInBoard.Length + Posy)
            {
                auxt[Posx, i] = wordInBoard[j].ToString();
                i++; j++;
            }

        }
        else if (dir == 2)/*DIAGONAL DOWN*/
        {
            int a = Posx;
            int b = Posy;
            int c = 0;

            while (a < wordInBoard.Length + Posx)
            {
                auxt[a, b] = wordInBoard[c].ToString();
                a++; b++; c++;
            }
        }
        else if (dir == 3)/*DIAGONAL ¿UP?*/
        {
            int a = Posx;
            int b = Posy;
            int c = 0;

            while (a < wordInBoard.Length + Posx)
            {
                auxt[a, b] = wordInBoard[c].ToString();
                a++; b--; c++;
            }

        }
        return auxt;
    }

    /// <summary>
    /// Returns false when the word occurs more than once on the filled grid, counting both reading
    /// orders along rows, columns and both diagonals.
    /// </summary>
    private bool checkIfValid(string[,] boardAux, string word)
    {
        //Validadorrr tenemos que chequear si las palabras son validas en todas sus posiciones ya que puede coincidir otra palabra en el sopaletras,
        //para ello, debemos imprimir en 4 variantes del tablero la upgrade (horizontal, vertical, diagonal hcia abajo, diagonal hacia arriba), si alguna de ellas
        //es valida, pondremos la posición a verdadero y después minimizaremos el tablero. 

        int countValidations = 0;
        string reversedWord = string.Empty;
        for (int i = word.Length - 1; i >= 0; i--)
        {
            reversedWord += word[i];
        }

        // A palindrome matches the same cells forwards and backwards, so one placement counts
        // twice; starting at -1 lets it pass. For "ANA" placed once, the count goes -1, 0, 1.
        if (word == reversedWord)
        {
            countValidations--;
        }

        // Directions 0 to 3 look for the word and 4 to 7 for its reverse along the same lines, and
        // the method returns as soon as the count passes 1.
        for (int dir = 0; dir < 8; dir++)
        {

            if (dir == 0 || dir == 4)/*horizontal*/
            {
                // Start columns stop at PX minus the length, so px + j stays inside the grid.
                for (int px = 0; px <= PXForTheLevel - word.Length; px++)
                {
                    for (int py = 0; py < PYForTheLevel; py++)
                    {
                        int j = 0;
                        if (dir == 0)
                        {

                            while (j < word.Length)
                            {
                                if (word[j].ToString() == boardAux[px + j, py])
                                {
                                    j++;
                                }
                                else break;
                            }
                            if (j == word.Length)
                            {
                                countValidations++;
                                if (countValidations > 1)
                                {
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            while (j < word.Length)
                            {
                                if (reversedWord[j].ToString() == boardAux[px + j, py])
                                {
                                    j++;
                                }
                                else break;
                            }
                            if (j == word.Length)
                            {
                                countValidations++;
                                if (countValidations > 1)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }

            }
            if (dir == 1 || dir == 5)/*vertical*/
            {
                for (int px = 0; px < PXForTheLevel; px++)
                {
                    for (int py = 0; py <= PYForTheLevel - word.Length; py++)
                    {
                        int j = 0;
                        if (dir == 1)
                        {
                            while (j < word.Length)
                            {
                                if (word[j].ToString() == boardAux[px, py + j])
                                {
                                    j++;
                                }
                                else break;
                            }
                            if (j == word.Length)
                            {
                                countValidations++;
                                if (countValidations > 1)
                                {
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            while (j < word.Length)
                            {
                                if (reversedWord[j].ToString() == boardAux[px, py + j])
                                {
                                    j++;
                                }
                                else break;
                            }
                            if (j == word.Length)
                            {
                                countValidations++;
                                if (countValidations > 1)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            if (dir == 2 || dir == 6)/*diagonal down*/
            {
                for (int px = 0; px <= PXForTheLevel - word.Length; px++)
                {
                    for (int py = 0; py <= PYForTheLevel - word.Length; py++)
                    {
                        int j = 0;
                        if (dir == 2)
                        {
                            while (j < word.Length)
                            {
                                if (word[j].ToString() == boardAux[px + j, py + j])
                                {
                                    j++;
                                }
                                else break;
                            }
                            if (j == word.Length)
                            {
                                countValidations++;
                                if (countValidations > 1)
                                {
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            while (j < word.Length)
                            {
                                if (reversedWord[j].ToString() == boardAux[px + j, py + j])
                                {
                                    j++;
                                }
                                else break;
                            }
                            if (j == word.Length)
                            {
                                countValidations++;
                                if (countValidations > 1)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            if (dir == 3 || dir == 7)/*diagonal up*/
            {
                // px starts at the length minus one and the scan moves to lower x and higher y,
                // the same lines findSolutions fills the other way; since both orders are scanned,
                // every occurrence is still counted.
                for (int px = word.Length - 1; px < PXForTheLevel; px++)
                {
                    for (int py = 0; py <= PYForTheLevel - word.Length; py++)
                    {
                        int j = 0;
                        if (dir == 3)
                        {
                            while (j < word.Length)
                            {
                                if (word[j].ToString() == boardAux[px - j, py + j])
                                {
                                    j++;
                                }
                                else break;
                            }
                            if (j == word.Length)
                            {
                                countValidations++;
                                if (countValidations > 1)
                                {
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            while (j < word.Length)
                            {
                                if (reversedWord[j].ToString() == boardAux[px - j, py + j])
                                {
                                    j++;
                                }
                                else break;
                            }
                            if (j == word.Length)
                            {
                                countValidations++;
                                if (countValidations > 1)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Lists every start cell and direction where word fits on boardAux: each cell must be "_" or
    /// already hold the same letter. crossword counts the matching letters, and a "+" or a
    /// different letter rules the position out. For "CAT" at px 1, py 0, with "A" already at (2, 0)
    /// and the other cells empty, the solution has crossing 1.
    /// </summary>
    private List<Solution> findSolutions(string[,] boardAux, string word)
    {
        List<Solution> solutionList = new List<Solution>();
        bool valid = true;
        // A "1" at index d of this string enables direction d, where 0 to 3 are forward and 4 to 7
        // reversed; indexes past its length are never tried.
        string activedDir = level.getDirections();
        string reversedWord = string.Empty;
        for (int x = word.Length - 1; x >= 0; x--)
        {
            reversedWord += word[x];
        }

        for (int dir = 0; dir < activedDir.Length; dir++)
        {

            if (activedDir[dir] == '1')
            {
                // Once reversed, word stays reversed for the rest of the loop, which holds because
                // every later index is also above 3.
                if (dir > 3)
                {
                    word = reversedWord;
                }

                if (dir == 0 || dir == 4)/*HORIZONTAL RIGHT*/
                {
                    for (int px = 0; px <= PXForTheLevel - word.Length; px++)
                    {
                        for (int py = 0; py < PYForTheLevel; py++)
                        {
                            int i = 0;
                            int crossword = 0;
                            valid = true;
                            // Stops at the first blocked cell; valid stays true only when every
                            // cell passed.
                            while (i < word.Length && valid)
                            {
                                if (word[i].ToString() == boardAux[px + i, py])
                                {
                                    crossword += 1;
                                }
                                else
                                {
                                    if (boardAux[px + i, py] != "_")
                                        valid = false;

                                }
                                i++;
                            }
                            if (valid)
                            {
                                solutionList.Add(new Solution(dir, px, py, crossword));
                            }
                        }
                    }


                }

                if (dir == 1 || dir == 5)/*VERTICAL DOWN*/
                {
                    for (int px = 0; px < PXForTheLevel; px++)
                    {
                        for (int py = 0; py <= PYForTheLevel - word.Length; py++)
                        {
                            int i = 0;
                            int crossword = 0;
                            valid = true;
                            while (i < word.Length && valid)
                            {
                                if (word[i].ToString() == boardAux[px, py + i])
                                {
                                    crossword += 1;
                                }
                                else
                                {
                                    if (boardAux[px, py + i] != "_")
                                        valid = false;
                                }
                                i++;
                            }
                            if (valid)
                            {
                                solutionList.Add(new Solution(dir, px, py, crossword));
                            }
                        }
                    }

                }

                if (dir == 2 || dir == 6)/*DIAGONAL DOWN*/
                {
                    for (int px = 0; px <= PXForTheLevel - word.Length; px++)
                    {
                        for (int py = 0; py <= PYForTheLevel - word.Length; py++)
                        {
                            int i = 0;
                            int crossword = 0;
                            valid = true;

                            while (i < word.Length && valid)
                            {
                                if (word[i].ToString() == boardAux[px + i, py + i])
                                {
                                    crossword += 1;
                                }
                                else
                                {
                                    if (boardAux[px + i, py + i] != "_")
                                        valid = false;

                                }
                                i++;

                            }
                            if (valid)
                            {
                                solutionList.Add(new Solution(dir, px, py, crossword));
                            }

                        }
                    }
                }
                if (dir == 3 || dir == 7)/*DIAGONAL UP*/
                {
                    for (int px = 0; px <= PXForTheLevel - word.Length; px++)
                    {
                        // Diagonal up starts at py equal to the length minus one, so py - i never
                        // drops below zero.
                        for (int py = word.Length - 1; py < PYForTheLevel; py++)
                        {
                            int i = 0;
                            int crossword = 0;
                            valid = true;

                            while (i < word.Length && valid)
                            {
                                if (word[i].ToString() == boardAux[px + i, py - i])
                                {
                                    crossword += 1;
                                }
                                else
                                {
                                    if (boardAux[px + i, py - i] != "_")
                                        valid = false;
                                }
                                i++;
                            }
                            if (valid)
                            {
                                solutionList.Add(new Solution(dir, px, py, crossword));
                            }
                        }
                    }
                }
            }
        }
        return solutionList;
    }

    /// <summary>
    /// Builds the combination pool for the current candidate. It takes the next word count off
    /// multiBoardConfig, gathers the candidate's words for each enabled difficulty, narrows a large
    /// dictionary with getSubsetOfDictionary and enumerates combinations into
    /// partialSolutionForCombinations.
    /// </summary>
    private void findWordsForAnImage()
    {
        int numWords = multiBoardConfig[0];
        multiBoardConfig.RemoveAt(0);
        partialSolutionForCombinations.Clear();
        List<string> dictionary = new List<string>();
        int count = 0;
        // Entries are positional: "1;0;1" enables difficulty indexes 0 and 2, each limited to
        // words no longer than maxWordSize.
        foreach (var c in level.getWordDifficulties().Split(new char[] { ';' }))
        {
            if (c == "1")
            {
                dictionary.AddRange(candidate.boardImageCandidate.getWordsLowerOrEqualGivenLengthByDifficultyIndex(count, maxWordSize));
            }
            count++;
        }
        // Too few words leaves the pool empty, which makes boardGeneratorInit reject the
        // candidate.
        if (dictionary.Count < numWords)
        {
            Debug.Log("Problema");
        }
        else
        {
            getCombinationsForWordList(getSubsetOfDictionary(dictionary, numWords), numWords, 0, new string[numWords]);
        }
        Debug.Log("Combinations: " + partialSolutionForCombinations.Count + " for level " + level.getLevelID());

        // boardGeneratorInit clears final before this call, so the total is this candidate's
        // combination count.
        finalSolutionForCombinations.AddRange(partialSolutionForCombinations);
        totalCombinationsForAnImage = finalSolutionForCombinations.Count;
    }

    /// <summary>
    /// Draws combinations until one passes isWordListValid; words is null once none are left.
    /// </summary>
    private void drawValidWords()
    {
        words = getWordsForAnImage();
        while (!isWordListValid() && words != null)
        {
            words = getWordsForAnImage();
        }
    }

    /// <summary>
    /// Draws a random combination and removes it from the pool, so no combination is handed out
    /// twice; returns null when the pool is empty.
    /// </summary>
    private string[] getWordsForAnImage()
    {

        if (totalCombinationsForAnImage == 0 || finalSolutionForCombinations.Count == 0)
        {
            return null;
        }

        int rand = UnityEngine.Random.Range(0, finalSolutionForCombinations.Count);
        // Copies the stored list before turning it into an array.
        var wordForImage = new List<string>(finalSolutionForCombinations[rand]);
        finalSolutionForCombinations.RemoveAt(rand);
        return wordForImage.ToArray();
    }

    /// <summary>
    /// Puts a random alphabet letter in every "_" cell; placed letters and "+" cells keep their
    /// values. An index is drawn for every cell, even when it goes unused.
    /// </summary>
    private void boardFill(string[,] boardAux)
    {
        int letterIndex;
        // The alphabet comes from GameManager for this level.
        string alphabet = GameManager.instance.levelGetAlphabetForLevel(level.getLevelID());

        for (int px = 0; px < level.getPX(); px++)
        {
            for (int py = 0; py < level.getPY(); py++)
            {
                letterIndex = UnityEngine.Random.Range(0, alphabet.Length);
                if (boardAux[px, py] == "_" && boardAux[px, py] != "+")
                {
                    boardAux[px, py] = alphabet[letterIndex].ToString();
                }
            }
        }
    }

    /// <summary>
    /// Copies the filled letters into board only where board is still "_", which also brings in the
    /// "+" cells that shapesInsertInBoard added to boardAux.
    /// </summary>
    private void boardCopy(string[,] boardAux)
    {
        for (int px = 0; px < level.getPX(); px++)
        {
            for (int py = 0; py < level.getPY(); py++)
            {
                if (board[px, py] == "_")
                {
                    board[px, py] = boardAux[px, py];
                }
            }
        }
    }

    /// <summary>
    /// Moves the entry matching hiddenObjectWord out of wordPositions into hiddenObjectPosition.
    /// The stored value is the reversed text for inverted words, so those are read back first.
    /// When nothing matches, the index ends equal to Count and nothing is removed.
    /// </summary>
    private void extractHiddenObjectFromWordPositions()
    {
        int wordPositionsIndex = 0;
        foreach (WordPosition w in wordPositions)
        {
            if ((w.getInverted() ? new string(w.getValue().Reverse().ToArray()) : w.getValue()) == hiddenObjectWord)
            {
                // Builds a fresh WordPosition with the reading-order text and its own copy of the
                // cell list.
                hiddenObjectPosition = new WordPosition(hiddenObjectWord, w.getInverted(), w.getPosition());
                break;
            }
            wordPositionsIndex++;
        }
        if (wordPositionsIndex < wordPositions.Count) {
            wordPositions.RemoveAt(wordPositionsIndex);
        }
    }

    /// <summary>
    /// Turns every "+" cell back to "_" and clears boardInitializated, so the next createBoard
    /// clears the whole grid and inserts shapes again.
    /// </summary>
    public void resetShapePositions()
    {
        for (int px = 0; px < level.getPX(); px++)
        {
            for (int py = 0; py < level.getPY(); py++)
            {
                if (board[px, py] == "+")/*Si encuentra una forma*/
                {
                    board[px, py] = "_";
                }
            }
        }
        boardInitializated = false;
    }

    /********************LOCAL METHODS********************/

    private string[] getSubsetOfDictionary(List<string> fullDictionary, int numOfWordsFromDictionary)
    {
        // Holds either the whole dictionary, when it yields few enough combinations, or a run of
        // consecutive words.
        string[] toReturn;

        // 0 means the full dictionary gives under 2500 combinations; otherwise the value is the
        // reduced word count to take.
        int maxCombinations = calculateNumberOfCombinations(fullDictionary.Count, numOfWordsFromDictionary);
        if (maxCombinations == 0)
        {
            toReturn = fullDictionary.ToArray();
        }
        else
        {
            // A random start index not used by earlier calls picks maxCombinations consecutive
            // words, the reduced size. When the run reaches the end of the list it wraps to the
            // front, so with 10 words, a start of 8 and a size of 4 it takes 8, 9, 0, 1.
            int startPosWords = UnityEngine.Random.Range(0, fullDictionary.Count);
            // With no unused index left, the first random start is kept even if it was used
            // before, so the loop below cannot spin forever.
            bool unusedStartLeft = Enumerable.Range(0, fullDictionary.Count).Any(i => !listOfUsedStartingIndexes.Contains(i));
            while (unusedStartLeft && listOfUsedStartingIndexes.Contains(startPosWords))
            {
                startPosWords = UnityEngine.Random.Range(0, fullDictionary.Count);
            }
            // A run that ends exactly at the list end also takes this branch: with 10 words, a
            // start of 6 and a size of 4, it takes 6 to 9 and the second GetRange has length 0.
            if (startPosWords + maxCombinations >= fullDictionary.Count)
            {
                var aux = new List<string>();
                aux.AddRange(fullDictionary.GetRange(startPosWords, fullDictionary.Count - startPosWords));
                aux.AddRange(fullDictionary.GetRange(0, maxCombinations - (fullDictionary.Count - startPosWords)));
                toReturn = aux.ToArray();
            }
            else
            {
                toReturn = fullDictionary.GetRange(startPosWords, maxCombinations).ToArray();
            }
            // listOfUsedStartingIndexes is never cleared, so every start index taken during this
            // simulator's lifetime is excluded from later calls until none below the dictionary
            // size is left.
            listOfUsedStartingIndexes.Add(startPosWords);
        }

        return toReturn;
    }

    /// <summary>
    /// Enumerates every len-sized combination of arr in index order, filling result from the front,
    /// and stores those whose words share letters with enough others. Each level picks arr[i] for
    /// the next slot and continues after i, so every set appears once.
    /// </summary>
    private void getCombinationsForWordList(string[] arr, int len, int startPosition, string[] result)
    {
        if (len == 0)
        {
            // Counts word pairs sharing at least one letter, stopping once the count reaches half
            // the combination size, rounded down. With 5 words two such pairs are enough; with 1
            // word the target is 0, so the combination always passes.
            int CommonWordsPerCandidate = 0;
            for (var x = 0; x < result.Length - 1; x++)
            {
                for (var y = x + 1; y < result.Length; y++)
                {
                    if (CommonCharacters(result[x], result[y]) > 0)
                    {
                        CommonWordsPerCandidate++;
                    }
                    if (CommonWordsPerCandidate >= result.Length / 2)
                    {
                        y = result.Length;
                    }
                }
                if (CommonWordsPerCandidate >= result.Length / 2)
                {
                    x = result.Length;
                }
            }

            if (CommonWordsPerCandidate >= result.Length / 2)
            {
                // result is reused by the recursion, so its words are copied into a new list.
                partialSolutionForCombinations.Add(new List<string>());
                foreach (var r in result)
                { 
                    partialSolutionForCombinations[partialSolutionForCombinations.Count - 1].Add(r);
                }
            }
            return;
        }

        // Enumeration stops once more than 5000 combinations are stored; the same check inside the
        // loop ends the remaining branches.
        if (partialSolutionForCombinations.Count > 5000)
        {
            return;
        }

        for (int i = startPosition; i <= arr.Length - len; i++)
        {
            if (partialSolutionForCombinations.Count > 5000)
            {
                return;
            }

            // Slot result.Length - len is the next free one: with 4 slots and len 4 it is slot 0.
            result[result.Length - len] = arr[i];
            getCombinationsForWordList(arr, len - 1, i + 1, result);
        }
    }

    /// <summary>
    /// Same enumeration and shared-letter filter as getCombinationsForWordList, also writing to
    /// partialSolutionForCombinations, but with no cap on the count.
    /// </summary>
    private void getCombinationsForWordDifficulties(string[] arr, int len, int startPosition, string[] result)
    {
        if (len == 0)
        {
            int commonWordsPerCandidate = 0;
            for (var x = 0; x < result.Length - 1; x++)
            {
                for (var y = x + 1; y < result.Length; y++)
                {
                    if (CommonCharacters(result[x], result[y]) > 0)
                    {
                        commonWordsPerCandidate++;
                    }
                    if (commonWordsPerCandidate >= result.Length / 2)
                    {
                        y = result.Length;
                    }
                }
                if (commonWordsPerCandidate >= result.Length / 2)
                {
                    x = result.Length;
                }
            }

            if (commonWordsPerCandidate >= result.Length / 2)
            {
                partialSolutionForCombinations.Add(new List<string>());
                foreach (var r in result)
                {
                    partialSolutionForCombinations[partialSolutionForCombinations.Count - 1].Add(r);
                }
            }
            return;
        }

        for (int i = startPosition; i <= arr.Length - len; i++)
        {
            result[result.Length - len] = arr[i];
            getCombinationsForWordDifficulties(arr, len - 1, i + 1, result);
        }
    }

    /// <summary>
    /// Computes C(n, k) and returns 0 when it is below 2500; otherwise it lowers n until C(n, k) is
    /// at most 1500 and returns that n. For 20 words and k of 5, C goes 15504, 11628, 8568, 6188,
    /// 4368, 3003, 2002, 1287, so it returns 13.
    /// </summary>
    private int calculateNumberOfCombinations(int numberOfElementsInDictionary, int numberOfMembersNeeded)
    {
        // quickFactorial(n, n - k) is the product of n-k+1 through n, and dividing by k! gives the
        // binomial coefficient. findWordsForAnImage only calls this with n at least k.
        long numberOfCombinations = quickFactorial(numberOfElementsInDictionary, numberOfElementsInDictionary - numberOfMembersNeeded) / factorial(numberOfMembersNeeded);
        if (numberOfCombinations < 2500)
        {
            return 0;
        }
        else
        {
            int targetNumberOfElementsIndictionary = numberOfElementsInDictionary;
            // C(n, k) falls as n falls, so the loop ends at the largest n giving at most 1500.
            while (numberOfCombinations > 1500)
            {
                targetNumberOfElementsIndictionary--;
                numberOfCombinations = quickFactorial(targetNumberOfElementsIndictionary, targetNumberOfElementsIndictionary - numberOfMembersNeeded) / factorial(numberOfMembersNeeded);
            }
            return targetNumberOfElementsIndictionary;
        }
    }

    //Works until 20 (Given the board size)
    private long factorial(int number)
    {
        // Table for 1 to 10; larger numbers continue multiplying from 10!.
        switch (number)
        {
            case 1:
                return 1;
            case 2:
                return 2;
            case 3:
                return 6;
            case 4:
                return 24;
            case 5:
                return 120;
            case 6:
                return 720;
            case 7:
                return 5040;
            case 8:
                return 40320;
            case 9:
                return 362880;
            case 10:
                return 3628800;

            default:
                long toReturn = 3628800;
                for (int aux = 11; aux <= number; aux++)
                {
                    toReturn *= aux;
                }
                return toReturn;
        }
    }

    /// <summary>
    /// Product of the integers from finalNumber + 1 to startNumber, or 1 when finalNumber is not
    /// below startNumber. quickFactorial(10, 6) is 7 × 8 × 9 × 10 = 5040.
    /// </summary>
    private long quickFactorial(int startNumber, int finalNumber)
    {
        long toReturn = 1;
        for (int aux = finalNumber + 1; aux <= startNumber; aux++)
        {
            toReturn *= aux;
        }
        return toReturn;
    }

    /// <summary>
    /// Counts the letters of s1 that can be paired with distinct positions in s2, ignoring case, so
    /// a repeated letter only counts as often as both words hold it. For "ball" and "lab" it
    /// returns 3: b, a and the first l pair up, and the second l finds no free l.
    /// </summary>
    public int CommonCharacters(string s1, string s2)
    {
        // found marks the s2 positions already paired, so each position is used once.
        bool[] found = new bool[s2.Length];
        int matches = 0;

        string copyWords1 = s1.ToLowerInvariant();
        string copyWords2 = s2.ToLowerInvariant();

        for (int s1Index = 0; s1Index < copyWords1.Length; s1Index++)
        {
            for (int s2Index = 0; s2Index < copyWords2.Length; s2Index++)
            {
                if (copyWords1.ToCharArray()[s1Index] == copyWords2.ToCharArray()[s2Index] && !found[s2Index])
                {
                    found[s2Index] = true;
                    matches++;
                    break;
                }
            }
        }
        return matches;
    }

    /// <summary>
    /// False for a null list or any word that appears twice; the inner count returns as soon as it
    /// sees a second copy of the outer word.
    /// </summary>
    public bool isWordListValid()
    {
        string auxWord = string.Empty;
        int wordCount = 0;
        if (words == null)
        {
            return false;
        }
        for (int i = 0; i < words.Length; i++)
        {

            auxWord = words[i];
            wordCount = 0;
            foreach (string word in words)
            {
                if (auxWord == word)
                {
                    wordCount++;
                }
                if (wordCount > 1)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Turns random "_" cells of boardAux into "+" shape cells. The level's shape ratio is used as
    /// a count of cells, capped at the number of empty cells so the random loop can always finish;
    /// a ratio of 6 with 4 empty cells marks all 4.
    /// </summary>
    private void shapesInsertInBoard(string[,] boardAux)
    {
        int shapesInBoard = 0;
        int emptySpaces = 0;
        for (int px = 0; px < PXForTheLevel; px++)
        {
            for (int py = 0; py < PYForTheLevel; py++)
            {
                if (boardAux[px, py] == "_")
                {
                    emptySpaces++;
                }
            }
        }
        if (emptySpaces > level.getRatioOfShapes())
        {
            emptySpaces = level.getRatioOfShapes();
        }
        while (shapesInBoard < emptySpaces)
        {
            int posx = UnityEngine.Random.Range(0, level.getPX());
            int posy = UnityEngine.Random.Range(0, level.getPY());

            if (boardAux[posx, posy] == "_")
            {
                boardAux[posx, posy] = "+";
                shapesInBoard++;
            }
        }
    }

    /// <summary>
    /// Parses the ";"-separated per-board word counts into the queue. With 10 words and "3;4", the
    /// queue becomes 3, 4, 3. int.Parse throws FormatException on an empty or non-numeric entry,
    /// such as the one after a trailing ";".
    /// </summary>
    private void configureDifficultiesForManyBoards()
    {
        var configSplit = level.getConfigManyBoards().Split(new char[] { ';' });
        int remainingWorsToCompleteLevel = level.getNumberOfWordsToFind();


        foreach (var number in configSplit)
        {
            configOfDifficulttiesForManyBoards.Add(int.Parse(number));
            remainingWorsToCompleteLevel -= int.Parse(number);
        }

        //If the numbers of words specified in multiboardconfig is less than the total words in the level
        //it will do the rest of the words necessary to complete the level in one board
        if (remainingWorsToCompleteLevel > 0)
        {
            configOfDifficulttiesForManyBoards.Add(remainingWorsToCompleteLevel);
        }
    }

    /// <summary>
    /// Arcade levels build one board per word, each holding a single word: 4 words give four
    /// boards.
    /// </summary>
    private void configureDifficultiesForArcade()
    {
        int numWordsToFind = level.getNumberOfWordsToFind();
        for (int number = 0; number < numWordsToFind; number++)
        {
            configOfDifficulttiesForArcade.Add(1);
        }
    }

    /// <summary>
    /// Saves image history after a level. Arcade levels overwrite theirs with this level's images
    /// only. Other levels keep at most the last five stored IDs and append this level's, so
    /// "a;b;c;d;e;f;" plus image x becomes "b;c;d;e;f;x;". Each image of this level is also
    /// reported as an analytics event.
    /// </summary>
    private void addUsedImagesToLastLevelsUsedImages()
    {
        if (level.getTypeBoard() == Level.LevelType.arcade)
        {
            string imagesRecolector = string.Empty;
            foreach (string img in imagesUsedInThisLevel)
            {
                GameManager.instance.submitGoogleAnalytics(false, "Images", img, level.getLevelID().ToString("00000"), 1);
                imagesRecolector += img + ";";
            }
            ZPlayerPrefs.SetString("board_images_used_last_levels_arcade", imagesRecolector);

        }
        else
        {
            List<string> imagesUsedHistory;

            if (ZPlayerPrefs.HasKey("board_images_used_last_levels"))
            {
                imagesUsedHistory = new List<string>(ZPlayerPrefs.GetString("board_images_used_last_levels").Split(';'));
            }
            else
            {
                imagesUsedHistory = new List<string>();
            }

            imagesUsedHistory.Remove(string.Empty);
            while (imagesUsedHistory.Count > 5)
            {
                imagesUsedHistory.RemoveAt(0);
            }

            string imagesRecolector = string.Empty;
            foreach (string img in imagesUsedHistory)
            {
                imagesRecolector += img + ";";
            }
            foreach (string img in imagesUsedInThisLevel)
            {
                GameManager.instance.submitGoogleAnalytics(false, "Images", img, level.getLevelID().ToString("00000"), 1);
                imagesRecolector += img + ";";
            }

            ZPlayerPrefs.SetString("board_images_used_last_levels", imagesRecolector);
        }
    }

    /// <summary>
    /// One placement found by findSolutions: direction 0 to 7, start cell, and the number of
    /// letters it shares with the grid.
    /// </summary>
    private class Solution
    {
        private int dir;
        private int Px;
        private int Py;
        private int crossing;

        public Solution(int d, int x, int y, int cross) { dir = d; Px = x; Py = y; crossing = cross; }

        /*GETs and SETs*/
        private void setDir(int dirAux) { dir = dirAux; }
        public int getDir() { return dir; }

        private void setPx(int PxAux) { Px = PxAux; }
        public int getPx() { return Px; }

        private void setPy(int PyAux) { Py = PyAux; }
        public int getPy() { return Py; }

        public int getCrossing() { return crossing; }
    }
}
