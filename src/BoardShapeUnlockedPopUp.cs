/*
 * Runs the shape-unlocked pop-up for the current level's pack. setUp loads the level, empties the
 * fill bar and shows the pre-claim panel. When the in-animation ends, the picture animation plays;
 * its end tweens the shape fill over one second and turns on confetti a second later. Claiming
 * grants the pack's hard-currency reward at once, logs it to two analytics services, and after two
 * seconds swaps to the post-claim panel. The claim effect's active state is what marks a claim as
 * begun.
 */
using UnityEngine;
using System.Collections;
using DoozyUI;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class BoardShapeUnlockedPopUp : MonoBehaviour
{
    public GameObject greyBackground;

    public Animator startAnimation;

    public Image shapeIcon;
    public Image shapeFilledIcon;
    public Image shapeFilledOverIcon;
    public TextMeshProUGUI shapeName;
    public TextMeshProUGUI shapeLocation;

    public GameObject bottomPanelBeforeClaim;
    public GameObject bottomPanelAfterClaim;
    public UIEffect claimEffect;

    public GameObject confettiEffect;

    private Level level;

    public void setUp()
    {
        level = GameManager.instance.levelGetCurrentLevelInformation();

        // The claim effect doubles as the claimed flag read by onClaimButtonPressed, so it must
        // start inactive.
        claimEffect.gameObject.SetActive(false);

        bottomPanelBeforeClaim.SetActive(true);
        setUpTextFields();
        setUpShape();

        bottomPanelAfterClaim.SetActive(false);
    }

    private void setUpTextFields()
    {

        shapeName.text = GameManager.instance.localeGetTextByKey("txt_shape_name_" + GameManager.instance.packGetPackShapeID(level.getLevelID() / 1000));
        shapeLocation.text = GameManager.instance.localeGetTextByKey("txt_shape_location_" + GameManager.instance.packGetPackShapeID(level.getLevelID() / 1000));

        // The bar starts empty so the later tween fills it from zero.
        shapeIcon.GetComponent<Scrollbar>().size = 0;

    }

    private void setUpShape()
    {
        shapeFilledOverIcon.sprite = shapeIcon.sprite = Resources.Load<Sprite>("Sprites/Shapes/img_mainMenu_shape_big_" + GameManager.instance.packGetPackShapeID(level.getLevelID() / 1000));
        shapeFilledIcon.sprite = Resources.Load<Sprite>("Sprites/Shapes/img_mainMenu_shape_big_" + GameManager.instance.packGetPackShapeID(level.getLevelID() / 1000) + "_filled");

        shapeIcon.GetComponent<Scrollbar>().size = 0;
    }

    public void onInAnimationFinished()
    {
        greyBackground.SetActive(true);

        runPictureAnimation();
    }

    public void onOutAnimationStarted()
    {
        greyBackground.SetActive(false);

    }

    /* Activate the picture animation*/
    private void runPictureAnimation()
    {
        // The fill and the confetti start in onPictureAnimationFinished, not here.
        startAnimation.Play("level_complete_worchy_pic");
    }

    public void onPictureAnimationFinished()
    {

        float progressFillAmnout = GameManager.instance.progressionGetFillAmountPerPack(level.getLevelID() / 1000);

        // Uses the same mapping as the start pop-up, min + p × (max − min) over the shape's fill
        // range, replaced by 1 once the shape is unlocked.
        float scrollBarFillPercentage = progressFillAmnout * (ShapesFillLimit.getMaxFill(GameManager.instance.packGetPackShapeID(level.getLevelID() / 1000)) - ShapesFillLimit.getMinFill(GameManager.instance.packGetPackShapeID(level.getLevelID() / 1000))) + ShapesFillLimit.getMinFill(GameManager.instance.packGetPackShapeID(level.getLevelID() / 1000));
        if (GameManager.instance.packIsShapeUnlocked(level.getLevelID()/1000))
        {
            
            scrollBarFillPercentage = 1;
        }

        // Partial progress above 0.85 tweens to 0.85, and below 0.2 tweens to 0.2, as raw values;
        // only otherwise is the mapped value used, which is 1 for an unlocked shape. Each tween
        // runs from 0 over one second.
        if (progressFillAmnout < 1 && progressFillAmnout >0.85f)
        {
            DOTween.To(x => shapeIcon.GetComponent<Scrollbar>().size = x, 0, 0.85f, 1);
        }
        else if(progressFillAmnout > 0 && progressFillAmnout < 0.2f)
        {
            DOTween.To(x => shapeIcon.GetComponent<Scrollbar>().size = x, 0, 0.2f, 1);
        }
        else
        {
            DOTween.To(x => shapeIcon.GetComponent<Scrollbar>().size = x, 0, scrollBarFillPercentage, 1);
        }

        
        // The confetti starts as the one-second fill tween finishes.
        StartCoroutine(runConfettiAnimation(1.0f));
    }

    private IEnumerator runConfettiAnimation(float delay)
    {
        yield return new WaitForSeconds(delay);

        confettiEffect.SetActive(true);
    }

    /// <summary>
    /// Pays once: a press while the claim animation runs (its effect already on) is ignored.
    /// </summary>
    public void onClaimButtonPressed()
    {
        if (claimEffect.gameObject.activeSelf)
            return;
        claimEffect.gameObject.SetActive(true);
        StartCoroutine(afterClaimAnimation(2.0f));
    }

    private IEnumerator afterClaimAnimation(float delay)
    {

        // The reward is added and logged at the start of the coroutine, before the delay; only the
        // panel swap waits.
        int reward = GameManager.instance.packGetHardCurrencyRewards(level.getLevelID() / 1000);
        GameManager.instance.playerAddHardCurrencyBalance(reward);

        GameManager.instance.submitFirebaseVirtualCurrencyEvent(true, "hardCurrency", "shapeUnlocked", reward);
        GameManager.instance.submitUnityAnalyticsVirtualCurrencyEvent(true, "hardCurrency", "shapeUnlocked", reward);

        yield return new WaitForSeconds(delay);

        bottomPanelBeforeClaim.SetActive(false);
        bottomPanelAfterClaim.SetActive(true);


    }

    public void onNextButtonPressed()
    {

        GameObject uiManager = GameObject.FindGameObjectWithTag("UIManager");
        UIManager uiManagerScript = (UIManager)uiManager.GetComponent(typeof(UIManager));

        uiManagerScript.onTapOnNextShapeUnlockedPopUp();
    }

    public void onFacebookButtonClicked()
    {
        GameObject uiManager = GameObject.FindGameObjectWithTag("UIManager");
        UIManager uiManagerScript = (UIManager)uiManager.GetComponent(typeof(UIManager));

        uiManagerScript.onTapOnFacebookShareOnShapeUnlocked();

    }

    public void onTwitterButtonClicked()
    {
        GameObject uiManager = GameObject.FindGameObjectWithTag("UIManager");
        UIManager uiManagerScript = (UIManager)uiManager.GetComponent(typeof(UIManager));

        uiManagerScript.onTapOnTwitterShareOnShapeUnlocked();
    }

}
