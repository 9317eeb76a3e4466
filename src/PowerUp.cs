/*
 * Drives one shop button for a hint or shuffle power-up. It works out the shown price from the
 * regular setting price and any store or board discount, swaps the icon sprites, and on a tap
 * charges hard currency before asking the UI manager to run the effect. setUp rebuilds the price
 * and ribbon from scratch, and the free-price and board-discount paths layer on top of it, so a
 * later setUp undoes them. Taps are ignored until activatePowerUp sets the active flag. The ad
 * path opens a panel prefab that is handed this component, and clickOnPowerUpWithAds runs the
 * effect without charging.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PowerUp : MonoBehaviour {

	public enum PowerUpType {letterHint, wordHint, shuffle};
	public PowerUpType powerupUpType;
	
	private int action, price;
    public Image powerUpIcon;
	public TextMeshProUGUI powerUpPriceLabel;
	public Image powerUpHardCurrencyIcon;

	public GameObject offerRibbon;
	public TextMeshProUGUI ribbonDiscountLabel;
	public TextMeshProUGUI oldPriceLabel;

	public Animator usedAnimation;
	public Image usedAnimationImage;
	public TextMeshProUGUI usedAnimationText;

	public GameObject adsPowerUp;
	public GameObject powerUpAdsPrefab;
	private GameObject powerUpAdsPanel;

	private UIManager uiMan;
	private BoardControllerPuzzle boardControllerPuzzle;
	
	private bool active;
	
	// Use this for initialization
	void Start () {
		// The action value is read once here and only handed out by getAction, so changing
		// powerupUpType later through setUpPowerUpType does not refresh it.
		action = GameManager.instance.settingGetPowerUpAction (powerupUpType);
		active = false;
	}

	public void setUp() {
		string promoStore = GameManager.instance.storeGetPowerUpStore ();
		int regularPrice = GameManager.instance.settingGetPowerUpPrice (powerupUpType);

		// The store string holds semicolon-separated percentages indexed by the enum's ordinal,
		// and "default" means no promotion. For example, with "0;20;0" a wordHint (index 1) is 20%
		// off, so a regular price of 25 becomes 25 * 0.8 = 20. The int cast truncates, so 15 at
		// 30% off gives 10.5, which becomes 10.
		if (promoStore == "default" || int.Parse (promoStore.Split (';') [(int)powerupUpType]) <= 0) {
			//No Offer
			offerRibbon.SetActive(false);
			price = regularPrice;
			
			powerUpPriceLabel.text = price.ToString();
		} else {
			//Make the promotion

			//set the new price and discount
			price = (int) ((regularPrice * 1f) * (1f - (int.Parse(promoStore.Split (';')[(int) powerupUpType]) * 1f/ 100f)));

			offerRibbon.SetActive(true);
			ribbonDiscountLabel.text = promoStore.Split (';')[(int) powerupUpType] + "%";
			powerUpPriceLabel.text = price.ToString();
			oldPriceLabel.text = regularPrice.ToString();
		}

		// The sprite path is built from the enum name plus a colour suffix; white is the idle look
		// and enableGlow swaps in the blue one. setUp also hides the ad button, so a rebuild
		// always starts from the plain price view.
		powerUpIcon.sprite = (Sprite) Resources.Load("Sprites/Icons/img_powerup_70_"+ powerupUpType.ToString()+ "_white", typeof(Sprite));

		adsPowerUp.SetActive (false);
	}

	public void setUpPowerUpType(PowerUpType type) {
		powerupUpType = type;
		setUp ();
	}

	public PowerUpType getUpPowerUpType() {
		return powerupUpType;
	}
	
	/// <summary>
	/// A zero discount leaves everything untouched. With a ribbon already showing, the board
	/// discount stacks on the current price, and the combined percentage is recomputed from the
	/// ribbon text. For example, 20% then 10% gives 1 - 0.8 * 0.9 = 0.28, and 28 + 0.5 truncates to
	/// 28, while a price of 100 becomes 80 and then 72. That step parses the ribbon label, so it
	/// relies on the label holding a number followed by "%".
	/// </summary>
	public void setUpBoardOffer (int discount){
		if (discount == 0) {
			return;
		}
		int regularPrice = GameManager.instance.settingGetPowerUpPrice (powerupUpType);

		if (offerRibbon.activeSelf){

			price = (int) ((price * 1f) * (1f - (discount * 1f/ 100f)));
			powerUpPriceLabel.text = price.ToString();

			int totalDiscount = (int) ((1 - ((1 - (int.Parse(ribbonDiscountLabel.text.Replace("%", string.Empty)) * 1f/ 100f))*(1 - (discount * 1f/ 100f))))*100 + 0.5f);
			ribbonDiscountLabel.text = totalDiscount.ToString() + "%";
			oldPriceLabel.text = regularPrice.ToString();
		} else {
			offerRibbon.SetActive(true);

			price = (int) ((regularPrice * 1f)*(1f - (discount * 1f/ 100f)));
			powerUpPriceLabel.text = price.ToString();
			ribbonDiscountLabel.text = discount.ToString() + "%";
			oldPriceLabel.text = regularPrice.ToString();
		}
	}

	public int getAction() {
		return action;
	}

	public int getPrice()
	{
		return price;
	}

	public void activatePowerUp()
	{
		active = true;
	}

	public void enableGlow() {
        powerUpIcon.sprite = (Sprite)Resources.Load("Sprites/Icons/img_powerup_70_" + powerupUpType.ToString() + "_blue", typeof(Sprite));
	}

	public void disableGlow() {
        powerUpIcon.sprite = (Sprite)Resources.Load("Sprites/Icons/img_powerup_70_" + powerupUpType.ToString() + "_white", typeof(Sprite));

		// A free power-up stays free only while highlighted; once the glow is removed, setUp
		// restores the regular or promotional price.
		if (price == 0) {
			deactivateFreePowerUp ();
		}
	}

	public void activateFreePowerUp() {
		// A zero price makes the purchase check pass without needing a balance above zero and
		// stops activateAdsPowerUp from offering the ad button. The ribbon shows the localized
		// free title in place of a percentage.
		price = 0;
		int regularPrice = GameManager.instance.settingGetPowerUpPrice (powerupUpType);

		if (offerRibbon.activeSelf){
			powerUpPriceLabel.text = "0";
			ribbonDiscountLabel.text = GameManager.instance.localeGetTextByKey("txt_free_title");
			oldPriceLabel.text = regularPrice.ToString();
		} else {
			offerRibbon.SetActive(true);

			powerUpPriceLabel.text = "0";
			ribbonDiscountLabel.text = GameManager.instance.localeGetTextByKey("txt_free_title");
			oldPriceLabel.text = regularPrice.ToString();
		}
	}

	public void deactivateFreePowerUp() {
		setUp ();
	}

	//Called when the player buys the standard instead of with the ads
	public void activateAdsPowerUp() {

		// The ad button appears only when a rewarded video is ready and the item is not already
		// free. It takes the ribbon's spot, which is why the ribbon is hidden.
		if (!GameManager.instance.adsIsVideoForPowerUpReady () || price == 0)
			return;

		adsPowerUp.SetActive (true);
		if (offerRibbon.activeSelf) {
			offerRibbon.SetActive(false);
		}
	}

	//Called when the Pop-Up to buy with ads is closed
	public void deactivateAdsPowerUp() {
		adsPowerUp.SetActive (false);

		string promoStore = GameManager.instance.storeGetPowerUpStore ();
		
		// Same promotion test as setUp: a "default" store or a non-positive percentage for this
		// type means there is no ribbon to bring back.
		if (promoStore == "default" || int.Parse (promoStore.Split (';') [(int)powerupUpType]) <= 0) {
			return;
		}else {
			// The ad button took the ribbon's place, so a store promotion shows its ribbon again
			// once the ad pop-up closes.
			offerRibbon.SetActive(true);
		}
	}

	public bool isAdsPowerUpActive() {
		return adsPowerUp.activeSelf;
	}

	public void onPowerUpPanelWithAdsOpen() {
		// The analytics event is sent even when no video is ready; in that case the ad button is
		// hidden and no panel opens.
		GameManager.instance.submitGoogleAnalytics (false, "PowerUpPanel", "Open", powerupUpType.ToString(), 1);

		if(!GameManager.instance.adsIsVideoForPowerUpReady())
		{
			adsPowerUp.SetActive(false);
			return;
		}
		
		// The board controller is found by tag only once and then cached; clickOnPowerUp shares
		// the same cached field.
		if (boardControllerPuzzle == null) {
			GameObject boardGO = GameObject.FindGameObjectWithTag ("BoardControllerPuzzle");
			boardControllerPuzzle = (BoardControllerPuzzle)boardGO.GetComponent(typeof(BoardControllerPuzzle));
		}

		// The level is paused before the panel is created, so gameplay is halted while the ad
		// choice is shown.
		boardControllerPuzzle.onBeforeLevelPaused ();
		
		powerUpAdsPanel = (GameObject)Instantiate (powerUpAdsPrefab);
		// Passing false keeps the prefab's local layout instead of its world position when it is
		// parented beside the board.
		powerUpAdsPanel.transform.SetParent (boardControllerPuzzle.transform.parent.transform, false);
		// The panel gets the current price text and this component. The stored panel reference is
		// what onPowerUpPanelWithAdsClosed destroys.
		powerUpAdsPanel.GetComponent<BoardPowerUpAdsPanel> ().setUp (price.ToString (), this);
	}

	public void onPowerUpPanelWithAdsClosed() {
		Destroy(powerUpAdsPanel);
	}

	/// <summary>
	/// Despite its name this call spends currency: when the balance covers the price, the purchase
	/// transaction runs before true is returned. For example, a price of 20 with a balance of 20 is
	/// charged, while a balance of 19 returns false and charges nothing.
	/// </summary>
	public bool canBePurchased() {
		
		if (price <= GameManager.instance.playerGetHardCurrencyBalance ()) {
			GameManager.instance.transactionPerformPowerUpPurchase(powerupUpType, price);
			return true;
		}
		return false;
	}
	
	//Function called when the player clicks on this power up
	public void clickOnPowerUp() {
		if (!active)
			return;

		if (uiMan == null) {
			GameObject uiGO = GameObject.FindGameObjectWithTag ("UIManager");
			uiMan = (UIManager)uiGO.GetComponent(typeof(UIManager));
		}
		
		if (boardControllerPuzzle == null) {
			GameObject boardGO = GameObject.FindGameObjectWithTag ("BoardControllerPuzzle");
			boardControllerPuzzle = (BoardControllerPuzzle)boardGO.GetComponent(typeof(BoardControllerPuzzle));
		}

		// Letter and word hints do nothing while the board reports the same hint as already
		// running, so a second tap is neither charged nor sent to the shop. Shuffle has no such
		// check. A failed purchase opens the shop pop-up.
		switch(powerupUpType)
		{
			case PowerUpType.letterHint:
				if(boardControllerPuzzle.isLetterHintPowerUpActive())
					break;
			
				if (canBePurchased())
					uiMan.OnTapOnLetterHintPowerUp();
				else 
					uiMan.onTapOnLaunchShopPopUp();
				break;
			
			case PowerUpType.wordHint:
				if (boardControllerPuzzle.isWordHintPowerUpActive())
					break;
			
				if (canBePurchased())
					uiMan.OnTapOnWordHintPowerUp();
				else 
					uiMan.onTapOnLaunchShopPopUp();
				break;
			
			case PowerUpType.shuffle:
			if (canBePurchased()){
				uiMan.OnTapOnShufflePowerUp();
				// A free shuffle is used up at once, so the regular price comes back through
				// setUp.
				if (price == 0) {
					deactivateFreePowerUp();
				}
			}
			else 
				uiMan.onTapOnLaunchShopPopUp();
			break;
			
			default:
			break;
		}
	}

	//Function called when the player buys with an ad
	public void clickOnPowerUpWithAds() {
		// The ad button is hidden and any promotion ribbon restored before the active check, so
		// this happens even when taps are ignored. No currency is checked or charged, and the
		// board's active-hint checks are not made.
		deactivateAdsPowerUp ();

		if (!active)
			return;

		if (uiMan == null) {
			GameObject uiGO = GameObject.FindGameObjectWithTag ("UIManager");
			uiMan = (UIManager)uiGO.GetComponent(typeof(UIManager));
		}

		switch (powerupUpType) {
			case PowerUpType.letterHint:
				uiMan.OnTapOnLetterHintPowerUp();
			break;
				
			case PowerUpType.wordHint:
				uiMan.OnTapOnWordHintPowerUp();
			break;
				
			case PowerUpType.shuffle:
				uiMan.OnTapOnShufflePowerUp();
			break;
				
			default:
			break;
		}
	}
}
