/*
 * Shows a timed single-item sale. setUp reads the offered item from GameManager, fills the labels
 * and stores the seconds left until the offer expires, and Update then counts those seconds down
 * every frame. When time runs out, the store is reset and the panel closes. Closing, like a
 * purchase, reports the pack ID to the UIManager found by tag.
 */
using UnityEngine;
using DoozyUI;
using TMPro;

public class SharedSpecialSalePanel : MonoBehaviour {
	/* Gameobjects */
	public GameObject greyBackground;
	public TextMeshProUGUI saleTitle;
	public TextMeshProUGUI saleSubTitle;
	public TextMeshProUGUI saleAmount;
	public TextMeshProUGUI saleDiscount;
	public TextMeshProUGUI oldPrice;
	public TextMeshProUGUI price;
	public TextMeshProUGUI timer;

	/* Internal vars */
	private string shopPackID = string.Empty;
	/// <summary>
	/// Holds the seconds from setUp to the offer's expiry; auxTimerForOffers adds up the seconds
	/// elapsed since, so the remaining time is their difference.
	/// </summary>
	private float offersExpirityTime = 0f;
	private float auxTimerForOffers = 0f;
	/* Methods */
	void Update()
	{
		this.auxTimerForOffers += Time.deltaTime;
		// E.g. 3725 s left gives 1, 2 and 5, shown as 1:02:05; under an hour the hours are
		// dropped, giving 02:05.
		int hours = (int) (this.offersExpirityTime - this.auxTimerForOffers) / 3600;
		int minutes = ((int) (this.offersExpirityTime - this.auxTimerForOffers) % 3600) / 60;
		int seconds = ((int) (this.offersExpirityTime - this.auxTimerForOffers) % 3600) % 60;
		if (hours == 0) {
			this.timer.text = minutes.ToString("00") + ":" + seconds.ToString("00");
		} else {
			this.timer.text = hours.ToString() + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
		}
		if ((this.offersExpirityTime - this.auxTimerForOffers) < 0) {
			GameManager.instance.storeResetStore();
			this.onCloseButtonPressed();
		}
	}

	public void setUp() {
		StoreItem purchasedItem = GameManager.instance.storeGetSingleItemStoreItem();
		// A fixed prefix is stripped from the SKU to get the pack ID passed to the UIManager.
		this.shopPackID = purchasedItem.getStoreSku().Replace("worchy_",string.Empty);
		this.saleSubTitle.text = GameManager.instance.localeGetTextByKey("txt_special_sale_subtitle_" + UnityEngine.Random.Range(1, 4));
		this.saleAmount.text = purchasedItem.getHardCurrency() + " " + GameManager.instance.localeGetTextByKey("txt_coins_title") + "!";
		this.saleDiscount.text = GameManager.instance.localeGetTextByKey("txt_offer_title") + ": -" + purchasedItem.getDiscount() + "%";
		// The old price is rebuilt from the discount, e.g. 4.99 at 50 % gives 9.98, formatted to
		// two decimals.
		this.oldPrice.text = ((purchasedItem.getLocalizedPrice() / (1f - ((purchasedItem.getDiscount() * 1f) / 100f) )).ToString("N2"));
		this.price.text = purchasedItem.getPrice();

		/* Timer Stuff */
		this.offersExpirityTime = (float) GameManager.instance.storeGetSingleItemOfferExridityDate().Subtract(System.DateTime.UtcNow).TotalSeconds;
		int hours = (int) this.offersExpirityTime / 3600;
		int minutes = ((int) this.offersExpirityTime % 3600) / 60;
		int seconds = ((int) this.offersExpirityTime % 3600) % 60;
		// Unlike in Update, this first text always includes the hours, even when they are 0.
		this.timer.text = hours.ToString() + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");

		GetComponent<UIElement>().Show(false);
	}

	public void onPurchaseButton() {
		GameObject uiManagerObject = GameObject.FindGameObjectWithTag("UIManager");
		UIManager uiManagerScript = (UIManager) uiManagerObject.GetComponent(typeof(UIManager));
		uiManagerScript.getClickFromSalePack(this.shopPackID);
		this.onCloseButtonPressed();
	}
	/* Background Management */
    public void onInAnimationFinished(){
        greyBackground.SetActive(true);
    }
    public void onOutAnimationStarted(){
        greyBackground.SetActive(false);
    }

	public void onOutAnimationFinished() {
	}
	
	public void onCloseButtonPressed()
	{
		GetComponent<UIElement>().Hide(false);
		GameObject uiManagerObject = GameObject.FindGameObjectWithTag("UIManager");
		UIManager uiManagerScript = (UIManager) uiManagerObject.GetComponent(typeof(UIManager));
		uiManagerScript.onTapOnCloseSingleItemSalePopUp(this.shopPackID);
	}
}
