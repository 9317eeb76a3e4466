// The board's jobs as a player does them (a swipe is the letters' own pointer handlers), and the rules they rest on.
// A word's cells are read from the game's own objects: the board grid and its BoardWordToFind entries.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test launches its own player and keeps the GameHost that Launch returns in host, so the
    /// properties below read the game that test started. They reach the game's private fields by
    /// name through priv, so renaming one of those fields breaks these tests only when they run,
    /// not when they compile.
    /// </summary>
    public class BoardTests
    {
        /// <summary>
        /// Open and the arcade test set player_tutorial{name}Completed to 1 for each name here to
        /// make a returning player. J15 is the only test that leaves these keys unset.
        /// </summary>
        static readonly string[] Tutorials = { "MainMenu", "MainMenuQuickPlay", "MainMenuAds", "MainMenuQuests", "BoardNormal1", "BoardNormal2",
            "BoardNormal3", "BoardHoles", "BoardDoubleLetters", "BoardStaplers", "BoardMovingShapes", "BoardShuffle", "BoardRush",
            "BoardManyBoards", "BoardArcade", "BoardPowerUps" };
        GameHost host;
        static GameManager gm { get { return GameManager.instance; } }
        static string scene { get { return SceneManager.GetActiveScene().name; } }

        /// <summary>
        /// GetField finds a private field only on the type that declares it, so a private field of
        /// a base class, or a misspelt name, gives null and GetValue then throws
        /// NullReferenceException.
        /// </summary>
        internal static object priv(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Each getter resolves again through host and reflection on every use, so after a restart,
        /// a quit or a new board it reads the current controller's objects, not an earlier
        /// reference. The lists returned are the game's own, not copies.
        /// </summary>
        BoardControllerPuzzle bcp { get { return host.Find<BoardControllerPuzzle>(); } }
        object das { get { return priv(bcp, "boardControllerDrawAndSwype"); } }
        BoardLetter[,] grid { get { return (BoardLetter[,])priv(das, "board"); } }
        List<BoardWordToFind> words { get { return (List<BoardWordToFind>)priv(das, "words"); } }
        List<string> left { get { return (List<string>)priv(das, "wordsNotFound"); } }
        List<string> found { get { return (List<string>)priv(das, "wordsFound"); } }
        string screen { get { return (string)priv(host.Find<UIManager>(), "screen"); } }
        static bool Shows<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>() != null; }
        /// <summary>
        /// Each string goes to host.Tap in order. The forms used below are Class.method,
        /// Class#index.method, wait:seconds and Escape.
        /// </summary>
        void Tap(params string[] taps) { foreach (string t in taps) host.Tap(t); }

        // A returning player with every tutorial done opens the level from the main menu (the start card shows).
        void Open(int level, string remote = null, Action profile = null)
        {
            Launch.NewPlayer(remote);
            // These keys are set before the restart, so the restarted game loads them at start-up.
            foreach (string k in Tutorials) ZPlayerPrefs.SetInt("player_tutorial" + k + "Completed", 1);
            // Today's date at midnight in the yyyyMMddHHmmss form that the key holds.
            ZPlayerPrefs.SetString("player_rouletteDailyLastDay", DateTime.Today.ToString("yyyyMMddHHmmss"));
            // profile runs after the new player exists but before the restart, so whatever it
            // stores is what the restarted game reads.
            profile?.Invoke();
            host = Launch.Restart();
            // J11 checks what this click leads to: the Board scene with the level start card
            // showing and no play yet.
            Tap("UIManager.getClickFromLevel(" + level + ")");
        }

        void Play(int level, string remote = null, Action profile = null)
        {
            Open(level, remote, profile);
            // Pressing the card's play button makes the board live, so words can be swiped.
            Tap("BoardLevelStartPopUp.onPlayButtonPressed");
        }

        // The word's cells from its first to its last letter, and the direction code of BoardCreator (0 right, 1 down,
        // 2 right-down, 3 right-up, +4 for the reverse).
        internal static List<BoardLetter> Cells(BoardLetter[,] grid, BoardWordToFind w, out int dir)
        {
            int x = w.getInitialPositionRow(), y = w.getInitialPositionCol();
            int dx = Math.Sign(w.getFinalPositionRow() - x), dy = Math.Sign(w.getFinalPositionCol() - y);
            // The table is indexed by [dx + 1, dy + 1]. For example, a word from (3, 1) to (0, 4)
            // has dx = -1 and dy = +1, so it picks codes[0, 2] = 7, that is code 3 plus 4. A
            // one-letter word has dx = dy = 0 and gets -1.
            int[,] codes = { { 6, 4, 7 }, { 5, -1, 1 }, { 3, 0, 2 } };
            dir = codes[dx + 1, dy + 1];
            var l = new List<BoardLetter> { grid[x, y] };
            // The loop stops only when both coordinates reach the final cell at the same step, so
            // the word must keep one coordinate fixed or span the same count in both, as straight
            // placements do.
            while (x != w.getFinalPositionRow() || y != w.getFinalPositionCol()) { x += dx; y += dy; l.Add(grid[x, y]); }
            return l;
        }

        internal static void Swipe(GameHost host, params BoardLetter[] path)
        {
            // A drag is replayed as press on the first cell, a move over each following cell in
            // order, and release on the last. The path needs at least one cell, and a one-cell
            // path presses and releases the same letter. The one second of run time afterwards
            // lets the game react before the caller asserts.
            path[0].clickOnWord();
            foreach (BoardLetter l in path.Skip(1)) l.clickOverOnWord();
            path[path.Length - 1].clickReleased();
            host.RunSeconds(1);
        }

        /// <summary>
        /// The word must match an entry's value exactly; First throws InvalidOperationException
        /// when no entry matches.
        /// </summary>
        void FindWord(string word) { int d; Swipe(host, Cells(grid, words.First(w => w.getValue() == word), out d).ToArray()); }

        /// <summary>
        /// Each pass finds left[0] and relies on the find removing it from the list. The cap of 40
        /// stops the loop if a find leaves the list unchanged, and it also leaves room for levels
        /// whose later boards fill the list again.
        /// </summary>
        void Solve() { for (int i = 0; i < 40 && left.Count > 0; i++) FindWord(left[0]); }

        void Finish()
        {
            Solve();
            // Solve leaves any quest pop-ups from the win on screen. Up to five are closed here,
            // so the caller continues from the level-complete pop-up.
            for (int i = 0; i < 5 && Shows<QuestCompletedPopUp>(); i++) Tap("QuestCompletedPopUp.onOKButtonPressed");
        }

        // A picture of the given words only, as a board candidate.
        internal static BoardImageController.ImageAndHiddenObjectCandidates Picture(string words)
        {
            // The JSON is built by hand, so the words must not hold quotes or backslashes. They
            // are separated by semicolons, as in ABC;CDE below.
            var p = JsonUtility.FromJson<BoardImage>("{\"imageID\":\"X\",\"categories\":\"x\",\"wordDifficulty0\":\"" + words + "\"}");
            // Runs after parsing, because FromJson only sets the raw string fields.
            p.processWordDifficultyListsAfterLoading();
            return new BoardImageController.ImageAndHiddenObjectCandidates { boardImageCandidate = p };
        }

        /// <summary>
        /// Cast walks a 2-D array row by row, so the string records each letter together with its
        /// cell. Two boards give the same string only when every cell holds the same value, holes
        /// ('+') included.
        /// </summary>
        static string Letters(BoardLetter[,] g) { return string.Concat(g.Cast<BoardLetter>().Select(l => l.getValue())); }

        [Fact]
        public void J11_StartALevelPlacesThePictureWordsAlongTheLevelDirections()
        {
            Open(1001);
            Level level = gm.levelGetCurrentLevelInformation();
            Assert.Equal("Board", scene);
            Assert.True(Shows<BoardLevelStartPopUp>());
            // The start card shows the board size as rows x columns text.
            Assert.Equal("6x6", host.Find<BoardLevelStartPopUp>().sizeAmount.text);
            Assert.Equal(new[] { 6, 6 }, new[] { grid.GetLength(0), grid.GetLength(1) });
            Assert.Equal(4, left.Count);
            // The picture used for this board sits behind two private fields: the controller's
            // candidate and its boardImageCandidate.
            var picture = (BoardImage)priv(priv(das, "candidate"), "boardImageCandidate");
            // These are the picture's words for difficulty index 0 and length limit 6, matching
            // the 6x6 board.
            var pictureWords = picture.getWordsLowerOrEqualGivenLengthByDifficultyIndex(0, 6);
            // Each placed word must spell itself from its cells, lie along a direction the level
            // allows, and come from the picture's word list.
            foreach (BoardWordToFind w in words) {
                int dir;
                Assert.Equal(w.getValue(), string.Concat(Cells(grid, w, out dir).Select(l => l.getValue())));
                // The directions string has one character per direction code. With 11001100, for
                // example, codes 0, 1, 4 and 5 hold '1', so only those directions are allowed.
                Assert.Equal('1', level.getDirections()[dir]);
                Assert.Contains(w.getValue(), pictureWords);
            }
            Assert.Equal(2, gm.playerGetNumberOfBoardsPlayed());
            var hidden = JsonUtility.FromJson<BoardImageHiddenObject>("{\"boardImageIDs\":\"00001;00002\",\"word\":\"egg\"}");
            hidden.processImageBoardIDsListAfterLoading();
            // The second call must not add the IDs again: the list still holds exactly the two.
            hidden.processImageBoardIDsListAfterLoading();
            Assert.Equal(new[] { "00001", "00002" }, hidden.getImageBoardIDs());
            // A level that no picture can fill goes back to the menu.
            Open(1004, "{\"level_01004\":\"01004;normal;11110000;20;1_0_0_0_0;6;6;4;300;0;;60;0;0;0;0\"}");
            Assert.Equal("MainMenu", scene);
        }

        [Fact]
        public void J12_ASwipeFindsAWordRefusesNonsenseAndTheBoardIsSavedAndRestored()
        {
            Play(1000);
            // A snapshot of the letters before the find, compared after the board is restored.
            string word = left[0], letters = Letters(grid);
            FindWord(word);
            Assert.Equal(new[] { word }, found);
            Assert.DoesNotContain(word, left);
            // Once a word is found, the board's state is saved under the five-digit level id.
            Assert.Equal("01000", ZPlayerPrefs.GetString("board_current_levelInformation"));
            // A two-cell drag in the corner that the following asserts expect to match no word:
            // found and left stay as they were.
            Swipe(host, grid[0, 0], grid[1, 0]);
            Assert.Single(found);
            // Level 1000 has three words (J17's replay starts with 3), so one find leaves two.
            Assert.Equal(2, left.Count);
            Tap("BoardTopInfoBar.onPauseButtonPressed", "BoardPausePopUp.onQuitButtonPressed");
            Assert.Equal("MainMenu", scene);
            // Reopening the same level should restore the saved board rather than build a new one.
            Tap("UIManager.getClickFromLevel(1000)", "BoardLevelStartPopUp.onPlayButtonPressed");
            Assert.Equal(new[] { word }, found);
            // The restored board has the same letters in the same cells and the same found list.
            Assert.Equal(letters, Letters(grid));
            // The restore must not leave a second BoardControlSelector behind.
            Assert.Single(UnityEngine.Object.FindObjectsOfType<BoardControlSelector>());
        }

        [Fact]
        public void J13_HolesDoubleLettersStaplersAndInkAsTheLevelConfiguresThem()
        {
            Play(3002);
            var cells = grid.Cast<BoardLetter>().ToList();
            // Level 3002 gives five holes, shown as '+'.
            Assert.Equal(5, cells.Count(l => l.getValue() == "+"));
            // Single throws unless exactly one cell has a double letter and exactly one holds the
            // rock.
            BoardLetter twin = cells.Single(l => l.isDoubleValue()), rockCell = cells.Single(l => l.isJumpingRockInThisLetter());
            string before = twin.getValue();
            // Eight seconds of play are expected to move the rock off its first cell. The double
            // letter's change is then forced through its component instead of waiting for it.
            host.RunSeconds(8);
            twin.letterAnim.GetComponent<BoardLetterDoubleValue>().onChangeLetterValueNow();
            Assert.NotEqual(before, twin.getValue());
            // getOriginalValue still gives the letter from before the change.
            Assert.Equal(before, twin.getOriginalValue());
            Assert.False(rockCell.isJumpingRockInThisLetter());
            BoardLetter rock = cells.Single(l => l.isJumpingRockInThisLetter());
            // Pressing the rock's cell selects nothing, so the selected-word bar stays empty.
            rock.clickOnWord();
            Assert.Equal("", host.Find<BoardSelectedWordBar>().getWordValue());
            rock.clickReleased();
            var ink = host.Find<BoardMovingShape>();
            // The ink shape is positioned through its parent, so the parent's local position is
            // compared before and after the shape appears again.
            Vector3 spot = ink.transform.parent.localPosition;
            host.RunSeconds(1);
            ink.playAppearAnimation();
            Assert.NotEqual(spot, ink.transform.parent.localPosition);
            Tap("BoardTopInfoBar.onPauseButtonPressed");
            // Pausing hides both the board and the picture, and sets the private pause flags of
            // the rock and the ink.
            Assert.False(bcp.boardArea.activeSelf || bcp.pictureArea.activeSelf);
            Assert.True((bool)priv(host.Find<BoardJumpingRock>(), "pause") && (bool)priv(ink, "pause"));
        }

        [Fact]
        public void J14_ShuffleRelaysTheRemainingWordsAfterEachFind()
        {
            Play(1002);
            string letters = Letters(grid);
            // Holes are recorded as row * 10 + col, which is unique while both are below 10; row
            // 2, col 5 gives 25.
            var holes = grid.Cast<BoardLetter>().Where(l => l.getValue() == "+").Select(l => l.getRow() * 10 + l.getCol()).ToList();
            FindWord(left[0]);
            // After a find the remaining letters are laid out again, so the letter string changes
            // while the list of holes stays the same.
            Assert.NotEqual(letters, Letters(grid));
            Assert.Equal(holes, grid.Cast<BoardLetter>().Where(l => l.getValue() == "+").Select(l => l.getRow() * 10 + l.getCol()).ToList());
            // Four words at the start, one found.
            Assert.Equal(3, left.Count);
            Finish();
            Assert.True(gm.progressionIsLevelCompleted(1002));
        }

        [Fact]
        public void J14_RushBlursThePictureByTheShareOfWordsFound()
        {
            Play(1003);
            Material blur = host.Find<BoardImagePanel>().oneImageBlur.material;
            FindWord(left[0]);
            FindWord(left[0]);
            // Two of the five words found gives 2/5 of the full size 30, that is 12, compared to 3
            // decimal places. A finished level reaches the full 30.
            Assert.Equal(2f / 5f * 30f, blur.GetFloat("_Size"), 3);
            Finish();
            Assert.Equal(30f, blur.GetFloat("_Size"), 3);
            Assert.True(gm.progressionIsLevelCompleted(1003));
        }

        [Fact]
        public void J14_ManyBoardsBuildsTheNextBoardUntilTheTotal()
        {
            Play(2001);
            var sizes = new List<int>();
            var pictures = new List<string>();
            // Each time the last used picture changes, a new board has started, so its word count
            // is recorded. The cap of 10 finds bounds the loop.
            for (int i = 0; i < 10 && left.Count > 0; i++) {
                string picture = ((List<string>)priv(das, "imagesUsedInThisLevel")).Last();
                if (pictures.LastOrDefault() != picture) { pictures.Add(picture); sizes.Add(left.Count); }
                FindWord(left[0]);
            }
            // Two boards of three words each.
            Assert.Equal(new[] { 3, 3 }, sizes);
            Assert.Equal(2, pictures.Distinct().Count());
            Assert.True(gm.progressionIsLevelCompleted(2001));
            // Boards of 3, 4 and 2 words, restored right after the first: the third still has 2.
            Play(2001, "{\"level_02001\":\"02001;manyBoards;11110000;9;1_0_0_0_0;6;6;1;300;0;3_4;60;0;0;0;0\"}");
            // Three finds complete the first board. The fourth field, 9, is the total, and 3_4
            // gives the first two boards, so the third gets 9 - 3 - 4 = 2.
            for (int i = 0; i < 3; i++) FindWord(left[0]);
            Tap("BoardTopInfoBar.onPauseButtonPressed", "BoardPausePopUp.onQuitButtonPressed", "UIManager.getClickFromLevel(2001)", "BoardLevelStartPopUp.onPlayButtonPressed");
            // Four finds complete the restored second board, which leaves the third board's two
            // words.
            for (int i = 0; i < 4; i++) FindWord(left[0]);
            Assert.Equal(2, left.Count);
        }

        [Fact]
        public void J14_ArcadeShowsOneWordPerBoardAmongFourPictures()
        {
            // Sets up the same returning player as Open, but starts from the arcade pack instead
            // of a level click.
            Launch.NewPlayer();
            foreach (string k in Tutorials) ZPlayerPrefs.SetInt("player_tutorial" + k + "Completed", 1);
            ZPlayerPrefs.SetString("player_rouletteDailyLastDay", DateTime.Today.ToString("yyyyMMddHHmmss"));
            host = Launch.Restart();
            Tap("UIManager.getClickFromArcadeLevelPack", "BoardLevelStartPopUp.onPlayButtonPressed");
            // The arcade runs as level id -10.
            Assert.Equal(-10, gm.levelGetCurrentLevelID());
            var panel = host.Find<BoardImagePanel>();
            // All four picture slots hold a sprite.
            Assert.Equal(4, new[] { panel.topLeftPic, panel.topRightPic, panel.bottomLeftPic, panel.bottomRightPic }.Count(p => p.sprite != null));
            var seen = new List<string>();
            // Every board shows exactly one word. Six passes allow one more than the five boards
            // expected.
            for (int i = 0; i < 6 && left.Count > 0; i++) {
                Assert.Single(left);
                seen.Add(left[0]);
                FindWord(left[0]);
            }
            Assert.Equal(5, seen.Count);
            // The arcade's list of recently used pictures holds five IDs that start with A.
            Assert.Equal(5, ZPlayerPrefs.GetString("board_images_used_last_levels_arcade").Split(';').Count(s => s.StartsWith("A")));
            Assert.True(gm.progressionIsLevelCompleted(-10));
            // With only two other pictures, the fourth slot stays as it is.
            var arcade = gm.levelGetAllImagesForArcade();
            // Keeps only the first three arcade pictures, so setUp has two pictures besides
            // arcade[0] for the other slots. RemoveRange needs at least three pictures in the
            // list, or it throws.
            arcade.RemoveRange(3, arcade.Count - 3);
            Assert.True(StartTests.Ends(() => panel.setUp(arcade[0].getImageID(), Level.LevelType.arcade)));
        }

        [Fact]
        public void J15_TutorialsGuideTheFirstLevelAndEachNewFeature()
        {
            // No tutorial keys are set here, so the new player starts in the first level with its
            // tutorials.
            host = Launch.NewPlayer();
            // Each pass either dismisses a tutorial panel that is showing or finds a word, for at
            // most 20 passes.
            for (int i = 0; i < 20 && left.Count > 0; i++) {
                if (Shows<TutorialPanel>()) Tap("TutorialPanel.onContinueButtonClicked", "TutorialPanel.onOutAnimationFinished");
                else FindWord(left[0]);
            }
            // The first level's words, sorted so the order of the finds does not matter.
            Assert.Equal(new[] { "COW", "HEN", "PIG" }, found.OrderBy(w => w));
            foreach (string k in new[] { "MainMenu", "BoardNormal1", "BoardNormal2", "BoardNormal3" })
                Assert.Equal(1, ZPlayerPrefs.GetInt("player_tutorial" + k + "Completed"));
            // Next opens a level whose BoardHoles tutorial keeps the board hidden until it is
            // dismissed; after that no start card is shown.
            Tap("QuestCompletedPopUp.onOKButtonPressed", "BoardLevelCompletePopUp.onNextButtonClicked");
            Assert.Equal(TutorialController.TutorialStep.BoardHoles, host.Find<TutorialPanel>().tutorialStep);
            Assert.False(bcp.boardArea.activeSelf);
            Tap("TutorialPanel.onContinueButtonClicked", "TutorialPanel.onOutAnimationFinished");
            Assert.Equal(1, ZPlayerPrefs.GetInt("player_tutorialBoardHolesCompleted"));
            Assert.True(bcp.boardArea.activeSelf);
            Assert.False(Shows<BoardLevelStartPopUp>());
        }

        [Fact]
        public void J16_CompletingALevelPaysRecordsProgressAndQueuesThePopUps()
        {
            Play(1000);
            string picture = ((List<string>)priv(das, "imagesUsedInThisLevel")).Last();
            // Only Solve here, with no closing of pop-ups, so the quest pop-up is still on screen
            // for the checks below.
            Solve();
            Assert.Equal("board-quest", screen);
            Assert.True(Shows<QuestCompletedPopUp>());
            Assert.True(gm.progressionIsLevelCompleted(1000));
            // The win pays 1 soft currency and adds 1 both to quest 1 and to the hidden-object
            // bar.
            Assert.Equal(1, gm.playerGetSoftCurrencyBalance());
            Assert.Equal(1, gm.progressionGetProgressOfQuest(1));
            Assert.Equal(1, gm.playerGetHiddenObjectCurrentProgress());
            Assert.Contains(picture, gm.packGetListOfImagesUsedInPack(1));
            Assert.Contains(picture, ZPlayerPrefs.GetString("board_images_used_last_levels"));
            // A won level no longer has a saved board to restore.
            Assert.False(ZPlayerPrefs.HasKey("board_current_levelInformation"));
            Tap("QuestCompletedPopUp.onOKButtonPressed");
            Assert.Equal("board-complete", screen);
            Assert.Equal("1", host.Find<BoardLevelCompletePopUp>().shapeTextField.text);
        }

        [Fact]
        public void J17_ReplayNextAndQuitAfterAWin()
        {
            Play(1000);
            Finish();
            Tap("UIManager.onTapOnReplayLevelCompleted", "BoardLevelStartPopUp.onPlayButtonPressed");
            Assert.Equal(1000, gm.levelGetCurrentLevelID());
            // Replaying starts again with all three words.
            Assert.Equal(3, left.Count);
            Finish();
            // Next moves to level 1001 in the same Board scene.
            Tap("BoardLevelCompletePopUp.onNextButtonClicked");
            Assert.Equal("Board", scene);
            Assert.Equal(1001, gm.levelGetCurrentLevelID());
            Tap("BoardLevelStartPopUp.onPlayButtonPressed");
            Finish();
            Tap("BoardLevelCompletePopUp.onExitButtonClicked");
            Assert.Equal("MainMenu", scene);
        }

        [Fact]
        public void J18_ThePackShapeIsClaimedWhenItsLastLevelIsWon()
        {
            // profile records levels 1000 to 1002 as won before the restart, so winning 1003 wins
            // the last level of pack 1.
            Play(1003, null, () => { foreach (int id in new[] { 1000, 1001, 1002 }) gm.progressionAddLevelResult(id, 40, "00001", true, false); });
            Finish();
            Assert.Equal("board-shape", screen);
            Assert.Equal("Paw", host.Find<BoardShapeUnlockedPopUp>().shapeName.text);
            int coins = gm.playerGetHardCurrencyBalance();
            // Claim is pressed twice, but the coins rise by the pack's reward only once.
            Tap("BoardShapeUnlockedPopUp.onClaimButtonPressed", "BoardShapeUnlockedPopUp.onClaimButtonPressed");
            Assert.Equal(coins + gm.packGetHardCurrencyRewards(1), gm.playerGetHardCurrencyBalance());
            Assert.True(gm.packIsShapeUnlocked(1));
            // After a two-second wait, Next goes on to level 2000.
            Tap("wait:2", "BoardShapeUnlockedPopUp.onNextButtonPressed");
            Assert.Equal(2000, gm.levelGetCurrentLevelID());
        }

        [Fact]
        public void J19_PauseResumeSoundReplayAndQuit()
        {
            Play(1000);
            FindWord(left[0]);
            // The shop is opened and closed first, so the pause is reached after another pop-up
            // has been shown.
            Tap("BoardTopInfoBar.onShopButtonPressed", "UIManager.onTapOnContinueShopPopUp", "BoardTopInfoBar.onPauseButtonPressed");
            Assert.Equal("board-pause", screen);
            Assert.False(bcp.boardArea.activeSelf);
            Tap("BoardPausePopUp.onSoundButtonPressed");
            // The sound button turns sound off, which is stored as 0.
            Assert.Equal(0, ZPlayerPrefs.GetInt("settings_sound"));
            Tap("BoardPausePopUp.onCloseButtonPressed");
            Assert.Equal("board", screen);
            Assert.True(bcp.boardArea.activeSelf);
            // Escape opens the pause pop-up in the same way as the pause button.
            Tap("Escape", "BoardPausePopUp.onReplayButtonPressed");
            Assert.Equal("Board", scene);
            // Replaying drops the saved board, so the new start has no words found.
            Assert.False(ZPlayerPrefs.HasKey("board_current_levelInformation"));
            Tap("BoardLevelStartPopUp.onPlayButtonPressed");
            Assert.Empty(found);
            Tap("Escape", "BoardPausePopUp.onQuitButtonPressed");
            Assert.Equal("MainMenu", scene);
        }

        [Fact]
        public void J20_LevelInfoReopensTheStartCardAndPlayContinues()
        {
            Play(1001);
            Tap("BoardTopInfoBar.onLevelAndShapeButtonPressed");
            Assert.True(Shows<BoardLevelStartPopUp>());
            Assert.False(bcp.boardArea.activeSelf);
            // The card shows the word count of level 1001, four as in J11.
            Assert.Equal("x4", host.Find<BoardLevelStartPopUp>().wordsAmount.text);
            Tap("BoardLevelStartPopUp.onPlayButtonPressed");
            Assert.True(bcp.boardArea.activeSelf);
            Assert.Equal("board", screen);
        }

        [Fact]
        public void J21_APictureTapZoomsItAndASecondTapPutsItBack()
        {
            Play(1000);
            var panel = host.Find<BoardImagePanel>();
            Tap("BoardImagePanel.onOnePictureClicked");
            // The first tap raises the canvas to sorting order 32000 and turns it to -90 degrees.
            // localEulerAngles reports 0 to 360, so angles above 180 are shifted by -360: 270
            // becomes -90.
            Assert.Equal(32000, panel.oneImageCanvas.sortingOrder);
            Assert.Equal(-90f, panel.oneImageCanvas.transform.localEulerAngles.z > 180 ? panel.oneImageCanvas.transform.localEulerAngles.z - 360 : panel.oneImageCanvas.transform.localEulerAngles.z, 1);
            // The second tap and one second of waiting return the order to 0 and turn override
            // sorting off.
            Tap("BoardImagePanel.onOnePictureClicked", "wait:1");
            Assert.Equal(0, panel.oneImageCanvas.sortingOrder);
            Assert.False(panel.oneImageCanvas.overrideSorting);
        }

        [Fact]
        public void J22_PowerUpsAreBoughtWithCoinsAndRefusedWhenCoinsAreShort()
        {
            // Shuffle is priced at 500 through remote settings, so the third power-up is expected
            // to open the shop instead of charging.
            Play(1000, "{\"settings_powerUpPriceShuffle\":\"500\"}");
            PowerUp[] p = { host.Find<PowerUp>(0), host.Find<PowerUp>(1), host.Find<PowerUp>(2) };
            // The letter and word prices are read from each PowerUp's private price field.
            int coins = gm.playerGetHardCurrencyBalance(), letter = (int)priv(p[0], "price"), word = (int)priv(p[1], "price");
            Tap("PowerUp#0.clickOnPowerUp", "PowerUp#1.clickOnPowerUp");
            Assert.Equal(coins - letter - word, gm.playerGetHardCurrencyBalance());
            BoardWordToFind hinted = bcp.hintPowerUpGetLetterHintWord();
            int d;
            // The hinted word's first cell shows the letter hint.
            Assert.True(Cells(grid, hinted, out d)[0].isLetterHintActive());
            // The word hint's notification text is one of the words still left.
            Assert.Contains(host.Find<DoozyUI.UINotification>().GetComponentInChildren<TMPro.TextMeshProUGUI>().text, left);
            Tap("PowerUp#2.clickOnPowerUp");
            Assert.Equal("board-shop", screen);
            Assert.True(Shows<BoardShopPopUp>());
            Assert.Equal(coins - letter - word, gm.playerGetHardCurrencyBalance());
            // Only the two power-ups that were bought count as used.
            Assert.Equal(2, ZPlayerPrefs.GetInt("player_numberOfPowerUpsUsed"));
        }

        [Fact]
        public void J23_APowerUpForAVideoAfterSomePlay()
        {
            Play(1000, "{\"store_powerUpStore\":\"10;10;10\"}");
            // 31 seconds of play, after which exactly one of the three power-ups is expected to
            // offer itself for a video; Single throws otherwise.
            host.RunSeconds(31);
            PowerUp offer = Enumerable.Range(0, 3).Select(i => host.Find<PowerUp>(i)).Single(p => p.isAdsPowerUpActive());
            int coins = gm.playerGetHardCurrencyBalance();
            string letters = Letters(grid);
            offer.onPowerUpPanelWithAdsOpen();
            host.RunSeconds(1);
            Assert.True(Shows<BoardPowerUpAdsPanel>());
            Tap("BoardPowerUpAdsPanel.onPurchaseWithAdsButton");
            Assert.False(offer.isAdsPowerUpActive());
            Assert.True(offer.offerRibbon.activeSelf);
            Assert.Equal(1, ZPlayerPrefs.GetInt("player_videoAdsPowerUpShownToday"));
            // The effect depends on the type offered: shuffle changes the letters, while a letter
            // hint or word hint becomes active.
            Assert.True(offer.powerupUpType == PowerUp.PowerUpType.shuffle ? Letters(grid) != letters
                : offer.powerupUpType == PowerUp.PowerUpType.letterHint ? bcp.isLetterHintPowerUpActive() : bcp.isWordHintPowerUpActive());
            // A power-up paid with a video costs no coins.
            Assert.Equal(coins, gm.playerGetHardCurrencyBalance());
            Assert.True(bcp.boardArea.activeSelf);
        }

        [Fact]
        public void J24_TheHiddenObjectPanelPaysOnceTheBarIsFull()
        {
            // Progress 12 is stored before the restart.
            Play(1000, null, () => ZPlayerPrefs.SetInt("player_hiddenObjectCurrentProgress", 12));
            int coins = gm.playerGetHardCurrencyBalance();
            Tap("BoardTopInfoBar.onHiddenObjectButtonPressed");
            Assert.Equal("board-hiddenObject", screen);
            // The bar fill is 12 / 10 = 1.2, as the required amount before the claim is 10:
            // claiming leaves 12 - 10 = 2.
            Assert.Equal(1.2f, host.Find<BoardHiddenObjectPanel>().barFill.size, 3);
            // After the claim, the next reward needs 15 and pays 15.
            Tap("BoardHiddenObjectPanel.onClaimButtonPressed", "wait:2");
            Assert.Equal(coins + 10, gm.playerGetHardCurrencyBalance());
            Assert.Equal(2, gm.playerGetHiddenObjectCurrentProgress());
            Assert.Equal(15, gm.playerGetHiddenObjectAmountRequiredForReward());
            Assert.Equal(15, gm.playerGetHiddenObjectRewardAmount());
            Assert.Equal("board", screen);
            Assert.True(bcp.boardArea.activeSelf);
        }

        // The top bar's offer countdown: when a single-item sale ends and the next one starts, it counts down the new sale,
        // not a general offer that is also running.
        [Fact]
        public void J28_TheTopBarCountsDownTheNextSingleItemSale()
        {
            Open(1000, "{\"store_offer\":\"1;" + DateTime.UtcNow.AddHours(1).ToString("yyyyMMddHHmmss") + "\"}", () => {
                // A single-item sale that ends 2 s from now, and a next-sale time in the past, so
                // a new sale may start at once.
                ZPlayerPrefs.SetString("singleItemSale", "android_hard_currency_pack_1_1;" + DateTime.UtcNow.AddSeconds(2).ToString("yyyyMMddHHmmss"));
                ZPlayerPrefs.SetString("player_nextTimeForSingleItemSale", "20000101000000");
            });
            // The sale's end is real UTC time, so the test sleeps past it before running frames.
            System.Threading.Thread.Sleep(2500);
            host.RunSeconds(3);
            Assert.True(gm.storeIsSingleItemOfferRunning());
            // The countdown has three colon-separated parts.
            Assert.Equal(3, host.Find<BoardTopInfoBar>().offerCountdown.text.Split(':').Length);
        }

        [Fact]
        public void J30_InterstitialsBetweenScreensAndTheGreyCurtain()
        {
            Open(1001);
            // When the level opens, no SharedGreyCurtain object is found, yet GameManager still
            // holds one in its greyCurtain field.
            var curtain = UnityEngine.Object.FindObjectsOfType<SharedGreyCurtain>();
            Assert.Empty(curtain);
            Assert.NotNull(priv(gm, "greyCurtain"));
            Tap("BoardLevelStartPopUp.onPlayButtonPressed", "BoardTopInfoBar.onPauseButtonPressed", "BoardPausePopUp.onQuitButtonPressed");
            // Quitting the level shows an interstitial and counts it.
            Assert.Contains("IronSource: interstitial shown", host.log);
            Assert.Equal(1, ZPlayerPrefs.GetInt("player_staticAdsWatched"));
            Assert.Equal("MainMenu", scene);
            // Exits with no interstitial ready take no turn of the frequency count; a failed load is retried after 10 s.
            gm.adsPresentInterstitial();
            gm.adsPresentInterstitial();
            // Raises the load-failure event directly; 11 seconds then pass the 10-second retry.
            IronSourceEvents.onInterstitialAdLoadFailedEvent(new IronSourceError("No fill"));
            host.RunSeconds(11);
            Assert.True(IronSource.Agent.isInterstitialReady());
            Tap("UIManager.getClickFromLevel(1001)", "BoardLevelStartPopUp.onPlayButtonPressed", "BoardTopInfoBar.onPauseButtonPressed", "BoardPausePopUp.onQuitButtonPressed");
            // With the exit's interstitial count not reached, this second quit shows none.
            Assert.DoesNotContain("IronSource: interstitial shown", host.log);
            Assert.Equal("MainMenu", scene);
            ((SharedGreyCurtain)priv(gm, "greyCurtain")).onOutAnimationFinished();
            // Finishing the curtain's out animation clears GameManager's reference to it.
            Assert.Null(priv(gm, "greyCurtain"));
        }

        [Fact]
        public void J32_RateUsAfterAWinPaysAndGoesOn()
        {
            // The rate-us pop-up is allowed after a single level.
            Play(1000, "{\"settings_rateUsPopUpMinLevels\":\"1\"}");
            Finish();
            // The first rate-us offer comes on replay and is put off with Later.
            Tap("UIManager.onTapOnReplayLevelCompleted", "RateUsPopUp.onRateLaterButtonPressed", "BoardLevelStartPopUp.onPlayButtonPressed");
            Assert.Equal(3, left.Count);
            // Resetting the next time to DateTime.MinValue makes the pop-up due again.
            gm.playerSetNextTimeForRateUsPopUp(DateTime.MinValue);
            Finish();
            int coins = gm.playerGetHardCurrencyBalance();
            Tap("BoardLevelCompletePopUp.onNextButtonClicked");
            Assert.Equal("board-rate", screen);
            Tap("RateUsPopUp.onRateNowButtonPressed");
            // Rating pays 100 coins and opens the store URL, after which the pop-up is no longer
            // due and play goes on at level 1001.
            Assert.Equal(coins + 100, gm.playerGetHardCurrencyBalance());
            Assert.Equal("market://details?id=com.example.app", Application.lastOpenedURL);
            Assert.False(gm.playerReadyToPresentRateUsPopUp());
            Assert.Equal(1001, gm.levelGetCurrentLevelID());
            Assert.Equal("Board", scene);
        }

        // Placement: every word of a board sits inside the grid on cells that spell it along an allowed direction
        // (here along rows and columns, either way), off the holes, some letters shared, and no word can be read twice.
        [Fact]
        public void Rule_BoardCreatorPlacesWordsAlongTheDirectionsOnceEachWithCrossings()
        {
            Launch.NewPlayer();
            var level = new Level();
            // Directions 11001100 allow codes 0, 1, 4 and 5. The fourth field asks for 4 words on
            // 6 by 6, and the 3 in the thirteenth field matches the three holes asserted.
            level.setLevel("01001;normal;11001100;4;1_0_0_0_0;6;6;1;300;0;;60;3;0;0;0");
            var picture = gm.levelGetImagesForALevelFromDictionary(1001)[0];
            // Five builds, because each build may place the words differently.
            for (int n = 0; n < 5; n++) {
                var creator = new BoardCreator(level);
                Assert.True(creator.boardGeneratorInit(picture));
                string[,] g = creator.getBoardInStringMatrix();
                Assert.Equal(3, g.Cast<string>().Count(s => s == "+"));
                var placed = creator.getListOfWordPositions();
                Assert.Equal(4, placed.Select(p => p.getValue()).Distinct().Count());
                var used = new Dictionary<int, int>();
                foreach (var p in placed) {
                    var pos = p.getPosition();
                    Assert.Equal(p.getValue().Length, pos.Count);
                    Assert.All(pos, c => Assert.True(c.px >= 0 && c.px < 6 && c.py >= 0 && c.py < 6));
                    // All steps between consecutive cells must be one and the same vector.
                    var step = pos.Skip(1).Select((c, i) => (c.px - pos[i].px, c.py - pos[i].py)).Distinct().Single();
                    Assert.Contains(step, new[] { (1, 0), (0, 1) });
                    string read = string.Concat(pos.Select(c => g[c.px, c.py]));
                    // An inverted word reads backwards from its cells.
                    Assert.Equal(p.getValue(), p.getInverted() ? new string(read.Reverse().ToArray()) : read);
                    // Cells are counted by px * 10 + py. A count above 1 marks a crossing, and at
                    // least one is required per board.
                    foreach (var c in pos) { int k = c.px * 10 + c.py; used[k] = used.TryGetValue(k, out int u) ? u + 1 : 1; }
                    // A word must appear exactly once, forwards or backwards, in any direction.
                    Assert.Equal(1, Occurrences(g, p.getValue()));
                }
                Assert.Contains(used.Values, u => u > 1);
            }
            // A placement undone for a later word leaves none of its letters behind (ABC at 1 leaves no room for CDE).
            var tight = new Level();
            // Five cells in one row with direction 0 only: ABC and CDE fit only as ABCDE, sharing
            // C.
            tight.setLevel("01000;normal;10000000;2;1_0_0_0_0;5;1;0;300;0;;60;0;0;0;0");
            Assert.True(new BoardCreator(tight).boardGeneratorInit(Picture("ABC;CDE")));
            Assert.True(new BoardCreator(level).boardGeneratorInitFromFile(picture));
            // A large dictionary gives its reduced size, and a start is found once all are used.
            var subset = typeof(BoardCreator).GetMethod("getSubsetOfDictionary", BindingFlags.NonPublic | BindingFlags.Instance);
            // Twenty-one calls, one more than the 20 words, each still expected to return 13 words
            // for the argument 5.
            var large = new BoardCreator(level);
            var dictionary = Enumerable.Range(0, 20).Select(i => "W" + i).ToList();
            Assert.True(StartTests.Ends(() => { for (int i = 0; i < 21; i++) Assert.Equal(13, ((string[])subset.Invoke(large, new object[] { dictionary, 5 })).Length); }));
        }

        static int Occurrences(string[,] g, string word)
        {
            int n = 0, w = g.GetLength(0), h = g.GetLength(1);
            string back = new string(word.Reverse().ToArray());
            // Checks every start cell in four directions: along each index and both diagonals.
            // Reads cut short at an edge are shorter than the word and never match. For example,
            // AB in the row ABA counts twice, once forwards from the first cell and once backwards
            // from the second.
            foreach (var d in new[] { (1, 0), (0, 1), (1, 1), (1, -1) })
                for (int x = 0; x < w; x++)
                    for (int y = 0; y < h; y++) {
                        var s = "";
                        for (int i = 0, cx = x, cy = y; i < word.Length && cx < w && cy >= 0 && cy < h; i++, cx += d.Item1, cy += d.Item2) s += g[cx, cy];
                        // The back != word check makes a palindrome count once per placement
                        // rather than twice.
                        if (s == word || (s == back && back != word)) n++;
                    }
            return n;
        }

        // Selection: a drag grows only along a row, column or diagonal, never across a hole; a word laid right to left
        // is found from its first letter and refused when swiped the other way.
        [Fact]
        public void Rule_ASwipeSelectsStraightLinesOnlyAndReadsFromWhereItStarts()
        {
            // Directions 00001000 allow only code 4, the reverse of code 0, so every word is laid
            // backwards.
            Play(1001, "{\"level_01001\":\"01001;normal;00001000;4;1_0_0_0_0;6;6;1;300;0;;60;3;0;0;0\"}");
            var bar = host.Find<BoardSelectedWordBar>();
            BoardWordToFind w = words[0];
            int dir;
            var cells = Cells(grid, w, out dir);
            Assert.Equal(4, dir);
            // Swiping from the last cell to the first reads the word in the grid's forward order,
            // which the game refuses.
            Swipe(host, cells.AsEnumerable().Reverse().ToArray());
            Assert.Empty(found);
            BoardLetter first = cells[0];
            // A cell one row and two columns from the first letter, which is on no straight line
            // from it.
            BoardLetter bent = grid.Cast<BoardLetter>().First(l => Math.Abs(l.getRow() - first.getRow()) == 1 && Math.Abs(l.getCol() - first.getCol()) == 2);
            first.clickOnWord();
            bent.clickOverOnWord();
            // The bent move is ignored, so the bar keeps only the first letter.
            Assert.Equal(first.getValue(), bar.getWordValue());
            first.clickReleased();
            BoardLetter hole = grid.Cast<BoardLetter>().First(l => l.getValue() == "+" && l.getCol() > 0 && l.getCol() < 5 && grid[l.getCol() - 1, l.getRow()].getValue() != "+" && grid[l.getCol() + 1, l.getRow()].getValue() != "+");
            grid[hole.getCol() - 1, hole.getRow()].clickOnWord();
            grid[hole.getCol() + 1, hole.getRow()].clickOverOnWord();
            // A drag that jumps across a hole is not extended, so the bar keeps one letter.
            Assert.Equal(1, bar.getWordValue().Length);
            grid[hole.getCol() + 1, hole.getRow()].clickReleased();
            host.RunSeconds(1);
            // The same cells swiped from the word's first letter are accepted.
            Swipe(host, cells.ToArray());
            Assert.Equal(new[] { w.getValue() }, found);
        }

        // The level clock counts only unpaused play; a found word saves it and the win records it.
        [Fact]
        public void Rule_TheTimerCountsUnpausedPlayOnly()
        {
            Play(1000);
            host.RunSeconds(5);
            // Five seconds of play give 5.
            Assert.Equal(5, bcp.getTimeForLevel());
            Tap("BoardTopInfoBar.onPauseButtonPressed", "wait:10", "BoardPausePopUp.onCloseButtonPressed");
            // The ten paused seconds are expected not to count: the clock reads 6, not 15.
            Assert.Equal(6, bcp.getTimeForLevel());
            FindWord(left[0]);
            // The saved time is stored as a string.
            Assert.Equal("6", ZPlayerPrefs.GetString("board_current_timeSpent"));
        }
    }
}
