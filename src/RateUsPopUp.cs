/*
 * Rate-us popup. Its buttons pass the player's choice to the scene's UIManager, and "rate now"
 * also credits the reward as hard currency and logs it to Firebase and Unity Analytics.
 */
using UnityEngine;
using TMPro;

public class RateUsPopUp : MonoBehaviour {

    public GameObject greyBackground;
    public TextMeshProUGUI rewardText;

    // Use this for initialization
    private void Start () {

        // Puts the reward amount into the localized subtitle's "%s" placeholder and adds the
        // localized coins title after a space.
        rewardText.text = GameManager.instance.localeGetTextByKey("txt_rate_us_subtitle").Replace("%s", GameManager.instance.settingGetRateUsPopUpReward().ToString()) + " " + GameManager.instance.localeGetTextByKey("txt_coins_title");

    }
	
	/// <summary>
	/// Called when the entrance animation ends, so the grey backdrop appears only once the popup is
	/// in place. The exit animation hides it again as it starts.
	/// </summary>
	public void onInAnimationFinished() {

        greyBackground.SetActive(true);

    }

    public void onOutAnimationStarted() {

        greyBackground.SetActive(false);

    }

    public void onRateNowButtonPressed() {

        // Finds the UIManager by tag on every press, so an object tagged "UIManager" must exist in
        // the scene.
        GameObject uiManagerGO = GameObject.FindGameObjectWithTag("UIManager");
        UIManager uiM = uiManagerGO.GetComponent<UIManager>();

        // update all stuff
        int reward = GameManager.instance.settingGetRateUsPopUpReward();

        // Both analytics events record the same reward before the balance is credited.
        GameManager.instance.submitFirebaseVirtualCurrencyEvent(true, "hardCurrency", "rateUs", reward);
        GameManager.instance.submitUnityAnalyticsVirtualCurrencyEvent(true, "hardCurrency", "rateUs", reward);

        GameManager.instance.playerAddHardCurrencyBalance(reward);

        uiM.onTapOnRateNowRate();

    }

    public void onRateLaterButtonPressed() {

        GameObject uiManagerGO = GameObject.FindGameObjectWithTag("UIManager");
        UIManager uiM = uiManagerGO.GetComponent<UIManager>();

        uiM.onTapOnLaterRate();

    }

    public void onRateNeverButtonPressed() {

        GameObject uiManagerGO = GameObject.FindGameObjectWithTag("UIManager");
        UIManager uiM = uiManagerGO.GetComponent<UIManager>();

        uiM.onTapOnNeverRate();

    }

}
