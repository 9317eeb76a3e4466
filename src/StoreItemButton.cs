/*
 * Configures one shop button from a StoreItem, or from null for the free rewarded-video offer, and
 * routes its click. setUp chooses among free, remove-ads and coin-pack layouts, and each paid
 * layout has a regular and a sale look. It destroys the panels that layout does not use and stores
 * the SKU that clickOnShopPack later passes to the UIManager found in Start. Sale variants look up
 * their regular counterpart, whose SKU ends in '0', to show the old price or the extra coins.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DoozyUI;

public class StoreItemButton : MonoBehaviour {

	private UIManager uiMan;

	public UIElement shopButtonUIElement;

	public Button button;
	public Image buttonBackground;
	public Image buttonOverlayBorders;
	
	public Image shopPackImage;
	public TextMeshProUGUI shopPackTitle;
	public TextMeshProUGUI restoreTitle;

	public TextMeshProUGUI priceLabel;

	// Sale special panels
	public GameObject hardCurrencySalePanel;
	public TextMeshProUGUI saleShopPackTitle;
	public TextMeshProUGUI saleShopPackSubtitle;
	public TextMeshProUGUI saleRibbonDiscountHardCurrency;

	// Remove ads sale panels
	public GameObject removeAdsSalePanel;
	public TextMeshProUGUI saleShopPackOldPrice;
	public TextMeshProUGUI saleRibbonDiscountAds;

	public Image buttonPrice;

	/// <summary>
	/// Set by setUp. "Ads" marks the rewarded-video button; any other value is a SKU.
	/// </summary>
	private string shopPackID;

	/// <summary>
	/// Looks up the UIManager once by tag; clickOnShopPack uses it for every paid pack.
	/// </summary>
	private void Start(){
		GameObject uiManager = GameObject.FindGameObjectWithTag ("UIManager");
		this.uiMan = (UIManager)uiManager.GetComponent (typeof(UIManager));
	}

	public void setUp(StoreItem item, float startAnimationDelay, bool singleItemSale){

		// A null item builds the free-coins button and returns early, so this button skips the
		// delayed start animation.
		if (item == null) {
			this.shopPackID = "Ads";
			Destroy (hardCurrencySalePanel);
			Destroy (removeAdsSalePanel);
			Destroy (this.restoreTitle.gameObject);

			this.buttonBackground.color = GameManager.COLOR_SHOP_BACKGROUND_NORMAL;
			this.buttonOverlayBorders.color = GameManager.COLOR_SHOP_HARD_CURRENCY_NORMAL;
			this.shopPackImage.sprite = Resources.Load<Sprite> ("Sprites/icon_adsShop");
			this.shopPackTitle.text = GameManager.instance.settingGetHardCurrencyAmountPerVideo ().ToString ();
			this.priceLabel.text = GameManager.instance.localeGetTextByKey ("txt_free_title");
			return;
		} 
		else {
			this.shopPackID = item.getStoreSku ();
			string assetName = this.shopPackID.Replace ("worchy_", string.Empty);

			// Zero coins means a remove-ads item, which keeps the restore label.
			if (item.getHardCurrency () == 0) {
				this.restoreTitle.text = GameManager.instance.localeGetTextByKey ("txt_restore_title");

				// Remove-ads items never use the coin sale panel.
				Destroy (hardCurrencySalePanel);

				if (item.isDefault ()) {
					this.buttonBackground.color = GameManager.COLOR_SHOP_BACKGROUND_NORMAL;
					this.buttonOverlayBorders.color = GameManager.COLOR_SHOP_ADS_NORMAL;
					Destroy (removeAdsSalePanel);
					this.shopPackImage.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_shopIcon_noAds");
					this.shopPackTitle.text = GameManager.instance.localeGetTextByKey ("txt_remove_ads_title");
					this.priceLabel.text = item.getPrice ();

				} else {
					if (singleItemSale == true) {
						this.buttonBackground.color = GameManager.COLOR_SHOP_BACKGROUND_SINGLE_ITEM_SALE;
						this.buttonOverlayBorders.color = GameManager.COLOR_SHOP_SINGLE_ITEM_SALE;
						this.buttonPrice.color = GameManager.COLOR_SHOP_BUTTON_SINGLE_ITEM_SALE;
					} else {
						this.buttonBackground.color = GameManager.COLOR_SHOP_BACKGROUND_NORMAL;
						this.buttonOverlayBorders.color = GameManager.COLOR_SHOP_ADS_SALE;
						this.buttonPrice.color = GameManager.COLOR_SHOP_BUTTON_SALE;
					}


					this.saleRibbonDiscountAds.text = item.getDiscount () + "% off";

					// Replacing the last SKU character with '0' gives the regular item, and that
					// item's price is shown as the old price. For example, a SKU ending "_1"
					// becomes one ending "_0".
					assetName = this.shopPackID.Remove (this.shopPackID.Length - 1, 1) + "0";


					saleShopPackOldPrice.text = GameManager.instance.storeGetPriceBySku (assetName).ToString ();
					this.shopPackImage.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_shopIcon_noAds");
					this.shopPackTitle.text = GameManager.instance.localeGetTextByKey ("txt_remove_ads_title");
					this.priceLabel.text = item.getPrice ();
				}


			} else {
				Destroy (removeAdsSalePanel);
				Destroy (this.restoreTitle.gameObject);

				if (item.isDefault ()) {
					Destroy (hardCurrencySalePanel);
					this.buttonBackground.color = GameManager.COLOR_SHOP_BACKGROUND_NORMAL;
					this.buttonOverlayBorders.color = GameManager.COLOR_SHOP_HARD_CURRENCY_NORMAL;
					// The fifth '_'-separated part of the SKU, after the prefix is stripped, is
					// parsed as an integer, so leading zeros drop out: "05" loads img_shopIcon_5.
					// The SKU needs at least five parts here.
					this.shopPackImage.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_shopIcon_" + int.Parse(assetName.Split('_')[4]).ToString());
					this.shopPackTitle.text = item.getHardCurrency ().ToString () + " " + GameManager.instance.localeGetTextByKey ("txt_coins_title");
					this.priceLabel.text = item.getPrice ();
				}
				else{
					if (singleItemSale == true) {
						shopPackImage.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_shopIcon_specialSale");
						this.buttonBackground.color = GameManager.COLOR_SHOP_BACKGROUND_SINGLE_ITEM_SALE;
						this.buttonOverlayBorders.color = GameManager.COLOR_SHOP_SINGLE_ITEM_SALE;
						this.buttonPrice.color = GameManager.COLOR_SHOP_BUTTON_SINGLE_ITEM_SALE;
					} else {
						this.shopPackImage.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_shopIcon_" + int.Parse(assetName.Split('_')[4]).ToString());
						this.buttonBackground.color = GameManager.COLOR_SHOP_BACKGROUND_NORMAL;
						this.buttonOverlayBorders.color = GameManager.COLOR_SHOP_HARD_CURRENCY_SALE;
						this.buttonPrice.color = GameManager.COLOR_SHOP_BUTTON_SALE;
					}

					// Sale coin packs hide the normal title and show the coin count in the sale
					// title instead.
					this.shopPackTitle.gameObject.SetActive (false);
					this.saleShopPackTitle.text = item.getHardCurrency ().ToString () + " " + GameManager.instance.localeGetTextByKey ("txt_coins_title");

					assetName = this.shopPackID.Remove (this.shopPackID.Length - 1, 1) + "0";
					// The subtitle shows the bonus over the regular pack. For example, 1200 sale
					// coins against 1000 regular coins reads as 200 coins more.
					this.saleShopPackSubtitle.text = (item.getHardCurrency () - GameManager.instance.storeGetHardCurrencyBySku (assetName)).ToString () + " " + GameManager.instance.localeGetTextByKey ("txt_coins_title") + " " + GameManager.instance.localeGetTextByKey ("txt_more_title");
					this.saleRibbonDiscountHardCurrency.text = item.getDiscount () + "% " + GameManager.instance.localeGetTextByKey ("txt_more_title");
					this.priceLabel.text = item.getPrice ();
				}
			}
		}
		StartCoroutine (runStartAnimation (startAnimationDelay));

	} 

	/// <summary>
	/// Hides the element, waits the given number of seconds, then shows it again.
	/// </summary>
	private IEnumerator runStartAnimation (float delay){
		shopButtonUIElement.Hide (true);
		yield return new WaitForSeconds (delay);
		shopButtonUIElement.Show (false);
	}

	/// <summary>
	/// Relies on setUp having set shopPackID and on Start having found the UIManager. The free
	/// button plays a rewarded video, and every other button passes its SKU on.
	/// </summary>
	public void clickOnShopPack(){
		if (this.shopPackID == "Ads") {
			GameManager.instance.adsPresentRewardedVideoForHardCurrency ();
		} 
		else {
			this.uiMan.getClickFromShopPack (this.shopPackID);
		}
	}

}
