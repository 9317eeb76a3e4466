/*
 * Holds one store product parsed from a semicolon-separated record and writes it back in the same
 * format. setItem reads the seven fields in the order storeItemToString emits them, so a saved
 * record round-trips. saveStoreItemToPlayerPrefs stores that record under "store_" plus the SKU
 * and keeps a semicolon-terminated index of the saved SKUs.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[Serializable]
public class StoreItem {

	[SerializeField]
	private string storeSKU;
	[SerializeField]
	private string type;
	[SerializeField]
	private string price;
	[SerializeField]
	private string title;
	[SerializeField]
	private string description;
	private bool active;
	[SerializeField]
	private int hardCurrency;
	[SerializeField]
	private int discount;

	private float localizedPrice;

	private void Start(){
		storeSKU = string.Empty;
		type = string.Empty;
		price = string.Empty;
		title = string.Empty;
		description = string.Empty;
		hardCurrency = 0;
		active = false;
	}

	/// <summary>
	/// Fields are positional: sku;type;price;title;description;hardCurrency;discount. With too few
	/// fields, the assignments made before the missing index stay in place and the error is only
	/// logged. For example, "a;b;c" sets the SKU, type and price, then stops at the title.
	/// </summary>
	public void setItem(string storeData){
		string[] storeElements = storeData.Split (';');

		try{
			setStoreSku (storeElements[0]);
			setType (storeElements[1]);
			setPrice (storeElements[2]);
			setTitle (storeElements[3]);
			setDescription (storeElements[4]);
			setHardCurrency (int.Parse(storeElements[5]));
			setDiscount (int.Parse(storeElements[6]));

			// Invariant culture makes "0.99" parse as 0.99 even on devices whose locale uses a
			// decimal comma.
			localizedPrice = float.Parse(price, CultureInfo.InvariantCulture.NumberFormat);
		}
		catch(IndexOutOfRangeException){			
			GameManager.instance.debugEvents("Exception when writting new store values from player prefs: Out of Index");
		}
	}

	public void setStoreSku(string a){	storeSKU = a;	}
	public void setType(string a){		type = a;		}
	public void setPrice(string a){		price = a;		}
	public void setTitle(string a){		title = a;		}
	public void setHardCurrency(int a){	hardCurrency = a;}
	public void setDiscount(int a){discount = a;}
	public void setDescription(string a){description = a;}
	public void setActive(bool a){		active = a;		}
	public void setLocalizedPrice(float a){localizedPrice = a;	}


	public string getStoreSku(){return storeSKU;}
	public string getType(){return type;}
	public string getPrice(){return price;}
	public string getTitle(){return title;}
	public string getDescription(){return description;}
	public int getHardCurrency(){return hardCurrency;}
	public int getDiscount(){return discount;}
	public float getLocalizedPrice(){return localizedPrice;}

	public bool isAds(){
		return type == "nonconsumable";
	}
	
	public bool isActive(){
		return active == true;
	}

	/// <summary>
	/// A SKU whose last character is '0' is the regular item; other endings mark its sale variants.
	/// </summary>
	public bool isDefault(){
		return (storeSKU[storeSKU.Length - 1] == '0') ? true : false;
	}

	public void saveStoreItemToPlayerPrefs(){
		ZPlayerPrefs.SetString ("store_"+this.storeSKU, this.storeItemToString());

		// The SKU is appended only when the index does not already contain it, so saving the same
		// item twice adds no duplicate entry.
		if(ZPlayerPrefs.HasKey("storeList")){
			if(!ZPlayerPrefs.GetString("storeList").Contains(storeSKU)){
				ZPlayerPrefs.SetString("storeList", ZPlayerPrefs.GetString("storeList")+this.storeSKU+";");
			}
		}
		else{
			ZPlayerPrefs.SetString("storeList", this.storeSKU + ";");
		}
	}

	public string storeItemToString(){
		return this.storeSKU + ";" + 
			this.type + ";" + 
			this.price + ";" + 
			this.title + ";" + 
			this.description + ";" + 
			this.hardCurrency.ToString () + ";" + 
			this.discount.ToString ();
	}
}
