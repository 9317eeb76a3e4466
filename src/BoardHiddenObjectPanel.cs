/*
 * Shows hidden-object progress from the GameManager as a bar. Reaching the required amount shows
 * the happy face with a claim button; otherwise the sad face shows with an OK button. Claiming
 * resets progress, raises the next requirement and reward, pays hard currency, plays an animation
 * and, two seconds later, notifies the UIManager; OK notifies it at once. The grey background is
 * shown after the in animation and hidden when the out animation starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoardHiddenObjectPanel : MonoBehaviour
{

    public GameObject greyBackground;
    public Scrollbar barFill;
    public GameObject worchySad;
    public GameObject worchyHappy;
    public GameObject claimButton;
    public GameObject okButton;
    public GameObject claimAnimation;
    
    public void setUp ()
    {
        int currentProgressAmount = GameManager.instance.playerGetHiddenObjectCurrentProgress();
        int maxAmount = GameManager.instance.playerGetHiddenObjectAmountRequiredForReward();
        // Both counts become floats so integer division does not truncate the ratio: 3 of 5 gives
        // a size of 0.6 rather than 0.
        barFill.size = ((currentProgressAmount*1.0f)/(maxAmount*1.0f));

        // Only SetActive(false) calls are made, so each branch relies on the other set of objects
        // already being active.
        if (currentProgressAmount >= maxAmount) {
            worchySad.SetActive(false);
            okButton.SetActive(false);
        } else {
            worchyHappy.SetActive(false);
            claimButton.SetActive(false);
            claimAnimation.SetActive(false);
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

    public void onOKButtonPressed()
    {
        //tell the UIManager that the player has not claimed his hard currency AND tapped ok
        GameObject UIManagerGO = GameObject.FindGameObjectWithTag("UIManager");
        UIManager uiManager = (UIManager)UIManagerGO.GetComponent(typeof(UIManager));
        uiManager.onTapOnOkHiddenObject();
    }

    public void onClaimButtonPressed()
    {
        // The reward amount is read before it is raised for the next reward, so the read must stay
        // before playerRaiseHiddenObjectRewardAmount.
        GameManager.instance.playerResetHiddenObjectCurrentProgress();
        GameManager.instance.playerRaiseHiddenObjectAmountRequiredForReward();
        GameManager.instance.playerAddHardCurrencyBalance(GameManager.instance.playerGetHiddenObjectRewardAmount());
        GameManager.instance.playerRaiseHiddenObjectRewardAmount();
        barFill.size = 0;
        claimAnimation.SetActive(true);
        // Stopping or deactivating this GameObject before the two seconds pass stops the
        // coroutine, and the UIManager is then not notified.
        StartCoroutine(continueClaim(2.0f));
    }

    IEnumerator continueClaim(float delay)
    {
        yield return new WaitForSeconds(delay);

        GameObject UIManagerGO = GameObject.FindGameObjectWithTag("UIManager");
        UIManager uiManager = (UIManager)UIManagerGO.GetComponent(typeof(UIManager));
        uiManager.onTapOnClaimHiddenObject();
    }
}
