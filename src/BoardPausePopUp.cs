/*
 * Pause pop-up that colours its frame by level type, shows a mark when sound is off, and forwards
 * each button to the UIManager found by tag. setUp must run before display so the current level is
 * loaded for setColor.
 */
using UnityEngine;
using DoozyUI;
using TMPro;
using UnityEngine.UI;

public class BoardPausePopUp : MonoBehaviour
{
    public GameObject greyBackground;

    public Image picFrame;
    public Image soundCheck;

    private Level level;

    public void setUp()
    {
        level = GameManager.instance.levelGetCurrentLevelInformation();
        setColor();
        checkStatusSound();
    }

    /* Set the color of the pop up based on the type of the level*/
    private void setColor()
    {
        // A level type not listed here leaves the frame's previous colour in place.
        switch (level.getTypeBoard())
        {
            case Level.LevelType.normal:
                picFrame.color = GameManager.COLOR_NORMAL;
                break;
            case Level.LevelType.shuffle:
                picFrame.color = GameManager.COLOR_SHUFFLE;
                break;
            case Level.LevelType.rush:
                picFrame.color = GameManager.COLOR_RUSH;
                break;           
            case Level.LevelType.manyBoards:
                picFrame.color = GameManager.COLOR_MANYBOARDS;
                break;
            case Level.LevelType.arcade:
                picFrame.color = GameManager.COLOR_ARCADE;
                break;
        }
    }

    /* Check if the sound is turn On or Off*/
    public void checkStatusSound()
    {
        // The check image is visible when sound is off. onSoundButtonPressed only notifies
        // UIManager, so this mark changes only when checkStatusSound runs again.
        if (GameManager.instance.settingGetSound())
        {
            soundCheck.enabled = false;
        }
        else
        {
            soundCheck.enabled = true;
        }
    }

    public void onInAnimationFinished()
    {
        greyBackground.SetActive(true);
    }

    public void onOutAnimationStarted()
    {
        greyBackground.SetActive(false);

    }

    /*Tap on back button -> continue to play*/
    public void onCloseButtonPressed()
    {
        // Each handler looks up the UIManager at press time, and no reference is kept.
        GameObject uiManager = GameObject.FindGameObjectWithTag("UIManager");
        UIManager uiManagerScript = (UIManager)uiManager.GetComponent(typeof(UIManager));

        uiManagerScript.onTapOnContinuePause();
    }

    /* Tap on Quit button */
    public void onQuitButtonPressed()
    {

        GameObject uiManager = GameObject.FindGameObjectWithTag("UIManager");
        UIManager uiManagerScript = (UIManager)uiManager.GetComponent(typeof(UIManager));

        uiManagerScript.onTapOnQuitPause();

    }

    /* Tap on Replay button */
    public void onReplayButtonPressed()
    {

        GameObject uiManager = GameObject.FindGameObjectWithTag("UIManager");
        UIManager uiManagerScript = (UIManager)uiManager.GetComponent(typeof(UIManager));

        uiManagerScript.onTapOnReplayPause();

    }

    /* Tap  on Sound button (turn On/Off)*/
    public void onSoundButtonPressed()
    {

        GameObject uiManager = GameObject.FindGameObjectWithTag("UIManager");
        UIManager uiManagerScript = (UIManager)uiManager.GetComponent(typeof(UIManager));

        uiManagerScript.onTapOnSoundPause();
    }

}
