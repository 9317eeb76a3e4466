/*
 * Offers a power-up for coins or for a rewarded video. setUp stores the calling power-up and shows
 * the panel, and every button logs an analytics event with that power-up's type, so setUp must
 * come first. The coins path resumes the board and triggers the power-up, the close path reports
 * failure to the board, and the end of the out-animation tells the power-up the panel closed.
 */
using UnityEngine;
using DoozyUI;
using TMPro;

public class BoardPowerUpAdsPanel : MonoBehaviour {

    public GameObject greyBackground;

    public TextMeshProUGUI priceLabel;

    private PowerUp powerUp;

    public void setUp(string price, PowerUp caller)
    {

        priceLabel.text = price;
        powerUp = caller;

        GetComponent<UIElement>().Show(false);

    }

    public void onPurchaseWithCoinsButton()
    {

        GameManager.instance.submitGoogleAnalytics(false, "PowerUpPanel", "Coins", powerUp.getUpPowerUpType().ToString(), 1);

        GameObject boardControllerPuzzle = GameObject.FindGameObjectWithTag("BoardControllerPuzzle");
        BoardControllerPuzzle boardControllerPuzzleScript = (BoardControllerPuzzle)boardControllerPuzzle.GetComponent(typeof(BoardControllerPuzzle));

        // The board is resumed before the power-up is triggered, with its ads gating switched off
        // first.
        boardControllerPuzzleScript.onAfterLevelPaused();
        powerUp.deactivateAdsPowerUp();
        powerUp.clickOnPowerUp();
        GetComponent<UIElement>().Hide(false);



    }

    public void onPurchaseWithAdsButton()
    {
        GameManager.instance.submitGoogleAnalytics(false, "PowerUpPanel", "Ads", powerUp.getUpPowerUpType().ToString(), 1);

        // This path only requests the video and hides the panel; it grants nothing itself.
        GameManager.instance.adsPresentRewardedVideoForPowerUp();
        GetComponent<UIElement>().Hide(false);

    }

    public void onInAnimationFinished()
    {
        greyBackground.SetActive(true);
    }

    public void onOutAnimationStarted()
    {
        greyBackground.SetActive(false);

    }

    public void onOutAnimationFinished()
    {
        powerUp.onPowerUpPanelWithAdsClosed();

    }


    public void onCloseButtonPressed()
    {
        GameManager.instance.submitGoogleAnalytics(false, "PowerUpPanel", "Close", powerUp.getUpPowerUpType().ToString(), 1);

        GetComponent<UIElement>().Hide(false);

        GameObject boardControllerPuzzle = GameObject.FindGameObjectWithTag("BoardControllerPuzzle");
        BoardControllerPuzzle boardControllerPuzzleScript = (BoardControllerPuzzle)boardControllerPuzzle.GetComponent(typeof(BoardControllerPuzzle));

        boardControllerPuzzleScript.powerUpFromAdsFailed();
    }

}
