/*
 * Runs one puzzle level on the board. Start loads the current level's data, creates a Timer on a
 * new GameObject, builds a BoardControllerDrawAndSwipe helper from the prefabs and areas, and sets
 * up the three power-ups. Letter input, pause, replay and exit calls are forwarded to that helper,
 * and each one reports the interaction to the timer. Found words are removed through the helper,
 * and when deleteWord reports the board done, onLevelCompleted records results with GameManager
 * and opens the completion popup. Letter-hint and word-hint state is kept in fields shared by the
 * power-up methods, and Timer's static events can end a word hint or start an ads power-up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DoozyUI;

public class BoardControllerPuzzle : MonoBehaviour
{
    //Other scripts
    UIManager uiMan;
    public BoardController boardController;
    BoardControllerDrawAndSwipe boardControllerDrawAndSwype;

    //Board area
    public GameObject boardArea;
    public GameObject pictureArea;
    //bottomArea
    public GameObject selectedWordBar;

    //selectors
    public GameObject selectorPrefab;

    //Board 
    public GameObject letterPrefab;

    //Obstacles
    public GameObject jumpingRockPrefab;   
    public GameObject movingShapePrefab;

    public GameObject wordHintPrefab;
    //The level we will use to create our Board

    private Level level;

    private Timer timer;

    private int timeForLevel;

    /// <summary>
    /// Static, so a single raise reaches every BoardControlSelector currently subscribed, whichever
    /// board created it.
    /// </summary>
    public delegate void ResetSelectors();
    public static event ResetSelectors OnResetSelectors;

    //PowerUps
    public GameObject powerUpTypeLetterHint;
    public GameObject powerUpTypeWordHint;
    public GameObject powerUpTypeShuffle;

    /// <summary>
    /// A cached flag that checkIfLetterHintActive refreshes from the board helper, because the
    /// hinted letter can stop being active on the board.
    /// </summary>
    private bool isLetterHint;
    private BoardWordToFind letterHintWord;

    private bool isWordHint;

    private UINotificationManager uiNotManager;
    private UINotification powerUpWordHintObject;

    //statistics
    private int letterHintPowerUpsUsed;
    private int wordHintPowerUpsUsed;
    private int shufflePowerUpsUsed;

    //Encourage messages
    public TextMeshProUGUI encourageText;

    /// <summary>
    /// A row and column of -1 mean no letter-hint cell, and an empty wordHintValue means no word
    /// hint; stopLetterHint and stopWordHintPowerUp restore these values.
    /// </summary>
    private int letterHintRow = -1;
    private int letterHintCol = -1;
    private string wordHintValue = string.Empty;

    /// <summary>
    /// Removed again in both OnDisable and OnDestroy; removing a handler that is not attached does
    /// nothing in C#.
    /// </summary>
    private void OnEnable()
    {
        Timer.OnWordHintOver += stopWordHintPowerUp;
        Timer.OnPowerUpForAds += powerUpForAdsSetUp;
    }

    private void OnDisable()
    {
        Timer.OnWordHintOver -= stopWordHintPowerUp;
        Timer.OnPowerUpForAds -= powerUpForAdsSetUp;
    }

    private void OnDestroy()
    {
        Timer.OnWordHintOver -= stopWordHintPowerUp;
        Timer.OnPowerUpForAds -= powerUpForAdsSetUp;
    }

    /// <summary>
    /// level must be read before the helper is built because it is a constructor argument.
    /// powerUpSetUp runs before the giveaway so that the free power-up is applied to power-ups
    /// already set up; with a setting of 3, players with 0, 1 or 2 boards played get it.
    /// </summary>
    void Start()
    {
        level = GameManager.instance.levelGetCurrentLevelInformation();

        GameObject tmpGameObject = new GameObject();
        timer = tmpGameObject.AddComponent(typeof(Timer)) as Timer;

        boardControllerDrawAndSwype = new BoardControllerDrawAndSwipe(this, level, boardArea, pictureArea, 
                selectedWordBar, selectorPrefab, letterPrefab, 
                jumpingRockPrefab, movingShapePrefab
            );

        powerUpSetUp();
        if (GameManager.instance.playerGetNumberOfBoardsPlayed() < GameManager.instance.settingGetFreePowerUpsNumberOfLevels())
        {            
            powerUpApplyFreeGiveAway();
        }        
        encourageText.gameObject.SetActive(false);
        if (uiMan == null)
        {
            GameObject tmpUIObject = GameObject.FindGameObjectWithTag("UIManager");
            uiMan = tmpUIObject.GetComponent(typeof(UIManager)) as UIManager;
        }
    }

    /// <summary>
    /// If the timer is missing, a new one is created instead, and this interaction is not reported
    /// to it. If the helper is missing, the "Board" scene is reloaded rather than handling the
    /// letter.
    /// </summary>
    public void onLetterSelected(int row, int col, float px, float py)
    {
        if (timer != null)
            timer.interactionMade();
        else
        {
            GameObject tmpGameObject = new GameObject();
            timer = tmpGameObject.AddComponent(typeof(Timer)) as Timer;
        }

        if (boardControllerDrawAndSwype != null)
            boardControllerDrawAndSwype.letterSelected(row, col, px, py);
        else
            UnityEngine.SceneManagement.SceneManager.LoadScene("Board");
            
    }

    public void onLetterReleased()
    {
        if (timer != null)
            timer.interactionMade();
        else
        {
            GameObject tmpGameObject = new GameObject();
            timer = tmpGameObject.AddComponent(typeof(Timer)) as Timer;
        }

        if (boardControllerDrawAndSwype != null)
            boardControllerDrawAndSwype.letterReleased();
        else
            UnityEngine.SceneManagement.SceneManager.LoadScene("Board");
    }

    /// <summary>
    /// The hints are stopped before the word is deleted so that their glow and board markers are
    /// cleared while the word still exists; deleteWord returning true means no words remain and the
    /// level is completed.
    /// </summary>
    public void onWordFound(string foundWord)
    {
        timer.interactionMade();
        if (isLetterHintPowerUpActive() && foundWord == letterHintWord.getValue())
            stopLetterHint();
        if (isWordHintPowerUpActive() && foundWord == wordHintValue)
            stopWordHintPowerUp();
        if (boardControllerDrawAndSwype.deleteWord(foundWord))
        {            
            onLevelCompleted();
        }
    }

    /// <summary>
    /// The null check skips raising the event when no selector is subscribed, because an event with
    /// no handlers is null.
    /// </summary>
    public void resetSelectors()
    {
        if(OnResetSelectors!=null)
            OnResetSelectors();
    }

    public List<BoardLetter> getListOfSwyppedLetters()
    {
        return boardControllerDrawAndSwype.getListOfSwyppedLetters();
    }

    /// <summary>
    /// The cast truncates toward zero, so 12.9 becomes 12.
    /// </summary>
    public int getTimeForLevel()
    {
        return ((int) timer.timeSpentForLevel());
    }

    public void onBeforeLevelStart()
    {
        if (boardControllerDrawAndSwype != null)
            boardControllerDrawAndSwype.onBeforeLevelStart();
        else
            UnityEngine.SceneManagement.SceneManager.LoadScene("Board");
    }

    /// <summary>
    /// Enables all three power-ups and unpauses the timer once the helper has started the level.
    /// </summary>
    public void onLevelStart() 
    {  
        boardControllerDrawAndSwype.onLevelStart();
        powerUpTypeShuffle.GetComponent<PowerUp>().activatePowerUp();
        powerUpTypeLetterHint.GetComponent<PowerUp>().activatePowerUp();
        powerUpTypeWordHint.GetComponent<PowerUp>().activatePowerUp();

        timer.setPause(false);
    }

    public void onTutorialBoardStart()
    {
        boardControllerDrawAndSwype.onActivateBoardAndPictureAreas();
    }

    /// <summary>
    /// The level is paused first, which pauses the timer and the helper before the repeated
    /// timeSpentForLevel reads below.
    /// </summary>
    public void onLevelCompleted()
    {
        onBeforeLevelPaused();

        bool tmpShapeUnlocked = false;

        if (GameManager.instance.packCheckIfShapeUnlocked(level.getLevelID()))
        {
            boardController.setShapeUnlockedPopUp(true);   
            tmpShapeUnlocked = true;
        }
        
        // The currency amount is read before progressionAddLevelResult records this result, and
        // the same value is then passed to quests and to the level event.
        int softCurrencyGiven = GameManager.instance.progressionCompareSoftCurrencyGivenInProgressionWithLevelResultOfLevel(  level.getLevelID(),
                                                                                                                true , 
                                                                                                          boardControllerDrawAndSwype.isHiddenObjectFound());

        GameManager.instance.progressionAddLevelResult(level.getLevelID(), 
                                                       (int) timer.timeSpentForLevel(), 
                                                       boardControllerDrawAndSwype.getPicturesUsedInLevel(),
                                                       true, 
                                                       boardControllerDrawAndSwype.isHiddenObjectFound());

        // Update all quests for this level
        GameManager.instance.questOnLevelComplete(level.getTypeBoard(), 
                                         true,  
                                         boardControllerDrawAndSwype.isHiddenObjectFound(),
                                         boardControllerDrawAndSwype.getNumberOfFoundWords()	,
                                         softCurrencyGiven
                                        );

        // Update Achievements for the player
        if (boardControllerDrawAndSwype.isHiddenObjectFound())
        {
            GameManager.instance.achievementsOnLevelComplete(true, level.getTypeBoard(), (int) timer.timeSpentForLevel(),
                                                    boardControllerDrawAndSwype.getNumberOfFoundWords() + 1, true, 
                                                    letterHintPowerUpsUsed,  wordHintPowerUpsUsed,  shufflePowerUpsUsed,  
                                                    tmpShapeUnlocked
                                                );
            // The leaderboard gets the total of all three power-up counts instead of the separate
            // counts that achievements receive.
            GameManager.instance.leaderboardOnLevelComplete(true, (int)timer.timeSpentForLevel(),
                        boardControllerDrawAndSwype.getNumberOfFoundWords() + 1, 
                        letterHintPowerUpsUsed + wordHintPowerUpsUsed + shufflePowerUpsUsed, tmpShapeUnlocked);
        }
        else
        {
            GameManager.instance.achievementsOnLevelComplete(true, level.getTypeBoard(), (int) timer.timeSpentForLevel(),
                     boardControllerDrawAndSwype.getNumberOfFoundWords(), false, 
                     letterHintPowerUpsUsed, wordHintPowerUpsUsed, shufflePowerUpsUsed, 
                     tmpShapeUnlocked
                 );
            GameManager.instance.leaderboardOnLevelComplete(true, (int)timer.timeSpentForLevel(),
                boardControllerDrawAndSwype.getNumberOfFoundWords(), 
                letterHintPowerUpsUsed + wordHintPowerUpsUsed + shufflePowerUpsUsed, tmpShapeUnlocked);
        }

        // The "00000" format pads the level ID to five digits, so 42 becomes "00042"; the same
        // format is used for the power-up analytics calls.
        GameManager.instance.submitFirebaseLevelEvent( level.getLevelID().ToString("00000"), level.getTypeBoard(), true, 
                                                boardControllerDrawAndSwype.isHiddenObjectFound(),
                                                boardControllerDrawAndSwype.getNumberOfFoundWords(), softCurrencyGiven,
                                                (int) timer.timeSpentForLevel(), letterHintPowerUpsUsed, 
                                                wordHintPowerUpsUsed, shufflePowerUpsUsed
                                            );

        boardController.levelCompletedPopUp((int)timer.timeSpentForLevel(), boardControllerDrawAndSwype.isHiddenObjectFound());
    }

    public void onLevelReplay()
    {
        boardControllerDrawAndSwype.onLevelReplay();
    }

    public void onLevelExit()
    {
        boardControllerDrawAndSwype.onLevelExit();
    }

    /// <summary>
    /// A missing timer is recreated rather than paused; the final interactionMade call then reaches
    /// whichever timer is present.
    /// </summary>
    public void onBeforeLevelPaused()
    {
        if (timer != null)
            timer.setPause(true);
        else
        {
            GameObject tmpGameObject = new GameObject();
            timer = tmpGameObject.AddComponent(typeof(Timer)) as Timer;
        }

        if (boardControllerDrawAndSwype != null)
            boardControllerDrawAndSwype.onBeforeLevelPaused();
        else
            UnityEngine.SceneManagement.SceneManager.LoadScene("Board");

        if (timer != null)
            timer.interactionMade();
    }
    /// <summary>
    /// Resumes in the reverse order of onBeforeLevelPaused: the helper first, then the timer.
    /// </summary>
    public void onAfterLevelPaused()
    {
        if (boardControllerDrawAndSwype != null)
            boardControllerDrawAndSwype.onAfterLevelPaused();
        else
            UnityEngine.SceneManagement.SceneManager.LoadScene("Board");

        if(timer!=null)
            timer.setPause(false);
        else
        {
            GameObject tmpGameObject = new GameObject();
            timer = tmpGameObject.AddComponent(typeof(Timer)) as Timer;
        }

        if (timer != null)
            timer.interactionMade();
    }

    //PowerUp's functions
    public void powerUpSetUp()
    {
        powerUpTypeLetterHint.GetComponent<PowerUp>().setUp();
        powerUpTypeWordHint.GetComponent<PowerUp>().setUp();
        powerUpTypeShuffle.GetComponent<PowerUp>().setUp();
    }

    /// <summary>
    /// Only the letter-hint and word-hint types take a board offer; any other type is ignored.
    /// </summary>
    public void powerUpApplyLocalDiscount(PowerUp.PowerUpType type, int discount)
    {
        switch(type)
        {
            case PowerUp.PowerUpType.letterHint:
                powerUpTypeLetterHint.GetComponent<PowerUp>().setUpBoardOffer(discount);
                break;
            case PowerUp.PowerUpType.wordHint:
                powerUpTypeWordHint.GetComponent<PowerUp>().setUpBoardOffer(discount);
                break;
        }
    }

    /// <summary>
    /// Random.Range with integer bounds excludes the upper bound, so it returns 1, 2 or 3 with
    /// equal chance, one value per power-up.
    /// </summary>
    public void powerUpApplyFreeGiveAway()
    {
        switch (UnityEngine.Random.Range(1,4))
        {
            case 1:
                powerUpTypeLetterHint.GetComponent<PowerUp>().activateFreePowerUp();
                break;
            case 2:
                powerUpTypeWordHint.GetComponent<PowerUp>().activateFreePowerUp();
                break;
            case 3:
                powerUpTypeShuffle.GetComponent<PowerUp>().activateFreePowerUp();
                break;
            default:
                powerUpTypeLetterHint.GetComponent<PowerUp>().activateFreePowerUp();
                break;
        }
    }

    /// <summary>
    /// Called through Timer.OnPowerUpForAds; it picks one of the three power-ups in the same way as
    /// the free giveaway and marks it as available through ads.
    /// </summary>
    public void powerUpForAdsSetUp()
    {
        switch (UnityEngine.Random.Range(1, 4))
        {
            case 1:
                powerUpTypeLetterHint.GetComponent<PowerUp>().activateAdsPowerUp();
                break;
            case 2:
                powerUpTypeWordHint.GetComponent<PowerUp>().activateAdsPowerUp();
                break;
            case 3:
                powerUpTypeShuffle.GetComponent<PowerUp>().activateAdsPowerUp();
                break;
            default:
                powerUpTypeShuffle.GetComponent<PowerUp>().activateAdsPowerUp();
                break;
        }
    }

    /// <summary>
    /// Resumes the level, then uses the first power-up with an ads offer in the order letter hint,
    /// word hint, shuffle, so at most one is triggered.
    /// </summary>
    public void powerUpFromAds()
    {
        onAfterLevelPaused();
        if (powerUpTypeLetterHint.GetComponent<PowerUp>().isAdsPowerUpActive())
        {
            powerUpTypeLetterHint.GetComponent<PowerUp>().clickOnPowerUpWithAds();            
        }
        else if (powerUpTypeWordHint.GetComponent<PowerUp>().isAdsPowerUpActive())
        {
            powerUpTypeWordHint.GetComponent<PowerUp>().clickOnPowerUpWithAds();            
        }
        else if (powerUpTypeShuffle.GetComponent<PowerUp>().isAdsPowerUpActive())
        {
            powerUpTypeShuffle.GetComponent<PowerUp>().clickOnPowerUpWithAds();            
        }
    }

    /// <summary>
    /// On failure the level is only resumed, and no power-up is used.
    /// </summary>
    public void powerUpFromAdsFailed()
    {
        onAfterLevelPaused();
    }

    /// <summary>
    /// After resetTheBoard rearranges the letters, resetSelectors destroys the selectors drawn for
    /// the old layout, and an active letter hint is moved to its word's first letter in the new
    /// layout.
    /// </summary>
    public void shufflePowerUp()
    {
        GameManager.instance.submitGoogleAnalytics(true, "PowerUp", "Shuffle", level.getLevelID().ToString("00000"), 1);

        timer.interactionMade();
        boardControllerDrawAndSwype.resetTheBoard();
        resetSelectors();
        shufflePowerUpsUsed++;
        if (isLetterHint)
            resetLetterHint();

    }

    /// <summary>
    /// The flag is refreshed before it is returned because the helper may have cleared the hinted
    /// letter.
    /// </summary>
    public bool isLetterHintPowerUpActive()
    {
        checkIfLetterHintActive();
        return isLetterHint;
    }

    /// <summary>
    /// Picks a word from the helper and marks the cell of its first letter; the row and column are
    /// kept so the marker can be cleared later.
    /// </summary>
    public void letterHintPowerUp()
    {
        timer.interactionMade();
        GameManager.instance.submitGoogleAnalytics(true, "PowerUp", "LetterHint", level.getLevelID().ToString("00000"), 1);
        powerUpTypeLetterHint.GetComponent<PowerUp>().enableGlow();
        isLetterHint = true;
        letterHintWord = boardControllerDrawAndSwype.getWordForLetterHintPowerUp();
        letterHintRow = letterHintWord.getInitialPositionRow();
        letterHintCol = letterHintWord.getInitialPositionCol();
        boardControllerDrawAndSwype.activateLetterHintPowerUpInLetter(letterHintRow, letterHintCol);
        letterHintPowerUpsUsed++;
    }

    /// <summary>
    /// stopLetterHint clears the old cell and resets the row and column to -1. Reading the same
    /// word's initial position again gives its cell after a shuffle, and the flag is then set back
    /// to true.
    /// </summary>
    public void resetLetterHint()
    {
        checkIfLetterHintActive();
        if (!isLetterHint)
            return;
        stopLetterHint();
        letterHintRow = letterHintWord.getInitialPositionRow();
        letterHintCol = letterHintWord.getInitialPositionCol();
        boardControllerDrawAndSwype.activateLetterHintPowerUpInLetter(letterHintRow, letterHintCol);
        isLetterHint = true;
    }

    /// <summary>
    /// Returns null until letterHintPowerUp has run for the first time.
    /// </summary>
    public BoardWordToFind hintPowerUpGetLetterHintWord()
    {
        return letterHintWord;
    }

    /// <summary>
    /// Does nothing when no hint is active, so calls from onWordFound and resetLetterHint can
    /// overlap.
    /// </summary>
    public void stopLetterHint()
    {
        if (isLetterHint)
        {            
            powerUpTypeLetterHint.GetComponent<PowerUp>().disableGlow();
            boardControllerDrawAndSwype.deactivateLetterHintPowerUpInLetter(letterHintRow, letterHintCol);
            isLetterHint = false;
            letterHintCol = -1;
            letterHintRow = -1;         
        }        
    }

    /// <summary>
    /// The -1 pair answers without asking the helper; otherwise the helper's state for that cell
    /// decides.
    /// </summary>
    private void checkIfLetterHintActive()
    {
        if (letterHintRow == -1 && letterHintCol == -1)
            isLetterHint = false;
        else
            isLetterHint = boardControllerDrawAndSwype.isLetterHintPowerUpActiveInLetter(letterHintRow, letterHintCol);
    }

    /// <summary>
    /// The notification holding the hinted word is reparented into pictureArea, and its anchors
    /// from 0 to 1 with zero offsets stretch it to fill that area. The timer gets a 10 second
    /// interval, and the selected-word bar is relocated while the hint is shown.
    /// </summary>
    public void wordHintPowerUp()
    {
        //Timer in seconds for wordHint;
        float intervalTime = 10f;

        timer.interactionMade();
        GameManager.instance.submitGoogleAnalytics(true, "PowerUp", "WordHint", level.getLevelID().ToString("00000"), 1);
        powerUpTypeWordHint.GetComponent<PowerUp>().enableGlow();
        isWordHint = true;
        wordHintValue = boardControllerDrawAndSwype.getWordForWordHintPowerUp();
        powerUpWordHintObject = DoozyUI.UIManager.NotificationManager.ShowNotification(wordHintPrefab,
                                                     1200f, false, "Pista", wordHintValue, null
                                                    );
        powerUpWordHintObject.transform.SetParent(pictureArea.transform);

        powerUpWordHintObject.RectTransform.anchorMin = Vector2.zero;
        powerUpWordHintObject.RectTransform.anchorMax = Vector2.one;
        powerUpWordHintObject.RectTransform.offsetMax = Vector2.zero;
        powerUpWordHintObject.RectTransform.offsetMin = Vector2.zero;
        powerUpWordHintObject.RectTransform.sizeDelta = Vector2.zero;
        powerUpWordHintObject.RectTransform.anchoredPosition3D = Vector3.zero;

        wordHintPowerUpsUsed++;
        timer.wordHintStart(intervalTime);
        boardControllerDrawAndSwype.selectedWordBarRelocate(true);
    }

    /// <summary>
    /// The timer and the word bar are reset on every call, but the glow and the notification are
    /// handled only while a hint is active, so a second call does not use the notification
    /// reference that was set to null.
    /// </summary>
    public void stopWordHintPowerUp()
    {
        timer.wordHintStop();
        boardControllerDrawAndSwype.selectedWordBarRelocate(false);
        if (isWordHint) {
            powerUpTypeWordHint.GetComponent<PowerUp>().disableGlow();
            powerUpWordHintObject.HideNotification(true);
            isWordHint = false;
            wordHintValue = string.Empty;
            powerUpWordHintObject = null;
        }
    }

    public bool isWordHintPowerUpActive()
    {        
        return isWordHint;
    }

    public void setStartingTime(int startingTime)
    {
        timer.setStartingTime(startingTime);
    }

    /// <summary>
    /// The random number from 1 to 100 shows the text when it is divisible by 2 or 3, which is 67
    /// of the 100 values (50 + 33 - 16); 9 shows it and 7 does not. Arcade and shuffle levels
    /// return before any text is shown.
    /// </summary>
    public void encourageTextAnimation()
    {
        int randNum = UnityEngine.Random.Range(1, 101);
        if (level.getTypeBoard() == Level.LevelType.arcade || level.getTypeBoard() == Level.LevelType.shuffle)
            return;
        if (randNum % 2 == 0 || randNum % 3 == 0)
        {

            //randomize text
            encourageText.text = GameManager.instance.localeGetTextByKey(
                                                        "txt_encourage_message_" +
                                                        UnityEngine.Random.Range(0, 4) );

            // The text key gets a suffix from 0 to 3, and one of three animations is played from
            // its start on layer 0.
            encourageText.enabled = true;
            encourageText.gameObject.SetActive(true);


            //randomize animationBoxType
            randNum = UnityEngine.Random.Range(0, 3);
            if (randNum == 0)
            {
                encourageText.GetComponent<Animator>().Play("anim_encourage_zoom_text", 0, 0f);
            }
            else if (randNum == 1)
            {
                encourageText.GetComponent<Animator>().Play("anim_encourage_bottom_to_top", 0, 0f);
            }
            else
            {
                encourageText.GetComponent<Animator>().Play("anim_encourage_left_to_right_text", 0, 0f);
            }

            randNum = UnityEngine.Random.Range(0, 4);
            // The text colour follows the level type; a type without a case keeps the current
            // colour.
            switch (level.getTypeBoard())
            {
                case Level.LevelType.normal:
                    encourageText.color = GameManager.COLOR_NORMAL;
                    break;
                case Level.LevelType.rush:
                    encourageText.color = GameManager.COLOR_RUSH;
                    break;
                case Level.LevelType.manyBoards:
                    encourageText.color = GameManager.COLOR_MANYBOARDS;
                    break;
                case Level.LevelType.arcade:
                    encourageText.color = GameManager.COLOR_ARCADE;
                    break;
                case Level.LevelType.shuffle:
                    encourageText.color = GameManager.COLOR_SHUFFLE;
                    break;
            }
        }
    }
}
