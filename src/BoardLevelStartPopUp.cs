/*
 * Fills the pre-level pop-up from the current level's data and reveals it in timed rows. setUp
 * must be called first: it caches the level from GameManager, sets the pack shape icon and its
 * fill bar, sets the level-type and feature tiles, hides the roulette panel outside the debug
 * platform, then starts four coroutines. Each coroutine hides its group at once and shows it after
 * its own delay, so the rows appear top to bottom. Button handlers forward to the UIManager or
 * BoardController found by tag, and levelStarted decides whether play means start or continue.
 */
using UnityEngine;
using System.Collections;
using DoozyUI;
using TMPro;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class BoardLevelStartPopUp : MonoBehaviour
{

    /// <summary>
    /// Turned on by onInAnimationFinished and off by onOutAnimationStarted, so the backdrop is only
    /// up while the pop-up is fully shown.
    /// </summary>
    public GameObject greyBackground;

    public UIElement levelStartPanel;
    public UIElement stringsPanel;
    public UIElement shapePanel;
    public UIElement levelTypePanel;
    public UIElement holesPanel;
    public UIElement erasersPanel;
    public UIElement doubleLettersPanel;
    public UIElement movingShapesPanel;
    public UIElement sizePanel;
    public UIElement wordsPanel;
    public UIElement playButtonPanel;
    public UIElement rouletteButtonPanel;

    public Image shapeIcon;
    public Image shapeFilledIcon;
    public Image shapeFilledOverIcon;
    public TextMeshProUGUI shapeTextField;
    public Image shapePicFrame;
    public Image levelTypeIcon;
    public Image levelTypePicFrame;
    public Image holesIcon;
    public Image holesPicFrame;
    public Image erasersIcon;
    public Image erasersPicFrame;
    public Image doubleLettersIcon;
    public Image doubleLettersPicFrame;
    public Image movingShapesIcon;
    public Image movingShapesPicFrame;
    public TextMeshProUGUI sizeAmount;
    public Image sizePicFrame;
    public TextMeshProUGUI wordsAmount;
    public Image wordsPicFrame;

    public GameObject roulettePanel;

    /// <summary>
    /// All four coroutines start in the same frame, so these are offsets from setUp, not gaps
    /// between rows; they must keep increasing for the rows to appear in order.
    /// </summary>
    public float topRowDelay = 0.5f;
    public float middleRowDelay = 1.0f;
    public float bottomRowDelay = 1.5f;
    public float buttonsDelay = 2.0f;

    private Level level;
    /// <summary>
    /// False until the first play or roulette press, after which presses go to continue instead of
    /// start; this class never sets it back to false.
    /// </summary>
    private bool levelStarted;

    public void setUp()
    {

        level = GameManager.instance.levelGetCurrentLevelInformation();

        setShape();
        setLevelInfo();
        setUpButtons();
        setUpDelays();      
    }

    private void setShape()
    {

        // Level ID / 1000 is the pack index used to look up the pack's shape; the outline and the
        // over-fill image share one sprite, while the filled image uses the _filled variant.
        shapeFilledOverIcon.sprite = shapeIcon.sprite = Resources.Load<Sprite>("Sprites/Shapes/img_mainMenu_shape_" + GameManager.instance.packGetPackShapeID(level.getLevelID() / 1000));
        shapeFilledIcon.sprite = Resources.Load<Sprite>("Sprites/Shapes/img_mainMenu_shape_" + GameManager.instance.packGetPackShapeID(level.getLevelID() / 1000) + "_filled");

        float fillPercentage = GameManager.instance.progressionGetFillAmountPerPack(level.getLevelID() / 1000);
        // Partial progress is kept within 0.2–0.85 so it never looks empty or complete: 0.9
        // becomes 0.85 and 0.1 becomes 0.2, while exactly 0 and exactly 1 pass through unchanged.
        if (fillPercentage < 1 && fillPercentage > 0.85f)
        {
            fillPercentage = 0.85f;   
        }
        else if(fillPercentage > 0 && fillPercentage < 0.2f)
        {
            fillPercentage = 0.2f;
        }

        // Maps progress onto the shape's own fill range as min + p × (max − min); with min 0.1,
        // max 0.9 and p 0.5 the bar size is 0.5.
        float scrollBarFillPercentage = fillPercentage * (ShapesFillLimit.getMaxFill(GameManager.instance.packGetPackShapeID(level.getLevelID() / 1000)) - ShapesFillLimit.getMinFill(GameManager.instance.packGetPackShapeID(level.getLevelID() / 1000))) + ShapesFillLimit.getMinFill(GameManager.instance.packGetPackShapeID(level.getLevelID() / 1000));
        // An unlocked shape shows fully filled, whatever its progress.
        if (GameManager.instance.packIsShapeUnlocked(level.getLevelID() / 1000))
        {
            scrollBarFillPercentage = 1;
        }
            
        // The scrollbar's size serves as the fill level drawn over the shape image.
        shapeIcon.GetComponent<Scrollbar>().size = scrollBarFillPercentage;
        // The level within its pack, shown 1-based: an ID of 2005 reads "6".
        shapeTextField.text = ((level.getLevelID() % 1000) + 1).ToString();
        shapePicFrame.sprite = Resources.Load<Sprite>("Sprites/Icons/img_pic_140x170_" + level.getTypeBoard().ToString());
    }

    private void setLevelInfo()
    {

        // Tiles for features the level uses take the level-type frame and the blue icon; unused
        // ones take the white frame and white icon.
        string picFramePath = "Sprites/Icons/img_pic_140x170_" + level.getTypeBoard().ToString();

        levelTypeIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_type_70_" + level.getTypeBoard().ToString());
        levelTypePicFrame.sprite = Resources.Load<Sprite>(picFramePath);

        // A zero shape ratio means no holes; the other three features use the string "0" as their
        // off value.
        if (level.getRatioOfShapes() == 0)
        {
            holesIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_extra_holes_70_white");
            holesPicFrame.sprite = Resources.Load<Sprite>("Sprites/Icons/img_pic_140x170_white");
        }
        else
        {
            holesIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_extra_holes_70_blue");
            holesPicFrame.sprite = Resources.Load<Sprite>(picFramePath);
        }
            
        if (level.getConfigOfErasers() == "0")
        {
            erasersIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_extra_stapler_70_white");
            erasersPicFrame.sprite = Resources.Load<Sprite>("Sprites/Icons/img_pic_140x170_white");
        }
        else
        {
            erasersIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_extra_stapler_70_blue");
            erasersPicFrame.sprite = Resources.Load<Sprite>(picFramePath);
        }

        if (level.getConfigOfDoubleLetters() == "0")
        {
            doubleLettersIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_extra_doubleLetter_70_white");
            doubleLettersPicFrame.sprite = Resources.Load<Sprite>("Sprites/Icons/img_pic_140x170_white");
        }
        else
        {
            doubleLettersIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_extra_doubleLetter_70_blue");
            doubleLettersPicFrame.sprite = Resources.Load<Sprite>(picFramePath);
        }

        if (level.getConfigOfMovingShapes() == "0")
        {
            movingShapesIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_extra_ink_70_white");
            movingShapesPicFrame.sprite = Resources.Load<Sprite>("Sprites/Icons/img_pic_140x170_white");
        }
        else
        {
            movingShapesIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_extra_ink_70_blue");
            movingShapesPicFrame.sprite = Resources.Load<Sprite>(picFramePath);
        }

        // Shown as PX then PY joined by "x", so 5 and 6 give "5x6".
        sizeAmount.text = (level.getPX().ToString() + "x" + level.getPY().ToString());
        sizePicFrame.sprite = Resources.Load<Sprite>(picFramePath);

        wordsAmount.text = "x"+level.getNumberOfWordsToFind().ToString();
        wordsPicFrame.sprite = Resources.Load<Sprite>(picFramePath);
    }

    private void setUpButtons()
    {
        // The buttons coroutine checks roulettePanel.activeSelf, so this must run before
        // setUpDelays for the roulette button to stay out of the animation.
        if(GameManager.PLATFORM != "debug")
        {
            roulettePanel.SetActive(false);
        }
    }

    private void setUpDelays()
    {
        // The four coroutines run side by side, and each one waits only its own delay.
        StartCoroutine(runStartAnimation("topRow", topRowDelay));
        StartCoroutine(runStartAnimation("middleRow", middleRowDelay));
        StartCoroutine(runStartAnimation("bottomRow", bottomRowDelay));
        StartCoroutine(runStartAnimation("buttons", buttonsDelay));
    }

    /// <summary>
    /// Hide(true) makes the group invisible at once, and Show after the delay plays it in. The
    /// random 0–1 s start delays keep the tiles' looping move animations out of step, and an
    /// unknown group name does nothing.
    /// </summary>
    private IEnumerator runStartAnimation(string elementsGroup,float delay)
    {   
        switch (elementsGroup)
        {
            case "topRow":
                stringsPanel.Hide(true);
                levelTypePanel.loopAnimations.move.startDelay = Random.Range(0.0f, 1.0f);
                levelTypePanel.Hide(true);
                shapePanel.loopAnimations.move.startDelay = Random.Range(0.0f, 1.0f);
                shapePanel.Hide(true);
                yield return new WaitForSeconds(delay);
                // The strings panel appears instantly, while the other panels animate in.
                stringsPanel.Show(true);
                levelTypePanel.Show(false);
                shapePanel.Show(false);
                break;
            case "middleRow":
                holesPanel.loopAnimations.move.startDelay = Random.Range(0.0f, 1.0f);
                holesPanel.Hide(true);
                erasersPanel.loopAnimations.move.startDelay= Random.Range(0.0f, 1.0f);
                erasersPanel.Hide(true);
                doubleLettersPanel.loopAnimations.move.startDelay = Random.Range(0.0f, 1.0f);
                doubleLettersPanel.Hide(true);
                movingShapesPanel.loopAnimations.move.startDelay = Random.Range(0.0f, 1.0f);
                movingShapesPanel.Hide(true);
                yield return new WaitForSeconds(delay);
                holesPanel.Show(false);
                erasersPanel.Show(false);
                doubleLettersPanel.Show(false);
                movingShapesPanel.Show(false);
                break;
            case "bottomRow":
                sizePanel.loopAnimations.move.startDelay = Random.Range(0.0f, 1.0f);
                sizePanel.Hide(true);
                wordsPanel.loopAnimations.move.startDelay = Random.Range(0.0f, 1.0f);
                wordsPanel.Hide(true);
                yield return new WaitForSeconds(delay);
                sizePanel.Show(false);
                wordsPanel.Show(false);
                break;
            case "buttons":
                playButtonPanel.Hide(true);
                // The roulette button is only hidden and shown when its panel survived
                // setUpButtons.
                if (roulettePanel.activeSelf)
                {
                    rouletteButtonPanel.Hide(true);
                }
                yield return new WaitForSeconds(delay);
                playButtonPanel.Show(false);
                if (roulettePanel.activeSelf)
                {
                    rouletteButtonPanel.Show(false);
                }
                break;
            default:
                break;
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

    public void onPlayButtonPressed()
    {
        // The UIManager is looked up by tag on every press; if no object has that tag, the
        // GetComponent call throws.
        GameObject uiManager = GameObject.FindGameObjectWithTag("UIManager");
        UIManager uiManagerScript = (UIManager)uiManager.GetComponent(typeof(UIManager));

        if (!levelStarted)
        {
            levelStarted = true;
            uiManagerScript.onTapOnPlayOnStartLevel();
        }
        else
        {
            uiManagerScript.onTapOnContinueOnStartLevelPopUp();
        }
    }

    /// <summary>
    /// Takes the same start-or-continue path as the play button and shares its levelStarted flag.
    /// </summary>
    public void onRouletteButtonPressed()
    {
        GameObject uiManager = GameObject.FindGameObjectWithTag("UIManager");
        UIManager uiManagerScript = (UIManager)uiManager.GetComponent(typeof(UIManager));

        if (!levelStarted)
        {
            levelStarted = true;
            uiManagerScript.onTapOnPlayOnStartLevel();
        }
        else
        {
            uiManagerScript.onTapOnContinueOnStartLevelPopUp();
        }
    }

    public void onTypeAndShapeInfoButtonPressed()
    {
        // BoardController is found on the object tagged Board at press time, not cached.
        GameObject boardController = GameObject.FindGameObjectWithTag("Board");
        BoardController boardControllerScript = (BoardController)boardController.GetComponent(typeof(BoardController));

        boardControllerScript.onHelpOpenLevelTypeAndShape();
    }

    public void onVariantsInfoButtonPressed()
    {
        GameObject boardController = GameObject.FindGameObjectWithTag("Board");
        BoardController boardControllerScript = (BoardController)boardController.GetComponent(typeof(BoardController));

        boardControllerScript.onHelpOpenVariants();
    }
}
