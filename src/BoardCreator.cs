/*
 * Builds word-search grids. It picks sets of words from an image candidate's dictionary, places
 * them in a letter grid by randomized backtracking that favours letters shared between words, then
 * fills the leftover cells with random letters of the level's alphabet. A public init method first
 * queues a word count, which findWordsForAnImage consumes to build a pool of word combinations.
 * getWordsForAnImage then draws sets from that pool until one has no duplicate word. createBoard
 * or resetBoard runs boardGenerator on a scratch grid while writing the final letters into the
 * board field. The board, the word positions and the hidden-object position are read back through
 * getters, and getWordPositionOfAWord searches a board loaded with loadBoardFromFile.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using Fabric.Crashlytics;

public class BoardCreator
{
    /// <summary>
    /// Pool of candidate word sets for the current image; getWordsForAnImage removes each set it
    /// returns, so a set is drawn at most once until an init method refills the pool.
    /// </summary>
    private List<List<string>> finalSolutionForCombinations;
    /// <summary>
    /// Scratch output of getCombinationsForWordList, cleared at the start of findWordsForAnImage
    /// and then appended to the pool.
    /// </summary>
    private List<List<string>> partialSolutionForCombinations;
    int listOfMaxCombinations;
    /// <summary>
    /// Starting indexes already taken by getSubsetOfDictionary; nothing in this class clears it, so
    /// it persists across every init call on the instance.
    /// </summary>
    List<int> listOfUsedStartingIndexes;
    List<string> combinationsUsedPerImage;
    /// <summary>
    /// Size of the pool right after findWordsForAnImage; it is not lowered as sets are drawn, so
    /// only the pool's own count shows what remains.
    /// </summary>
    int totalCombinationsForAnImage;
    /// <summary>
    /// Built from the constructor argument; grid size, directions, word difficulties and shape
    /// count are all read from it.
    /// </summary>
    Level level;
    BoardImageController.ImageAndHiddenObjectCandidates candidate;
    /// <summary>
    /// Final grid indexed [x, y]: "_" marks an empty cell, "+" a shape cell, anything else a
    /// letter. Word letters are written here by boardGenerator and everything else by boardCopy.
    /// </summary>
    string[,] board;
    /// <summary>
    /// Set after the first successful createBoard; while it is true and the level has shapes,
    /// createBoard keeps the existing "+" cells instead of inserting new ones. resetShapePositions
    /// clears it.
    /// </summary>
    bool boardInitializated;
    /// <summary>
    /// Current word set; boardGenerator places its first entry first, and createBoard replaces it
    /// when the set cannot be placed.
    /// </summary>
    string[] words;
    /// <summary>
    /// One entry per placed word, added by boardGenerator as its recursion unwinds, so the last
    /// word of the set comes first; the hidden-object word's entry is removed afterwards.
    /// </summary>
    List<WordPosition> wordPositions;
    /// <summary>
    /// FIFO queue of word counts: each init method appends one and findWordsForAnImage removes the
    /// first, so every findWordsForAnImage call must follow one append.
    /// </summary>
    List<int> multiBoardConfig;
    /// <summary>
    /// Set only by resetBoard; extractHiddenObjectFromWordPositions compares WordPosition values
    /// with it.
    /// </summary>
    string hiddenObjectWord;
    /// <summary>
    /// Holds the cells of the hidden-object word once it has been found among the placed words; it
    /// keeps its previous value when no entry matches.
    /// </summary>
    WordPosition hiddenObjectPosition;
    /// <summary>
    /// Grid width and height, read once from level; every grid array here is allocated with these
    /// sizes.
    /// </summary>
    int PXForTheLevel;
    int PYForTheLevel;
    /// <summary>
    /// Longest word accepted from the dictionary: the larger of width and height, since no straight
    /// line in the grid is longer than that.
    /// </summary>
    int maxWordSize;
    /// <summary>
    /// Sum of the crossing counts of the placements on the successful path of the last
    /// boardGenerator run; createBoard and resetBoard compare it with a required score.
    /// </summary>
    float globalScore;
    /// <summary>
    /// Holds the result of the most recent boardGenerator call at any depth, because the recursion
    /// assigns it too.
    /// </summary>
    bool boardFilled;

    //tuple de Dir(int), PosX(int), PosY(int), crossing(int)
    private class Solution
    {
        /// <summary>
        /// Direction index 0 to 7 as in findSolutions: 0 along x, 1 along y, 2 with x and y rising,
        /// 3 with x rising and y falling; 4 to 7 use the same lines with the word reversed.
        /// </summary>
        private int dir;
        private int Px;
        private int Py;
        /// <summary>
        /// Number of the word's letters that land on equal letters already in the grid.
        /// </summary>
        private int crossing;
        public Solution(int d, int x, int y, int cross)
        {
            this.dir = d;
            this.Px = x;
            this.Py = y;
            this.crossing = cross;
        }
        private void setDir(int dirAux)
        {
            this.dir = dirAux;
        }
        public int getDir()
        {
            return this.dir;
        }
        private void setPx(int PxAux)
        {
            this.Px = PxAux;
        }
        public int getPx()
        {
            return this.Px;
        }
        private void setPy(int PyAux)
        {
            this.Py = PyAux;
        }
        public int getPy()
        {
            return this.Py;
        }
        public int getCrossing()
        {
            return this.crossing;
        }
    }
    /// <summary>
    /// Keeps its own Level built from levelParam; the grid size is fixed here, so every array this
    /// instance creates has the same dimensions.
    /// </summary>
    public BoardCreator(Level levelParam)
    {
        level = new Level(levelParam);
        PXForTheLevel = level.getPX();
        PYForTheLevel = level.getPY();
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
        wordPositions = new List<WordPosition>();
        listOfUsedStartingIndexes = new List<int>();
        multiBoardConfig = new List<int>();
        // Cells stay null until createBoard, resetBoard or loadBoardFromFile writes every one of
        // them.
        board = new string[PXForTheLevel, PYForTheLevel];
    }
    /// <summary>
    /// Runs the full pipeline with the level's own word count: queue the count, rebuild the pool,
    /// draw sets until one has no duplicate word, then place it. Returns false when the pool starts
    /// empty, runs dry while drawing, or createBoard fails.
    /// </summary>
    public bool boardGeneratorInit(BoardImageController.ImageAndHiddenObjectCandidates candidateParam)
    {
        // Must come before findWordsForAnImage, which removes this entry from the queue.
        multiBoardConfig.Add(level.getNumberOfWordsToFind());
        candidate = candidateParam;
        finalSolutionForCombinations.Clear();
        partialSolutionForCombinations.Clear();
        combinationsUsedPerImage.Clear();
        wordPositions.Clear();
        findWordsForAnImage();
        if (totalCombinationsForAnImage == 0)
        {
            return false;
        }
        words = getWordsForAnImage();
        // isWordListValid is false for null as well, so the words != null test ends the loop once
        // the pool is exhausted; the check after the loop then reports failure.
        while (!isWordListValid() && words != null)
        {
            words = getWordsForAnImage();
        }
        if (words == null)
        {
            return false;
        }
        return createBoard();
    }

    /// <summary>
    /// Same pipeline as the one-argument overload, but with an explicit word count that may differ
    /// from the level's.
    /// </summary>
    public bool boardGeneratorInit(BoardImageController.ImageAndHiddenObjectCandidates candidateParam, int numWords)
    {
        multiBoardConfig.Add(numWords);
        finalSolutionForCombinations.Clear();
        partialSolutionForCombinations.Clear();
        combinationsUsedPerImage.Clear();
        wordPositions.Clear();
        candidate = candidateParam;
        findWordsForAnImage();
        if (totalCombinationsForAnImage == 0)
        {

            return false;
        }
        words = getWordsForAnImage();
        while (!isWordListValid() && words != null)
        {
            words = getWordsForAnImage();
        }
        if (words == null)
        {
            return false;
        }
        return createBoard();
    }

    /// <summary>
    /// Prepares word sets only, for a grid that is loaded later; the level's word count is queued
    /// as in boardGeneratorInit.
    /// </summary>
    public bool boardGeneratorInitFromFile(BoardImageController.ImageAndHiddenObjectCandidates candidateParam)
    {
        multiBoardConfig.Add(level.getNumberOfWordsToFind());
        candidate = candidateParam;

        finalSolutionForCombinations.Clear();
        partialSolutionForCombinations.Clear();
        combinationsUsedPerImage.Clear();
        wordPositions.Clear();
        findWordsForAnImage();
        if (totalCombinationsForAnImage == 0)
        {

            return false;
        }
        // No set is drawn and createBoard is not run, so words keeps its previous value;
        // resetBoard is the method that supplies words from outside.
        return true;
    }

    /// <summary>
    /// Explicit-count version of the preceding method; it also only rebuilds the pool.
    /// </summary>
    public bool boardGeneratorInitFromFile(BoardImageController.ImageAndHiddenObjectCandidates candidateParam, int numOfWords)
    {
        multiBoardConfig.Add(numOfWords);
        finalSolutionForCombinations.Clear();
        partialSolutionForCombinations.Clear();
        combinationsUsedPerImage.Clear();
        wordPositions.Clear();
        candidate = candidateParam;
        findWordsForAnImage();
        if (totalCombinationsForAnImage == 0)
        {

            return false;
        }
        return true;
    }

    /// <summary>
    /// Retries until a word set is placed with enough crossings and the remaining cells are filled.
    /// Each pass clears the grids, runs boardGenerator, and compares globalScore with words.Length
    /// times a ratio that starts at 0.6. A failed placement draws a new set from the pool and
    /// resets the ratio; a placement short on crossings lowers the ratio by 0.005 and tries the
    /// same set again. Requires words to be set, and returns false only when the pool runs out.
    /// </summary>
    public bool createBoard()
    {
        // Scratch grid that boardGenerator writes every tried placement into; board itself only
        // receives the letters of the final placement.
        string[,] boardToCreateBoard = new string[PXForTheLevel, PYForTheLevel];
        bool optimizedBoard = false;
        float ratioOfWordsInBoard = 0.6f;
        while (!boardFilled || !optimizedBoard)
        {
            wordPositions.Clear();
            optimizedBoard = false;
            //reset board & boardAux
            for (int i = 0; i < PXForTheLevel; i++)
            {
                for (int j = 0; j < PYForTheLevel; j++)
                {
                    // Shape cells are kept only once a board has been built before; otherwise
                    // every cell, "+" included, is cleared so that new shapes can be inserted
                    // after placement.
                    if (boardInitializated == true && level.getRatioOfShapes() > 0)
                    {

                        if (board[i, j] == "+")
                        {
                            boardToCreateBoard[i, j] = "+";
                        }
                        else
                        {
                            board[i, j] = "_";
                            boardToCreateBoard[i, j] = "_";
                        }
                    }
                    else
                    {
                        board[i, j] = "_";
                        boardToCreateBoard[i, j] = "_";
                    }
                }
            }
            // Reset because boardGenerator only ever adds to it.
            globalScore = 0;
            float requiredScore = 0;
            // Example: 6 words need a total crossing of 3.6, so at least 4 shared letters. After
            // about 120 passes that fall short, the ratio reaches about 0 and any completed
            // placement is accepted.
            requiredScore = words.Length * ratioOfWordsInBoard;
            boardFilled = boardGenerator(0, boardToCreateBoard, words);
            if (globalScore >= requiredScore && boardFilled)
            {
                optimizedBoard = true;
            }
            else
            {
                ratioOfWordsInBoard -= 0.005f;
            }
            // A set that cannot be placed at all is dropped, and the next one is drawn with the
            // same duplicate check as in boardGeneratorInit.
            if (!boardFilled)
            {
                // The ratio starts again at 0.6 for each new set.
                ratioOfWordsInBoard = 0.6f;
                words = getWordsForAnImage();
                while (!isWordListValid() && words != null)
                {
                    words = getWordsForAnImage();
                }
                if (words == null)
                {
                    return false;
                }

            }
            else if (optimizedBoard)
            {
                // Shapes go in after the words and only on cells still "_", so they never cover a
                // word letter; on later boards the kept "+" cells have already blocked placements
                // in findSolutions.
                if (level.getRatioOfShapes() > 0 && boardInitializated == false) shapesInsertInBoard(boardToCreateBoard);
                // Filling works on a clone, so boardToCreateBoard stays free of filler letters and
                // can be cloned again for another try.
                string[,] copyBoard = (string[,])boardToCreateBoard.Clone();


                boardFill(copyBoard);
                // Random filler can spell a word a second time, and checkIfValid rejects any word
                // found more than once. Up to five checks are made; each failing check refills
                // from a fresh clone, and after the fifth check the current copy goes to
                // boardCopy.
                for (int retry = 0; retry < 5; retry++)
                {
                    bool wordRepeated = false;
                    for (int i = 0; i < words.Length; i++)
                    {
                        // Empty entries are skipped.
                        if (words[i] != string.Empty)
                        {
                            if (!checkIfValid(copyBoard, words[i]))
                            {
                                wordRepeated = true;
                            }
                        }
                    }
                    if (!wordRepeated)
                    {
                        optimizedBoard = true;
                        // Setting retry to 5 ends the for loop after this pass.
                        retry = 5;
                    }
                    else
                    {
                        copyBoard = (string[,])boardToCreateBoard.Clone();
                        boardFill(copyBoard);
                    }
                }
                // Only cells of board still "_" take values from the copy, so the word letters
                // already in board stay.
                boardCopy(copyBoard);
            }
        }

        if (boardFilled && optimizedBoard)
        {
            // From now on, later createBoard calls keep this board's "+" cells.
            boardInitializated = true;
            // Moves the hidden-object word's entry out of wordPositions into hiddenObjectPosition.
            extractHiddenObjectFromWordPositions();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rebuilds the board for a given word set instead of a pooled one. Unlike createBoard, it
    /// keeps "+" cells whenever the level has shapes, inserts no new ones and never changes the
    /// words: a pass that fails to place them only lowers the ratio and tries the same words again,
    /// so the loop ends only once a placement succeeds with enough crossings. An empty array
    /// returns false after recording a Crashlytics custom exception.
    /// </summary>
    public bool resetBoard(string[] newWordsForGenerateBoard, string hiddenObjectParam)
    {
        string[,] boardAux = new string[PXForTheLevel, PYForTheLevel];
        bool optimizedBoard = false;
        float crossingRatio = 0.6f;

        words = newWordsForGenerateBoard;
        if (words.Length == 0)
        {
            Crashlytics.RecordCustomException("boardCreator", "resetBoardError", "indexWordArrayIsNull");
            return false;
        }

        while (!boardFilled || !optimizedBoard)
        {
            wordPositions.Clear();
            optimizedBoard = false;

            //reset board & boardAux
            for (int i = 0; i < PXForTheLevel; i++)
            {
                for (int j = 0; j < PYForTheLevel; j++)
                {
                    // Here "+" cells survive whenever the level has shapes, even before any board
                    // has been built.
                    if (level.getRatioOfShapes() > 0 && board[i, j] == "+")
                    {
                        boardAux[i, j] = "+";
                    }
                    else
                    {
                        board[i, j] = "_";
                        boardAux[i, j] = "_";
                    }
                }
            }
            globalScore = 0;
            float requiredScore = 0;
            requiredScore = words.Length * crossingRatio;
            boardFilled = boardGenerator(0, boardAux, words);
            if (globalScore >= requiredScore && boardFilled)
            {
                optimizedBoard = true;
            }
            else
            {
                crossingRatio -= 0.005f;
            }
            if (optimizedBoard)
            {
                string[,] copyBoard = (string[,])boardAux.Clone();
                boardFill(copyBoard);
                for (int retry = 0; retry < 5; retry++)
                {
                    bool wordRepeated = false;
                    for (int i = 0; i < words.Length; i++)
                    {
                        if (words[i] != string.Empty)
                        {
                            if (!checkIfValid(copyBoard, words[i]))
                            {
                                wordRepeated = true;
                            }
                        }
                    }
                    if (!wordRepeated)
                    {
                        optimizedBoard = true;
                        retry = 5;
                    }
                    else
                    {
                        copyBoard = (string[,])boardAux.Clone();
                        boardFill(copyBoard);
                    }
                }
                boardCopy(copyBoard);
            }
        }

        if (boardFilled && optimizedBoard)
        {
            // An empty hiddenObjectParam leaves hiddenObjectWord, hiddenObjectPosition and
            // wordPositions as they are.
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
    /// Places words[index] and, recursively, every later word on boardAux by backtracking.
    /// Candidate placements come from findSolutions, sorted by crossing count with the highest
    /// first, and a placement is kept only if all later words fit after it. On success, each level
    /// writes its word into board and wordPositions and adds its crossing count to globalScore on
    /// the way back up, so nothing from a failed branch reaches board.
    /// </summary>
    private bool boardGenerator(int index, string[,] boardAux, string[] words)
    {
        // Guards the recursion against an index past the end and an empty word set; the failure is
        // also recorded as a Crashlytics custom exception.
        if (words.Length <= index)
        {
            Crashlytics.RecordCustomException("boardCreator", "boardGeneratorIndexError", "indexBiggerOrEqualThanWordsArray");
            return false;
        }
        string word = words[index];
        //solutions es el numero de soluciones donde aparece la palabra en el boardAux
        //por tanto si solutions=0 y no es la primera palabra el boardAux no es válido
        int x, y;
        int crossing = 0;
        bool inverted = false;
        string wordInverted = string.Empty;
        // Reversed copy, used for directions 4 to 7.
        for (int i = word.Length - 1; i >= 0; i--)
        {
            wordInverted = wordInverted + word[i];
        }
        List<Solution> solutions = findSolutions(boardAux, word);
        //solutions = sort que tenga más score en crossing arriba
        solutions.Sort((first, second) => -1 * first.getCrossing().CompareTo(second.getCrossing()));


        // For every word after the first, counts the placements that share at least one letter
        // with the grid; after the sort these sit at the front. Example: crossings 2, 1, 1, 0, 0
        // give a count of 3, so the first pick is random among the top three, the next among the
        // top two of what remains, then the top one, and only then among all leftovers. The first
        // word gets a count of 0 and picks among all placements.
        int onlyBestCrossingSolutions = 0;
        if (index > 0)
        {
            foreach (Solution s in solutions)
            {
                if (s.getCrossing() > 0)
                {
                    onlyBestCrossingSolutions++;
                }
            }
        }

        while (solutions.Count > 0)
        {
            Solution solutionAux;
            int dir;
            int limit;
            if (onlyBestCrossingSolutions > 0)
            {
                limit = onlyBestCrossingSolutions;
                onlyBestCrossingSolutions--;
            }
            else
            {
                limit = solutions.Count;
            }
            int solutionIndex = UnityEngine.Random.Range(0, limit);
            solutionAux = solutions[solutionIndex];
            dir = solutionAux.getDir();
            x = solutionAux.getPx();
            y = solutionAux.getPy();
            crossing = solutionAux.getCrossing();
            solutions.RemoveAt(solutionIndex);
            // Directions 4 to 7 reuse the geometry of 0 to 3 with the reversed word, so the
            // writing loops below only need four geometries.
            if (dir > 3)
            {
                dir = dir - 4;
                word = wordInverted;
                inverted = true;
            }
            else
            {
                word = words[index];
                inverted = false;
            }


            // The last word ends the recursion: its first placement is accepted at once, so this
            // level fails only when findSolutions returned nothing.
            if (index == words.Length - 1)
            {
                if (dir == 0)
                {
                    int inc = x;
                    int letter = 0;
                    while (inc < word.Length + x)
                    {
                        if (letter == 0)
                        {
                            // WordPosition starts its cell list here, and setPosition appends the
                            // remaining cells in writing order; for a reversed word, the first
                            // cell holds the word's last letter.
                            wordPositions.Add(new WordPosition(word, inverted, inc, y));
                        }
                        else
                        {
                            wordPositions[wordPositions.Count - 1].setPosition(inc, y);
                        }
                        board[inc, y] = word[letter].ToString();
                        inc++;
                        letter++;
                    }
                }
                if (dir == 1)
                {
                    int inc = y;
                    int letter = 0;
                    while (inc < word.Length + y)
                    {
                        if (letter == 0)
                        {
                            wordPositions.Add(new WordPosition(word, inverted, x, inc));
                        }
                        else
                        {
                            wordPositions[wordPositions.Count - 1].setPosition(x, inc);
                        }
                        board[x, inc] = word[letter].ToString();
                        inc++;
                        letter++;
                    }
                }
                if (dir == 2)
                {
                    int inc = x;
                    int inc2 = y;
                    int letter = 0;
                    while (inc < word.Length + x)
                    {
                        if (letter == 0)
                        {
                            wordPositions.Add(new WordPosition(word, inverted, inc, inc2));
                        }
                        else
                        {
                            wordPositions[wordPositions.Count - 1].setPosition(inc, inc2);
                        }
                        board[inc, inc2] = word[letter].ToString();
                        inc++;
                        inc2++;
                        letter++;
                    }
                }
                if (dir == 3)
                {
                    int inc = x;
                    int inc2 = y;
                    int letter = 0;
                    while (inc < word.Length + x)
                    {
                        if (letter == 0)
                        {
                            wordPositions.Add(new WordPosition(word, inverted, inc, inc2));
                        }
                        else
                        {
                            wordPositions[wordPositions.Count - 1].setPosition(inc, inc2);
                        }
                        board[inc, inc2] = word[letter].ToString();
                        inc++;
                        inc2--;
                        letter++;
                    }
                }
                // boardAux must hold this word too, because createBoard and resetBoard fill and
                // check their clones of it.
                writeInBoardAux(boardAux, dir, x, y, word);
                globalScore = globalScore + crossing;
                return true;
            }
            else
            {
                // A failed deeper call leaves the loop to try the next spot for this word, with the
                // grid as it was before this word; when spots run out this level returns false to
                // its caller.
                string[,] boardAuxBefore = (string[,])boardAux.Clone();
                // writeInBoardAux changes boardAux in place and returns the same array, which is
                // why boardAuxBefore is cloned first.
                boardFilled = boardGenerator(index + 1, writeInBoardAux(boardAux, dir, x, y, word), words);
                if (boardFilled)
                {
                    if (dir == 0)
                    {
                        int inc = x;
                        int letter = 0;
                        while (inc < word.Length + x)
                        {
                            if (letter == 0)
                            {
                                wordPositions.Add(new WordPosition(word, inverted, inc, y));
                            }
                            else
                            {
                                wordPositions[wordPositions.Count - 1].setPosition(inc, y);
                            }
                            board[inc, y] = word[letter].ToString();
                            inc++;
                            letter++;
                        }
                    }
                    if (dir == 1)
                    {
                        int inc = y;
                        int letter = 0;
                        while (inc < word.Length + y)
                        {
                            if (letter == 0)
                            {
                                wordPositions.Add(new WordPosition(word, inverted, x, inc));
                            }
                            else
                            {
                                wordPositions[wordPositions.Count - 1].setPosition(x, inc);
                            }
                            board[x, inc] = word[letter].ToString();
                            inc++;
                            letter++;
                        }
                    }
                    if (dir == 2)
                    {
                        int inc = x;
                        int inc2 = y;
                        int letter = 0;
                        while (inc < word.Length + x)
                        {
                            if (letter == 0)
                            {
                                wordPositions.Add(new WordPosition(word, inverted, inc, inc2));
                            }
                            else
                            {
                                wordPositions[wordPositions.Count - 1].setPosition(inc, inc2);
                            }
                            board[inc, inc2] = word[letter].ToString();
                            inc++;
                            inc2++;
                            letter++;
                        }
                    }
                    if (dir == 3)
                    {
                        int inc = x;
                        int inc2 = y;
                        int letter = 0;
                        while (inc < word.Length + x)
                        {
                            if (letter == 0)
                            {
                                wordPositions.Add(new WordPosition(word, inverted, inc, inc2));
                            }
                            else
                            {
                                wordPositions[wordPositions.Count - 1].setPosition(inc, inc2);
                            }
                            board[inc, inc2] = word[letter].ToString();
                            inc++;
                            inc2--;
                            letter++;
                        }
                    }
                    globalScore = globalScore + crossing;
                    return true;
                }
                // Array.Copy treats both two-dimensional arrays as one flat sequence of equal
                // length, so every cell is restored.
                Array.Copy(boardAuxBefore, boardAux, boardAux.Length);
            }
        }
        // Reached when every placement for this word failed, or when there were none.
        return false;
    }

    /// <summary>
    /// Writes wordInBoard letter by letter from (Posx, Posy) in one of the four geometries 0 to 3.
    /// auxTmp ends up as the same array as boardAux, so the caller's grid itself is changed and
    /// returned. Callers pass only placements from findSolutions, which keep every letter inside
    /// the grid.
    /// </summary>
    private string[,] writeInBoardAux(string[,] boardAux, int dir, int Posx, int Posy, string wordInBoard)
    {
        string[,] auxTmp = new string[PXForTheLevel, PYForTheLevel];
        auxTmp = boardAux;



        if (dir == 0)
        {
            int inc = Posx;
            int wordInBoardLenght = 0;
            while (inc < wordInBoard.Length + Posx)
            {
                auxTmp[inc, Posy] = wordInBoard[wordInBoardLenght].ToString();
                inc++;
                wordInBoardLenght++;
            }
        }
        if (dir == 1)
        {
            int inc = Posy;
            int wordInBoardLenght = 0;
            while (inc < wordInBoard.Length + Posy)
            {
                auxTmp[Posx, inc] = wordInBoard[wordInBoardLenght].ToString();
                inc++;
                wordInBoardLenght++;
            }
        }
        if (dir == 2)
        {
            int incX = Posx;
            int incY = Posy;
            int wordInBoardLenght = 0;
            while (incX < wordInBoard.Length + Posx)
            {
                auxTmp[incX, incY] = wordInBoard[wordInBoardLenght].ToString();
                incX++;
                incY++;
                wordInBoardLenght++;
            }
        }
        if (dir == 3)
        {
            int incX = Posx;
            int incY = Posy;
            int wordInBoardLenght = 0;
            while (incX < wordInBoard.Length + Posx)
            {
                auxTmp[incX, incY] = wordInBoard[wordInBoardLenght].ToString();
                incX++;
                incY--;
                wordInBoardLenght++;
            }
        }
        return auxTmp;
    }

    /// <summary>
    /// Counts how often word appears on the grid, reading forwards and backwards along rows,
    /// columns and both diagonals, and returns false as soon as the count passes one. A word that
    /// does not appear at all also returns true.
    /// </summary>
    private bool checkIfValid(string[,] boardAux, string word)
    {
        int numSolutions = 0;
        string wordInverted = string.Empty;
        for (int i = word.Length - 1; i >= 0; i--)
        {
            wordInverted = wordInverted + word[i];
        }
        // A palindrome matches twice at its own position, once in each reading order, so the count
        // starts at -1: "ANA" placed once counts -1, then 0, then 1, and passes.
        if (word == wordInverted)
        {
            numSolutions--;
        }
        // Directions 0 to 3 compare the word and 4 to 7 the reversed word; for the anti-diagonal
        // the scan starts at the high-x end, but 3 and 7 together still cover both reading orders.
        for (int dir = 0; dir < 8; dir++)
        {
            if (dir == 0 || dir == 4)
            {
                for (int i = 0; i <= PXForTheLevel - word.Length; i++)
                {
                    for (int j = 0; j < PYForTheLevel; j++)
                    {
                        int inc = 0;
                        if (dir == 0)
                        {
                            while (inc < word.Length)
                            {
                                if (word[inc].ToString() != boardAux[i + inc, j])
                                {
                                    break;
                                }
                                inc++;
                            }
                            if (inc == word.Length)
                            {
                                numSolutions++;
                                if (numSolutions > 1)
                                {
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            while (inc < word.Length)
                            {
                                if (wordInverted[inc].ToString() != boardAux[i + inc, j])
                                {
                                    break;
                                }
                                inc++;
                            }
                            if (inc == word.Length)
                            {
                                numSolutions++;
                                if (numSolutions > 1)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            if (dir == 1 || dir == 5)
            {
                for (int i = 0; i < PXForTheLevel; i++)
                {
                    for (int j = 0; j <= PYForTheLevel - word.Length; j++)
                    {
                        int inc = 0;
                        if (dir == 1)
                        {
                            while (inc < word.Length)
                            {
                                if (word[inc].ToString() != boardAux[i, j + inc])
                                {
                                    break;
                                }
                                inc++;
                            }
                            if (inc == word.Length)
                            {
                                numSolutions++;
                                if (numSolutions > 1)
                                {
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            while (inc < word.Length)
                            {
                                if (wordInverted[inc].ToString() != boardAux[i, j + inc])
                                {
                                    break;
                                }
                                inc++;
                            }
                            if (inc == word.Length)
                            {
                                numSolutions++;
                                if (numSolutions > 1)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            if (dir == 2 || dir == 6)
            {
                for (int i = 0; i <= PXForTheLevel - word.Length; i++)
                {
                    for (int j = 0; j <= PYForTheLevel - word.Length; j++)
                    {
                        int inc = 0;
                        if (dir == 2)
                        {
                            while (inc < word.Length)
                            {
                                if (word[inc].ToString() != boardAux[i + inc, j + inc])
                                {
                                    break;
                                }
                                inc++;
                            }
                            if (inc == word.Length)
                            {
                                numSolutions++;
                                if (numSolutions > 1)
                                {
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            while (inc < word.Length)
                            {
                                if (wordInverted[inc].ToString() != boardAux[i + inc, j + inc])
                                {
                                    break;
                                }
                                inc++;
                            }
                            if (inc == word.Length)
                            {
                                numSolutions++;
                                if (numSolutions > 1)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            if (dir == 3 || dir == 7)
            {
                // i starts at word.Length - 1 so that i - inc never drops below 0.
                for (int i = word.Length - 1; i < PXForTheLevel; i++)
                {
                    for (int j = 0; j <= PYForTheLevel - word.Length; j++)
                    {
                        int inc = 0;
                        if (dir == 3)
                        {
                            while (inc < word.Length)
                            {
                                if (word[inc].ToString() != boardAux[i - inc, j + inc])
                                {
                                    break;
                                }
                                inc++;
                            }
                            if (inc == word.Length)
                            {
                                numSolutions++;
                                if (numSolutions > 1)
                                {
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            while (inc < word.Length)
                            {
                                if (wordInverted[inc].ToString() != boardAux[i - inc, j + inc])
                                {
                                    break;
                                }
                                inc++;
                            }
                            if (inc == word.Length)
                            {
                                numSolutions++;
                                if (numSolutions > 1)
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
    /// Lists every start cell and direction where word fits on boardAux, with its crossing count.
    /// Direction i is searched only when character i of level.getDirections() is '1'. A cell fits
    /// if it is "_" or already holds the same letter; any other content, "+" included, rejects the
    /// spot. Example: for "CAT", a row reading _, A, _ fits with crossing 1, while _, O, _ does
    /// not. An empty list means the word cannot be placed.
    /// </summary>
    private List<Solution> findSolutions(string[,] boardAux, string word)
    {
        List<Solution> listOfSolutions = new List<Solution>();
        bool continueSearch = true;
        string direcciones = level.getDirections();
        string wordInverted = string.Empty;
        for (int i = word.Length - 1; i >= 0; i--)
        {
            wordInverted = wordInverted + word[i];
        }
        for (int i = 0; i < direcciones.Length; i++)
        {
            if (direcciones[i] == '1')
            {
                // Indexes rise, so once past 3 word stays reversed for all of directions 4 to 7;
                // the recorded start is where the reversed text begins.
                if (i > 3) word = wordInverted;
                if (i == 0 || i == 4)
                {
                    // ii stops at PXForTheLevel - word.Length so that the last letter lands inside
                    // the grid; a word longer than the axis yields no start in this direction.
                    for (int ii = 0; ii <= PXForTheLevel - word.Length; ii++)
                    {
                        for (int j = 0; j < PYForTheLevel; j++)
                        {
                            int inc = 0;
                            int numOfCrossing = 0;
                            continueSearch = true;
                            while (inc < word.Length && continueSearch == true)
                            {
                                if (word[inc].ToString() == boardAux[ii + inc, j])
                                {
                                    numOfCrossing++;
                                }
                                else
                                {
                                    if (boardAux[ii + inc, j] != "_")
                                    {
                                        continueSearch = false;
                                    }
                                }
                                inc++;
                            }
                            if (continueSearch)
                            {
                                listOfSolutions.Add(new Solution(i, ii, j, numOfCrossing));
                            }
                        }
                    }
                }
                if (i == 1 || i == 5)
                {
                    for (int ii = 0; ii < PXForTheLevel; ii++)
                    {
                        for (int j = 0; j <= PYForTheLevel - word.Length; j++)
                        {
                            int inc = 0;
                            int numOfCrossing = 0;
                            continueSearch = true;
                            while (inc < word.Length && continueSearch == true)
                            {
                                if (word[inc].ToString() == boardAux[ii, j + inc])
                                {
                                    numOfCrossing++;
                                }
                                else
                                {
                                    if (boardAux[ii, j + inc] != "_")
                                    {
                                        continueSearch = false;
                                    }
                                }
                                inc++;
                            }
                            if (continueSearch)
                            {
                                listOfSolutions.Add(new Solution(i, ii, j, numOfCrossing));
                            }
                        }
                    }
                }
                if (i == 2 || i == 6)
                {
                    for (int ii = 0; ii <= PXForTheLevel - word.Length; ii++)
                    {
                        for (int j = 0; j <= PYForTheLevel - word.Length; j++)
                        {
                            int inc = 0;
                            int numOfCrossing = 0;
                            continueSearch = true;
                            while (inc < word.Length && continueSearch == true)
                            {
                                if (word[inc].ToString() == boardAux[ii + inc, j + inc])
                                {
                                    numOfCrossing++;
                                }
                                else
                                {
                                    if (boardAux[ii + inc, j + inc] != "_")
                                    {
                                        continueSearch = false;
                                    }
                                }
                                inc++;
                            }
                            if (continueSearch)
                            {
                                listOfSolutions.Add(new Solution(i, ii, j, numOfCrossing));
                            }
                        }
                    }
                }
                if (i == 3 || i == 7)
                {
                    for (int ii = 0; ii <= PXForTheLevel - word.Length; ii++)
                    {
                        // Anti-diagonal starts need room to step y down by word.Length - 1.
                        for (int j = word.Length - 1; j < PYForTheLevel; j++)
                        {
                            int inc = 0;
                            int numOfCrossing = 0;
                            continueSearch = true;
                            while (inc < word.Length && continueSearch == true)
                            {
                                if (word[inc].ToString() == boardAux[ii + inc, j - inc])
                                {
                                    numOfCrossing++;
                                }
                                else
                                {
                                    if (boardAux[ii + inc, j - inc] != "_")
                                    {
                                        continueSearch = false;
                                    }
                                }
                                inc++;
                            }
                            if (continueSearch)
                            {
                                listOfSolutions.Add(new Solution(i, ii, j, numOfCrossing));
                            }
                        }
                    }
                }
            }
        }
        return listOfSolutions;
        //si no se ha encontrado ningun solution devuelve vector vacío.
    }

    /// <summary>
    /// Builds the pool of word sets for candidate. It takes the first queued word count, gathers
    /// words of the enabled difficulties that are no longer than maxWordSize, narrows the list with
    /// getSubsetOfDictionary, enumerates combinations of that size and appends them to
    /// finalSolutionForCombinations. Reading the first entry of an empty queue throws, so each call
    /// needs a prior append by an init method.
    /// </summary>
    private void findWordsForAnImage()
    {
        int maxWordsInBoardToDraw = multiBoardConfig[0];
        multiBoardConfig.RemoveAt(0);

        partialSolutionForCombinations.Clear();
        //Primero se restringen las palabras del diccionario sin repetir de la dificultad desitjada;
        //generem l'array de les paraules de la que per aquest nivell l'usuari pot penjar.
        string[] wordDifficulties = level.getWordDifficulties().Split(';');
        List<string> finalPossibleWords = new List<string>();
        int wordDifficulitiesInc = 0;
        foreach (string character in wordDifficulties)
        {
            if (character == "1")
            {
                finalPossibleWords.AddRange(candidate.boardImageCandidate.getWordsLowerOrEqualGivenLengthByDifficultyIndex(wordDifficulitiesInc, maxWordSize));
            }
            wordDifficulitiesInc++;
        }

        // Only reported through debugEvents, and work continues with the shorter list; the test
        // uses the level's count even when an overload queued a different one.
        if (finalPossibleWords.Count < level.getNumberOfWordsToFind())
        {
            GameManager.instance.debugEvents("Error: no enough words for the level");
        }
        // The result array is reused for every combination, and getCombinationsForWordList copies
        // each accepted one into a new list.
        getCombinationsForWordList(getSubsetOfDictionary(finalPossibleWords, maxWordsInBoardToDraw), maxWordsInBoardToDraw, 0, new string[maxWordsInBoardToDraw]);

        finalSolutionForCombinations.AddRange(partialSolutionForCombinations);
        totalCombinationsForAnImage = finalSolutionForCombinations.Count;
    }

    /// <summary>
    /// Draws a random set from the pool and removes it, so sets are drawn without repetition;
    /// returns a new array, or null once the pool is empty.
    /// </summary>
    private string[] getWordsForAnImage()
    {
        if (totalCombinationsForAnImage == 0 || finalSolutionForCombinations.Count == 0)
        {
            return null;
        }
        int indexWordArray = UnityEngine.Random.Range(0, finalSolutionForCombinations.Count);
        List<string> stringListAux = new List<string>(finalSolutionForCombinations[indexWordArray]);
        finalSolutionForCombinations.RemoveAt(indexWordArray);
        return stringListAux.ToArray();
    }

    /// <summary>
    /// Replaces each "_" with a random letter from the level's alphabet, leaving "+" cells and
    /// letters as they are. A random index is drawn for every cell, whether it is filled or not.
    /// </summary>
    private void boardFill(string[,] boardAux)
    {
        int currentRandom;
        string alphabet = GameManager.instance.levelGetAlphabetForLevel(level.getLevelID());
        for (int i = 0; i < level.getPX(); i++)
        {
            for (int j = 0; j < level.getPY(); j++)
            {
                currentRandom = UnityEngine.Random.Range(0, alphabet.Length);
                if (boardAux[i, j] == "_" && boardAux[i, j] != "+")
                {
                    boardAux[i, j] = alphabet[currentRandom].ToString();
                }
            }
        }
    }

    /// <summary>
    /// Copies from boardAux only into cells of board that are still "_", so word letters written by
    /// boardGenerator and kept "+" cells survive, while filler letters and newly inserted "+" cells
    /// arrive here.
    /// </summary>
    private void boardCopy(string[,] boardAux)
    {
        for (int i = 0; i < level.getPX(); i++)
        {
            for (int j = 0; j < level.getPY(); j++)
            {
                if (board[i, j] == "_")
                {
                    board[i, j] = boardAux[i, j];
                }
            }
        }
    }

    /// <summary>
    /// Finds the first entry whose value equals hiddenObjectWord, stores a new WordPosition with
    /// its flag and cells in hiddenObjectPosition, and removes the entry. If none matches, inc ends
    /// at the list count and nothing is removed or stored.
    /// </summary>
    private void extractHiddenObjectFromWordPositions()
    {
        int inc = 0;
        foreach (WordPosition wp in wordPositions)
        {
            // Entries built by boardGenerator hold the normal spelling even for reversed
            // placements, so a plain string comparison is enough.
            if (wp.getValue() == hiddenObjectWord)
            {
                hiddenObjectPosition = new WordPosition(hiddenObjectWord, wp.getInverted(), wp.getPosition());
                break;
            }
            inc++;
        }
        //hay que buscar wp con la hiddenObjectWord
        //asignarla a hidden object word;
        if (inc < wordPositions.Count)
        {
            wordPositions.RemoveAt(inc);
        }
    }

    /// <summary>
    /// Turns every "+" on board back into "_" and clears boardInitializated, so the next
    /// createBoard clears all cells and inserts a new set of shapes.
    /// </summary>
    public void resetShapePositions()
    {
        for (int i = 0; i < level.getPX(); i++)
        {
            for (int j = 0; j < level.getPY(); j++)
            {
                if (board[i, j] == "+")
                {
                    board[i, j] = "_";
                }
            }
        }
        boardInitializated = false;
    }
    /// <summary>
    /// Returns the whole list when it yields fewer than 2500 combinations. Otherwise it returns as
    /// many consecutive words as calculateNumberOfCombinations allows, from a random start that
    /// this instance has not used before (any start once all are used), wrapping to the front. For
    /// example, with 10 words, start 8 and a size of 4 it takes indexes 8, 9, 0 and 1.
    /// </summary>
    private string[] getSubsetOfDictionary(List<string> fullDictionary, int numOfWordsFromDictionary)
    {

        string[] result;
        // A result of 0 means the whole list is small enough; any other value is a number of words
        // to take, not a count of combinations.
        int estimatedNumberOfCombinationsForDictionary = calculateNumberOfCombinations(fullDictionary.Count, numOfWordsFromDictionary);
        if (estimatedNumberOfCombinationsForDictionary == 0)
        {
            result = fullDictionary.ToArray();
        }
        else
        {
            int initial = UnityEngine.Random.Range(0, fullDictionary.Count);
            // Without this check, the loop below could spin forever once every start has been
            // used.
            bool unusedStartLeft = Enumerable.Range(0, fullDictionary.Count).Any(i => !listOfUsedStartingIndexes.Contains(i));
            while (unusedStartLeft && listOfUsedStartingIndexes.Contains(initial))
            {
                initial = UnityEngine.Random.Range(0, fullDictionary.Count);
            }
            // When the run reaches or passes the end of the list it wraps: first the tail from
            // initial, then the rest from index 0; when it ends exactly at the end, the second
            // range is empty.
            if ((initial + estimatedNumberOfCombinationsForDictionary) >= fullDictionary.Count)
            {
                List<string> dictionaryUnion = new List<string>();
                dictionaryUnion.AddRange(fullDictionary.GetRange(initial, (fullDictionary.Count - initial)));
                dictionaryUnion.AddRange(fullDictionary.GetRange(0, estimatedNumberOfCombinationsForDictionary - (fullDictionary.Count - initial)));
                result = dictionaryUnion.ToArray();
            }
            else
            {
                result = fullDictionary.GetRange(initial, estimatedNumberOfCombinationsForDictionary).ToArray();
            }
            // Recorded even when it was already in the list, which happens once every start has
            // been taken.
            listOfUsedStartingIndexes.Add(initial);
        }
        return result;
    }
    /// <summary>
    /// Enumerates the len-word combinations of arr in index order, filling result from its front:
    /// at depth len, slot result.Length - len takes arr[i], and later words come only from higher
    /// indexes. A complete combination is kept when at least result.Length / 2 of its word pairs
    /// share a letter, tested with CommonCharacters.
    /// </summary>
    private void getCombinationsForWordList(string[] arr, int len, int startPosition, string[] result)
    {
        if (len == 0)
        {
            int crossingsFoundInMatrix = 0;
            // Counting stops as soon as the threshold is met. Example: with 4 words, any 2 sharing
            // pairs are enough; with 1 word the threshold is 0, so every single word is kept.
            for (int i = 0; i < result.Length - 1; i++)
            {
                for (int j = i + 1; j < result.Length; j++)
                {
                    if (CommonCharacters(result[i], result[j]) > 0)
                    {
                        crossingsFoundInMatrix++;
                    }
                    if (crossingsFoundInMatrix >= result.Length / 2)
                    {
                        break;
                    }
                }
                if (crossingsFoundInMatrix >= result.Length / 2)
                {
                    break;
                }
            }
            if (crossingsFoundInMatrix >= result.Length / 2)
            {
                // result is overwritten by the next combination, so its words are copied into a
                // new list.
                partialSolutionForCombinations.Add(new List<string>());
                foreach (string word in result)
                {
                    partialSolutionForCombinations[partialSolutionForCombinations.Count - 1].Add(word);
                }
            }
            return;
        }
        // Enumeration halts once more than 5000 combinations are stored, which leaves at most
        // 5001.
        if (partialSolutionForCombinations.Count > 5000)
        {
            return;
        }
        // Stops at arr.Length - len so that enough words remain after i to complete the
        // combination.
        for (int i = startPosition; i <= arr.Length - len; i++)
        {
            if (partialSolutionForCombinations.Count > 5000)
            {
                return;
            }
            result[result.Length - len] = arr[i];
            getCombinationsForWordList(arr, len - 1, i + 1, result);
        }
    }


    /// <summary>
    /// Uses the same enumeration and shared-letter filter as getCombinationsForWordList, but stores
    /// any number of combinations.
    /// </summary>
    private void getCombinationsForWordDifficulties(string[] arr, int len, int startPosition, string[] result)
    {
        if (len == 0)
        {
            int crossingsFoundInMatrix = 0;
            for (int i = 0; i < result.Length - 1; i++)
            {
                for (int j = i + 1; j < result.Length; j++)
                {
                    if (CommonCharacters(result[i], result[j]) > 0)
                    {
                        crossingsFoundInMatrix++;
                    }
                    if (crossingsFoundInMatrix >= result.Length / 2)
                    {
                        break;
                    }
                }
                if (crossingsFoundInMatrix >= result.Length / 2)
                {
                    break;
                }
            }
            if (crossingsFoundInMatrix >= result.Length / 2)
            {
                partialSolutionForCombinations.Add(new List<string>());
                foreach (string word in result)
                {
                    partialSolutionForCombinations[partialSolutionForCombinations.Count - 1].Add(word);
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
    /// Computes C(n, k) as quickFactorial(n, n - k) / factorial(k). Below 2500 it returns 0,
    /// meaning use every word; otherwise it lowers n until C(n, k) is at most 1500 and returns that
    /// n. Example: n = 20 and k = 4 give 4845; 19, 18, 17 and 16 give 3876, 3060, 2380 and 1820; 15
    /// gives 1365, so 15 is returned.
    /// </summary>
    private int calculateNumberOfCombinations(int numberOfElementsInDictionary, int numberOfMembersNeeded)
    {

        long numberOfCombinatiosn = quickFactorial(numberOfElementsInDictionary, numberOfElementsInDictionary - numberOfMembersNeeded) / factorial(numberOfMembersNeeded);
        if (numberOfCombinatiosn < 2500)
        {
            return 0;
        }

        int resultado = numberOfElementsInDictionary;
        while (numberOfCombinatiosn > 1500)
        {
            resultado--;
            numberOfCombinatiosn = quickFactorial(resultado, resultado - numberOfMembersNeeded) / factorial(numberOfMembersNeeded);

        }
        return resultado;
    }

    /// <summary>
    /// Returns the factorial from a table for 1 to 10 and multiplies upward from 10! beyond that;
    /// for example, 12 gives 3628800 × 11 × 12 = 479001600.
    /// </summary>
    private long factorial(int number)
    {
        long result;
        switch (number)
        {
            case 1:
                result = 1;
                break;
            case 2:
                result = 2;
                break;
            case 3:
                result = 6;
                break;
            case 4:
                result = 24;
                break;
            case 5:
                result = 120;
                break;
            case 6:
                result = 720;
                break;
            case 7:
                result = 5040;
                break;
            case 8:
                result = 40320;
                break;
            case 9:
                result = 362880;
                break;
            case 10:
                result = 3628800;
                break;
            default:
                result = 3628800;
                for (int i = 11; i <= number; i++)
                {
                    result = result * i;
                }
                break;
        }
        return result;
    }

    /// <summary>
    /// Multiplies finalNumber + 1 through startNumber, which equals startNumber! / finalNumber!;
    /// for example, (6, 4) gives 5 × 6 = 30. The result is 1 when finalNumber is not below
    /// startNumber.
    /// </summary>
    private long quickFactorial(int startNumber, int finalNumber)
    {
        long result = 1;
        for (int i = finalNumber + 1; i <= startNumber; i++)
        {
            result = result * i;
        }
        return result;
    }

    /// <summary>
    /// Counts the letters the two strings share, ignoring case and counting each letter as often as
    /// both strings contain it: each character of s1 claims the first unclaimed equal character of
    /// s2. Example: "LOOP" and "pool" give 4, and "AAB" and "a" give 1.
    /// </summary>
    public int CommonCharacters(string s1, string s2)
    {
        bool[] isUsed = new bool[s2.Length];
        int CommonCharacterCount = 0;
        string s1Minusculas = s1.ToLowerInvariant();
        string s2Minusculas = s2.ToLowerInvariant();


        for (int i = 0; i < s1Minusculas.Length; i++)
        {
            for (int j = 0; j < s2Minusculas.Length; j++)
            {
                if ((s1Minusculas.ToCharArray()[i]) == s2Minusculas.ToCharArray()[j] && !isUsed[j])
                {
                    isUsed[j] = true;
                    CommonCharacterCount++;
                    break;

                }

            }
        }

        return CommonCharacterCount;
    }

    /// <summary>
    /// Checks the words field, not an argument. It returns false when words is null or any word
    /// appears more than once, and true otherwise, including for an empty array. Each word is
    /// compared with every entry, itself included, so a count of 1 is the normal case.
    /// </summary>
    public bool isWordListValid()
    {
        string word;
        int wordAppearences;
        int index = 0;
        if (words == null) return false;
        while (index < words.Length)
        {
            word = words[index];
            wordAppearences = 0;
            foreach (string elem in words)
            {
                if (word == elem)
                {
                    wordAppearences++;
                }
            }
            if (wordAppearences > 1)
            {
                return false;
            }
            else
            {
                index++;
            }
        }
        return true;
    }


    /// <summary>
    /// Marks random empty cells of boardAux as "+", as many as getRatioOfShapes returns.
    /// </summary>
    private void shapesInsertInBoard(string[,] boardAux)
    {
        int currentInserted = 0;
        int insertionsToDo = 0;

        for (int i = 0; i < PXForTheLevel; i++)
        {
            for (int j = 0; j < PYForTheLevel; j++)
            {
                if (boardAux[i, j] == "_")
                {
                    insertionsToDo++;
                }
            }
        }
        // The cap at the number of "_" cells lets the random loop below always find enough cells
        // and end.
        if (insertionsToDo > level.getRatioOfShapes())
        {
            insertionsToDo = level.getRatioOfShapes();
        }
        while (currentInserted < insertionsToDo)
        {
            // Cells are drawn at random and may repeat; only draws that land on "_" count toward
            // the total.
            int random1 = UnityEngine.Random.Range(0, level.getPX());
            int random2 = UnityEngine.Random.Range(0, level.getPY());
            if (boardAux[random1, random2] == "_")
            {
                boardAux[random1, random2] = "+";
                currentInserted++;
            }
        }
    }

    /// <summary>
    /// Returns the live array rather than a copy, so later changes to board show through it.
    /// </summary>
    public string[,] getBoardInStringMatrix()
    {
        return board;
    }

    /// <summary>
    /// Returns the live list; createBoard and resetBoard clear and refill this same instance.
    /// </summary>
    public List<WordPosition> getListOfWordPositions()
    {
        return wordPositions;
    }

    public WordPosition getHiddenObjectPosition()
    {
        return hiddenObjectPosition;
    }

    /// <summary>
    /// Overwrites every cell of board with the matching BoardLetter's value; boardAux must be at
    /// least PXForTheLevel by PYForTheLevel.
    /// </summary>
    public void loadBoardFromFile(BoardLetter[,] boardAux)
    {
        for (int i = 0; i < PXForTheLevel; i++)
        {
            for (int j = 0; j < PYForTheLevel; j++)
            {
                board[i, j] = boardAux[i, j].getValue();
            }
        }
    }

    /// <summary>
    /// Scans board in x-then-y order for cells holding word[0] and tries eight directions from each
    /// in a fixed order: x forward, x back, y forward, y back, x and y forward, x and y back, x
    /// forward with y back, x back with y forward. The first full match is returned with word[0]'s
    /// cell first, and the readings that go back in x or y pass true as the inverted flag. Returns
    /// null when no cell starts a match.
    /// </summary>
    public WordPosition getWordPositionOfAWord(string word)
    {
        WordPosition tmpWord = null;
        for (int i = 0; i < PXForTheLevel; i++)
        {
            for (int j = 0; j < PYForTheLevel; j++)
            {
                if (board[i, j] == word[0].ToString())
                {
                    bool valid = false;
                    if (word.Length + i <= PXForTheLevel)
                    {
                        valid = true;
                        for (int inc = 1; inc < word.Length; inc++)
                        {
                            if (board[i + inc, j] != word[inc].ToString())
                            {
                                valid = false;
                                break;
                            }
                        }
                    }
                    if (valid)
                    {
                        tmpWord = new WordPosition(word, false, i, j);
                        for (int inc = 1; inc < word.Length; inc++)
                        {
                            tmpWord.setPosition(i + inc, j);
                        }
                        return tmpWord;
                    }
                    else
                    {
                        // i - word.Length >= -1 means i >= word.Length - 1, enough room to step
                        // back word.Length - 1 cells; for example, a 4-letter word needs i >= 3.
                        if (i - word.Length >= -1)
                        {
                            valid = true;
                            for (int inc = 1; inc < word.Length; inc++)
                            {
                                if (board[i - inc, j] != word[inc].ToString())
                                {
                                    valid = false;
                                    break;
                                }
                            }
                        }
                    }

                    if (valid)
                    {
                        // With true, the constructor stores the reversed string as value.
                        tmpWord = new WordPosition(word, true, i, j);
                        for (int inc = 1; inc < word.Length; inc++)
                        {
                            tmpWord.setPosition(i - inc, j);
                        }
                        return tmpWord;
                    }
                    // valid may still be false from the checks above; each new direction sets it
                    // to true only after its bounds test passes.
                    if (word.Length + j <= PYForTheLevel)
                    {
                        valid = true;
                        for (int inc = 1; inc < word.Length; inc++)
                        {

                            if (board[i, j + inc] != word[inc].ToString())
                            {
                                valid = false;
                                break;
                            }
                        }
                    }

                    if (valid)
                    {
                        tmpWord = new WordPosition(word, false, i, j);
                        for (int inc = 1; inc < word.Length; inc++)
                        {
                            tmpWord.setPosition(i, j + inc);
                        }
                        return tmpWord;
                    }
                    else
                    {
                        if (j - word.Length >= -1)
                        {
                            valid = true;
                            for (int inc = 1; inc < word.Length; inc++)
                            {
                                if (board[i, j - inc] != word[inc].ToString())
                                {
                                    valid = false;
                                    break;
                                }
                            }
                        }
                    }
                    if (valid)
                    {
                        tmpWord = new WordPosition(word, true, i, j);
                        for (int inc = 1; inc < word.Length; inc++)
                        {
                            tmpWord.setPosition(i, j - inc);
                        }
                        return tmpWord;
                    }
                    if (word.Length + j <= PYForTheLevel && word.Length + i <= PXForTheLevel)
                    {
                        valid = true;
                        for (int inc = 1; inc < word.Length; inc++)
                        {
                            if (board[i + inc, j + inc] != word[inc].ToString())
                            {
                                valid = false;
                                break;
                            }
                        }
                    }
                    if (valid)
                    {
                        tmpWord = new WordPosition(word, false, i, j);
                        for (int inc = 1; inc < word.Length; inc++)
                        {
                            tmpWord.setPosition(i + inc, j + inc);
                        }
                        return tmpWord;
                    }
                    else
                    {
                        if (j - word.Length >= -1 && i - word.Length >= -1)
                        {
                            valid = true;
                            for (int inc = 1; inc < word.Length; inc++)
                            {
                                if (board[i - inc, j - inc] != word[inc].ToString())
                                {
                                    valid = false;
                                    break;
                                }
                            }
                        }
                    }
                    if (valid)
                    {
                        tmpWord = new WordPosition(word, true, i, j);
                        for (int inc = 1; inc < word.Length; inc++)
                        {
                            tmpWord.setPosition(i - inc, j - inc);
                        }
                        return tmpWord;
                    }
                    if (j - word.Length >= -1 && word.Length + i <= PXForTheLevel)
                    {
                        valid = true;
                        for (int inc = 1; inc < word.Length; inc++)
                        {
                            if (board[i + inc, j - inc] != word[inc].ToString())
                            {
                                valid = false;
                                break;
                            }
                        }
                    }
                    if (valid)
                    {
                        tmpWord = new WordPosition(word, false, i, j);
                        for (int inc = 1; inc < word.Length; inc++)
                        {
                            tmpWord.setPosition(i + inc, j - inc);
                        }
                        return tmpWord;
                    }

                    else
                    {
                        if (word.Length + j <= PYForTheLevel && i - word.Length >= -1)
                        {
                            valid = true;
                            for (int inc = 1; inc < word.Length; inc++)
                            {
                                if (board[i - inc, j + inc] != word[inc].ToString())
                                {
                                    valid = false;
                                    break;
                                }
                            }
                        }
                    }
                    if (valid)
                    {
                        tmpWord = new WordPosition(word, true, i, j);
                        for (int inc = 1; inc < word.Length; inc++)
                        {
                            tmpWord.setPosition(i - inc, j + inc);
                        }
                        return tmpWord;
                    }
                }
            }
        }
        return null;
    }

    /*
        WordPosition contiene la palabra, el valor invertido y las casillas donde se encuentra cada elemento de
        la palabra.
    */
    public class WordPosition
    {
        string value;
        bool inverted;
        List<coordinates> position;
        /// <summary>
        /// Given the text as it lies in the grid and inverted set to true, it stores the reversed
        /// text, so a word placed backwards keeps its normal spelling in value. The cell list
        /// starts with (pxParam, pyParam), and setPosition appends the rest in grid order.
        /// </summary>
        public WordPosition(string valueParam, bool invertedParam, int pxParam, int pyParam)
        {
            this.inverted = invertedParam;
            if (this.inverted)
            {
                char[] arrayOfChars = valueParam.ToCharArray();
                Array.Reverse(arrayOfChars);
                this.value = new string(arrayOfChars);
            }
            else
            {
                this.value = valueParam;
            }
            this.position = new List<coordinates>();
            coordinates aux;
            aux.px = pxParam;
            aux.py = pyParam;
            this.position.Add(aux);
        }

        /// <summary>
        /// Keeps valueParam as given and copies the cell list into a new List, so later changes to
        /// positionsParam do not reach this entry.
        /// </summary>
        public WordPosition(string valueParam, bool invertedParam, List<coordinates> positionsParam)
        {
            value = valueParam;
            inverted = invertedParam;
            position = new List<coordinates>(positionsParam);
        }

        /// <summary>
        /// Appends one cell; callers add cells in the order the letters lie in the grid.
        /// </summary>
        public void setPosition(int pxParam, int pyParam)
        {
            coordinates aux;
            aux.px = pxParam;
            aux.py = pyParam;
            position.Add(aux);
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
        /// Returns the live list, not a copy.
        /// </summary>
        public List<coordinates> getPosition()
        {
            return position;
        }
        /// <summary>
        /// A value type, so each cell added to a list is stored by value.
        /// </summary>
        public struct coordinates
        {
            public int px;
            public int py;
        };
    }
}
