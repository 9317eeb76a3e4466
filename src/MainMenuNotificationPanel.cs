/*
 * Reward or offer pop-up. setUp stores a type and value and picks the icon and localized text for
 * that type. The grey backdrop follows the show and hide animations. Claiming credits currency for
 * the two currency types and logs the grant to both analytics services. It then closes through the
 * UIManager after a delay. The panel's state lives in type and value, so setUp must run before
 * each claim.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DoozyUI;
using TMPro;
using UnityEngine.UI;

public class MainMenuNotificationPanel : MonoBehaviour {
	public GameObject greyBackground;
	public Image rewardBigIcon;
	public GameObject claimAnimation;
	public TextMeshProUGUI notificationMessage;
	private string type;
	private string value;

	public MainMenuNotificationPanel(){

	}

	/// <summary>
	/// Clearing the claim animation and backdrop here matters because a reused panel may still show
	/// them from a previous hard-currency claim.
	/// </summary>
	public void setUp(string typeParam, string valueParam){
		claimAnimation.SetActive(false);
		greyBackground.SetActive(false);
		type = typeParam;
		value = valueParam;
		// A type matching no case leaves the icon and text from any previous setUp unchanged.
		switch (type){
		case "softCurrency":
			rewardBigIcon.sprite = Resources.Load<Sprite>("Sprites/img_worchy_70_filled");
			// In the localized template, "%t" becomes the currency's localized title and "%s"
			// becomes the raw value. For example, value "50" puts "50" where "%s" stood.
			notificationMessage.text = GameManager.instance.localeGetTextByKey("txt_main_menu_notification_reward").Replace("%t",GameManager.instance.localeGetTextByKey("txt_pencils_title")).Replace("%s", value.ToString());
			break;
		case "hardCurrency":
			rewardBigIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coins_70");
			notificationMessage.text = GameManager.instance.localeGetTextByKey("txt_main_menu_notification_reward").Replace("%t",GameManager.instance.localeGetTextByKey("txt_coins_title")).Replace("%s", value.ToString());
			break;
		case "offer":
			rewardBigIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_notification_sale_95");
			notificationMessage.text = GameManager.instance.localeGetTextByKey("txt_main_menu_notification_offer");
			break;
		case "offerPowerUp":
			rewardBigIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_notification_powerup_95");
			notificationMessage.text = GameManager.instance.localeGetTextByKey("txt_main_menu_notification_offer_powerUp");
			break;
		}
	}


	public void onInAnimationFinished() {
		greyBackground.SetActive(true);
	}
	

	public void onOutAnimationStarted() {
		greyBackground.SetActive(false);
	}


	/// <summary>
	/// For both currency types, value must parse as an int. It is parsed once for the balance and
	/// once for each analytics event, so all three get the same amount.
	/// </summary>
	public void onClaimButtonClicked() {
		switch (type){
		case "softCurrency":
			GameManager.instance.playerAddSoftCurrencyBalance (int.Parse(value));
			GameManager.instance.submitFirebaseVirtualCurrencyEvent (true, "softCurrency", "notificationPanel", int.Parse(value));
			GameManager.instance.submitUnityAnalyticsVirtualCurrencyEvent (true, "softCurrency", "notificationPanel", int.Parse(value));
			StartCoroutine (afterClaimAnimation (0));
			break;
		case "hardCurrency":
			GameManager.instance.playerAddHardCurrencyBalance (int.Parse(value));
			GameManager.instance.submitFirebaseVirtualCurrencyEvent (true, "hardCurrency", "notificationPanel", int.Parse(value));
			GameManager.instance.submitUnityAnalyticsVirtualCurrencyEvent (true, "hardCurrency", "notificationPanel", int.Parse(value));
			// Only a hard-currency claim shows the claim animation and waits 2 seconds before
			// closing. The other types close after a zero delay.
			claimAnimation.SetActive (true);
			StartCoroutine (afterClaimAnimation (2.0f));
			break;
		case "offer":
			StartCoroutine (afterClaimAnimation (0));
			break;
		case "offerPowerUp":
			StartCoroutine (afterClaimAnimation (0));
			break;
		}
		// A panel is claimed once; further taps before it closes match no type until setUp runs again.
		type = null;
	}

	/// <summary>
	/// The UIManager lookup happens after the wait, so the close request reaches whichever object
	/// holds that tag at that time.
	/// </summary>
	private IEnumerator afterClaimAnimation(float delay) {
		yield return new WaitForSeconds (delay);
		GameObject go = GameObject.FindGameObjectWithTag ("UIManager");
		UIManager uiMan = (UIManager)go.GetComponent (typeof(UIManager));
		uiMan.onTapOnClaimFromNotificationPanel ();
	}
}
