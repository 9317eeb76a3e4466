using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DoozyUI;
using TMPro;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Stage moves 1 to 2 to 3 through OnTapOnContinueButton, and is 0 while the coins count up between
/// 2 and 3, when taps are ignored; the winning portion and price are drawn
/// in setUp, before the wheel spins, and the spin only animates to that result.
/// </summary>
public class SharedDailyRoulette : MonoBehaviour {
	/* 
		This class manages the complete behavior of the daily roulette.
		The roulette is divided in 3 steps:
			1 - Main Wheel: Wheel where the reward is spun.
			2 - Reward Panel: Shows the reward obtained.
			3 - Claim Panel: Button to claim, or button to watch a video to claim the double of the reward.
	 */

	/* Game Objects of the Main Wheel*/
	public GameObject greyBackground;
	public GameObject rouletteMobilePart;
	public SharedDailyRouletteDaypic[] days;	/* List of all the day pics used. The number of days on the roulette will be calculated depending of the length of this list. */
	/// <summary>
	/// Portion index drives the tier: even indices are low, the last is high, other odd ones are
	/// medium.
	/// </summary>
	public SharedDailyRoulettePortion[] portions;	/* This list that contains all the portions on the wheel must be at minimum the same number of days. Also the number of portions depends from this list length. The divider is 2. */

	/* Game Objects of the Second Panel */
	public GameObject secondBackgroundMask;
	public UIElement secondPanel;
	public SharedDailyRouletteDaypic daySecondPanel;
	public Image leftRewardSecondPanelIcon;
	public TextMeshProUGUI leftRewardSecondPanelAmount;
	public Image rightRewardSecondPanelIcon;
	public TextMeshProUGUI rightRewardSecondPanelAmount;
	public TextMeshProUGUI multiplierSecondPanel;
	public GameObject animationCoins;
	public Animator coinsPanel;

	/* Game Objects of the Third Panel */
	public GameObject noAdsClaimPanel;
	public GameObject adsClaimPanel;
	public UIElement thirdPanel;
	public SharedDailyRouletteDaypic dayThirdPanel;
	public Image leftRewardThirdPanelIcon;
	public TextMeshProUGUI leftRewardThirdPanelAmount;
	public Image rightRewardThirdPanelIcon;
	public TextMeshProUGUI rightRewardThirdPanelAmount;
	public TextMeshProUGUI multiplierThirdPanel;
	public GameObject doubledWithAds;
	private bool isDoubledWithAds;

	/* Animation Settings to be used on each spin (usually to keep 3 of them is enough). Randomize the animation curve used on each spin */
	public List<AnimationCurve> animationCurves;
	public TextMeshProUGUI coinsBalance;

	/* Currents, Configurables and Aux variables */
	private int currentStage = 1;
	private int currentDay;					/* This currentDay variable is to know if the day_pic must be empty, completed or current. */
	private string[] configMultipliers;		/* Here must be override from the GameManager, the multipliers per day. */
	private string[] configRewards;			/* Number of coins per Portion, sorted by "LOW(1) - MEDIUM(2) - HIGH(3)" */
	private string[] configProbabilities;	/* Probabilities per Portion, sorted by "LOW(1) - MEDIUM(2) - HIGH(3)" */
	private bool alreadySpin;				/* Avoid the player to spin, spin, spin.*/

	/* Roulette configuration */
	private float anglePerItem;
	private int randomTime;
	private int itemNumber;
	string winner;
	private int finalPrice;	/* This is the final price to show on Panel 2 and 3 */

	/// <summary>
	/// Must run before each showing; it resets the stage and flags and redraws the result.
	/// </summary>
	public void setUp() {
		this.currentStage = 1;
		this.secondPanel.Hide(true);
		this.thirdPanel.Hide(true);
		this.animationCoins.SetActive(false);
		this.secondBackgroundMask.SetActive(false);
		this.currentDay = GameManager.instance.playerGetRouletteDailyDay();
		// All three config strings are semicolon-separated; the multiplier list needs at least as
		// many entries as days, and rewards and probabilities need at least three.
		this.configMultipliers = GameManager.instance.settingGetRouletteDailyRewardMultipliers().Split(';');
		this.configRewards = GameManager.instance.settingGetRouletteDailyRewardRewards().Split(';');
		this.configProbabilities = GameManager.instance.settingGetRouletteDailyRewardProbabilities().Split(';');

		/* Aux Variables */
		this.isDoubledWithAds = false;
		this.alreadySpin = false;
		// Each portion spans 60 degrees, so the wheel is laid out for six portions.
		this.anglePerItem = 60f;	/* 60 by Default (6 portions) */

		/* Setting up the days on the wheel (Big day) */
		int i = 0;
		this.coinsBalance.text = GameManager.instance.playerGetHardCurrencyBalance().ToString();
		for (; i < this.days.Length; i++) {
			// Days before the current one are completed, the current one is highlighted, later
			// ones are empty; the last day gets isLastOne because it has no connector triangle.
			if (i < this.currentDay) {
				this.days[i].setUp("completed",i,int.Parse(this.configMultipliers[i]),false);
			} else if (i == this.currentDay) {
				if (i == this.days.Length - 1) {
					this.days[i].setUp("current",i,int.Parse(this.configMultipliers[i]),true);
				} else {
					this.days[i].setUp("current",i,int.Parse(this.configMultipliers[i]),false);
				}
			} else {
				if (i == this.days.Length - 1) {
					this.days[i].setUp("empty",i,int.Parse(this.configMultipliers[i]),true);
				} else {
					this.days[i].setUp("empty",i,int.Parse(this.configMultipliers[i]),false);
				}
			}
		}

		/* Setting up the portions on the wheel */
		for (i = 0; i < this.portions.Length; i++) {
			// With six portions this gives low at 0, 2, 4, medium at 1, 3 and high at 5.
			if (i % 2 == 0) {
				this.portions[i].setUp("low",int.Parse(this.configRewards[0]),new Color32(165, 232, 226, 255));
			} else if (i == this.portions.Length - 1) {
				this.portions[i].setUp("high",int.Parse(this.configRewards[2]),new Color32(48, 158, 178, 255));
			} else {
				this.portions[i].setUp("medium",int.Parse(this.configRewards[1]),new Color32(86, 199, 202, 255));
			}
		}

		/*	Check if the player miss a day, so the picture must rollback */
		int priceDay = this.currentDay;
		// More than one day since the last claim breaks the streak: the price uses day 0's
		// multiplier and the pics roll back one by one.
		if ((DateTime.Today - GameManager.instance.playerGetRouletteDailyLastDay()).TotalDays > 1 && this.currentDay > 0) {
			priceDay = 0;
			StartCoroutine(this.resetDailyPicCounter());
		}

		// The first two probabilities are percent weights; whatever remains of 100 goes to high.
		// E.g. 60;30 gives low for 0-59, medium for 60-89, high for 90-99.
		int rand = UnityEngine.Random.Range(0, 100); /* Random from 0 to 99 */
		if (rand < int.Parse(this.configProbabilities[0])) {
			// Picks one of the low portions 0, 2 or 4.
			this.itemNumber = UnityEngine.Random.Range(0,3) * 2;
			this.winner = "one";
			// E.g. a low reward of 10 with a day multiplier of 3 gives 30 coins.
			this.finalPrice = int.Parse(this.configRewards[0]) * int.Parse(this.configMultipliers[priceDay]);
		} else if (rand >= int.Parse(this.configProbabilities[0]) && rand < (int.Parse(this.configProbabilities[0]) + int.Parse(this.configProbabilities[1]))) {
			if (UnityEngine.Random.Range(0,2) == 0) {
				this.itemNumber = 1;
			} else {
				this.itemNumber = 3;
			}
			this.winner = "two";
			this.finalPrice = int.Parse(this.configRewards[1]) * int.Parse(this.configMultipliers[priceDay]);
		} else {
			this.itemNumber = this.portions.Length - 1;
			this.winner = "three";
			this.finalPrice = int.Parse(this.configRewards[2]) * int.Parse(this.configMultipliers[priceDay]);
		}
	}

	/// <summary>
	/// Animates each day back to empty at half-second intervals, ending with day 0 marked current;
	/// currentDay is 0 afterwards.
	/// </summary>
	private IEnumerator resetDailyPicCounter() {
		while (this.currentDay > 0) {
			if (this.currentDay == this.days.Length - 1) {
				this.days[this.currentDay].setUp("rollback",this.currentDay,int.Parse(this.configMultipliers[this.currentDay]),true);
			} else {
				this.days[this.currentDay].setUp("rollback",this.currentDay,int.Parse(this.configMultipliers[this.currentDay]),false);
			}
			this.currentDay--;
			yield return new WaitForSeconds (0.5f);
		}
		this.days[this.currentDay].setUp("current",this.currentDay,int.Parse(this.configMultipliers[this.currentDay]),false);
	}
	/**
	 * 	This function provides:
	 * 	- The time the wheel takes to stop.
	 *  - Stop the wheel smoothly based in a customized Animation Curve.
	 */
	private IEnumerator SpinTheWheel(float time, float maxAngle){
		float timer = 0.0f;
		float startAngle = rouletteMobilePart.transform.eulerAngles.z;
		// maxAngle becomes relative, so the curve scales only the distance still to turn.
		maxAngle -= startAngle;
		int animationCurveNumber = UnityEngine.Random.Range(0,this.animationCurves.Count);
		GameManager.instance.debugEvents("Animation Curve No. : " + animationCurveNumber);
		while (timer < time) {
			float angle = maxAngle * this.animationCurves[animationCurveNumber].Evaluate(timer / time);
			rouletteMobilePart.transform.eulerAngles = new Vector3(0.0f, 0.0f, angle + startAngle);
			timer += Time.deltaTime;
			yield return 0;
		}
		// The curve loop may stop short of 1, so the final angle is set outright.
		rouletteMobilePart.transform.eulerAngles = new Vector3(0.0f, 0.0f, maxAngle + startAngle);
		this.onRouletteOver();
	}
	private void onTapOnTheRoulette() {
		// Blocks further taps once a spin has started, until setUp is run again.
		if (this.alreadySpin) {
			return;
		} else {
			this.alreadySpin = true;
		}
		GameManager.instance.submitGoogleAnalytics(true,"DailyRoulette",GameManager.instance.playerGetRouletteDailyDay().ToString(),this.finalPrice.ToString(),1);
		this.randomTime = UnityEngine.Random.Range(3, 7);
			// Three to six full turns plus the chosen portion's offset, e.g. 4 turns to portion 3
			// gives 1440 + 180 = 1620 degrees.
			float randomFinalAngle = ((360 * this.randomTime) + (this.itemNumber*this.anglePerItem) );
		StartCoroutine(SpinTheWheel(this.randomTime, randomFinalAngle));
	}
	private void onRouletteOver() {
		showSecondPanel();
	}
	private void showSecondPanel() {
		/* Lets activates the background */
		secondBackgroundMask.SetActive(true);
		currentStage = 2;

		/* Setting up Multiplicator, Day and Rewards on the Second Panel */
		this.daySecondPanel.setUp("popup",this.currentDay,int.Parse(this.configMultipliers[this.currentDay]),false);
		if (this.winner == "one") {
			this.leftRewardSecondPanelIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_1_55");
			this.rightRewardSecondPanelIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_1_55");
			this.leftRewardSecondPanelAmount.text = "x" + configRewards[0];
		} else if (this.winner == "two") {
			this.leftRewardSecondPanelIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_2_55");
			this.rightRewardSecondPanelIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_2_55");
			this.leftRewardSecondPanelAmount.text = "x" + configRewards[1];
		} else {
			this.leftRewardSecondPanelIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_3_55");
			this.rightRewardSecondPanelIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_3_55");
			this.leftRewardSecondPanelAmount.text = "x" + configRewards[2];
		}
		this.rightRewardSecondPanelAmount.text = "x" + this.finalPrice.ToString();
		this.multiplierSecondPanel.text = "x" + this.configMultipliers[this.currentDay] + " =";

		/* Check if ads are ready, in order to show the claim or claim2 panel */
		if (GameManager.instance.adsIsVideoForDoubleDailyRewardReady()) {
			noAdsClaimPanel.SetActive(false);
			adsClaimPanel.SetActive(true);
		} else {
			adsClaimPanel.SetActive(false);
			noAdsClaimPanel.SetActive(true);
		}
		/* Time to show the second panel */
		secondPanel.Show(false);
	}
	/// <summary>
	/// Coins are credited and the next day saved at once, while the counter only animates to the
	/// new total over 2 seconds.
	/// </summary>
	private IEnumerator runAnimationsSecondPanel() {
		int initialCoins = GameManager.instance.playerGetHardCurrencyBalance();
		animationCoins.SetActive(true);
		coinsPanel.Play("coins_balance-board");
		DOTween.To(x => coinsBalance.text = ((int)x).ToString(), initialCoins, initialCoins + finalPrice, 2);
		GameManager.instance.playerAddHardCurrencyBalance(finalPrice);
		GameManager.instance.submitFirebaseVirtualCurrencyEvent(true,"hardCurrency","dailyReward",finalPrice);
		GameManager.instance.submitUnityAnalyticsVirtualCurrencyEvent(true,"hardCurrency","dailyReward",finalPrice);
		// The day wraps after the last day pic, e.g. with 7 days day 6 goes back to 0.
		GameManager.instance.playerSetRouletteDailyDay((currentDay + 1) % this.days.Length);
		GameManager.instance.playerSetRouletteDailyLastDay(DateTime.Today);

		yield return new WaitForSeconds (2.5f);
		secondPanel.Hide(false);
		showThirdPanel();
	}
	private void showThirdPanel() {
		currentStage = 3;

		/* Setting up Multiplicator, Day and Rewards on the Third Panel */
		this.dayThirdPanel.setUp("popup",this.currentDay,int.Parse(this.configMultipliers[this.currentDay]),false);
		if (this.winner == "one") {
			this.leftRewardThirdPanelIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_1_55");
			this.rightRewardThirdPanelIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_1_55");
			this.leftRewardThirdPanelAmount.text = "x" + configRewards[0];
		} else if (this.winner == "two") {
			this.leftRewardThirdPanelIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_2_55");
			this.rightRewardThirdPanelIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_2_55");
			this.leftRewardThirdPanelAmount.text = "x" + configRewards[1];
		} else {
			this.leftRewardThirdPanelIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_3_55");
			this.rightRewardThirdPanelIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_3_55");
			this.leftRewardThirdPanelAmount.text = "x" + configRewards[2];
		}
		this.rightRewardThirdPanelAmount.text = "x" + this.finalPrice.ToString();
		this.multiplierThirdPanel.text = "x" + this.configMultipliers[this.currentDay] + " =";

		// The "doubled" badge shows only when the ad path was taken.
		this.doubledWithAds.SetActive(this.isDoubledWithAds);
		/* Time to show the third panel */
		thirdPanel.Show(false);
	}
	/* This method hast to be called, if somehow the ads failed. */
	public void doubleWithAdsFailed() {
		this.isDoubledWithAds = false;
	}
	public void OnTapOnDoubleWithAdsButton() {
		this.isDoubledWithAds = true;
		GameManager.instance.adsPresentRewardedVideoForDoubleDailyReward();
	}
	public void OnTapOnContinueButton() {
		if (this.currentStage == 1) {
			this.onTapOnTheRoulette();
		} else if (this.currentStage == 2) {
			// The doubling is applied once, when leaving stage 2, before the coins are credited.
			this.currentStage = 0;
			if (this.isDoubledWithAds) {
				this.finalPrice = this.finalPrice * 2;
			}
			StartCoroutine(this.runAnimationsSecondPanel());
		} else if (this.currentStage == 3) {
			GameManager.instance.submitGoogleAnalytics(false,"DailyRoulette",GameManager.instance.playerGetRouletteDailyDay().ToString(),"Collected",1);
			GameObject uiManagerObject = GameObject.FindGameObjectWithTag("UIManager");
			UIManager uiManagerScript = (UIManager) uiManagerObject.GetComponent(typeof(UIManager));
			uiManagerScript.onTapOnCloseDailyRewards();
		}
	}
    /* Background Management */
    public void onInAnimationFinished(){
        greyBackground.SetActive(true);
    }
    public void onOutAnimationStarted(){
        greyBackground.SetActive(false);
    }
}
