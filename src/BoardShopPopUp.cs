/*
 * Fills the in-game shop with one button per store item. A running single-item offer takes the
 * first button, flagged as the offer; each active item follows, and ad items are skipped when
 * static ads are off for the player. updateShopList clears the content panel before repopulating,
 * but setUp does not, so calling setUp twice lists every item twice.
 */
using UnityEngine;
using DoozyUI;
using System.Collections.Generic;
using UnityEngine.Purchasing;

public class BoardShopPopUp : MonoBehaviour
{

    public GameObject greyBackground;
    public GameObject shopButtonPrefab;
    public GameObject contentPanelShop;

    public void setUp()
    {
        PopulateShopList();
    }

    /*Populate store with Items*/
    private void PopulateShopList()
    {
        List<StoreItem> storeItems = GameManager.instance.storeGetActiveStoreItemsList();

        // i counts the placed buttons and staggers their animation by 0.2 s each: the first at 0,
        // the next at 0.2, and so on.
        int i = 0;
        if (GameManager.instance.storeIsSingleItemOfferRunning())
        {
            StoreItem item = GameManager.instance.storeGetSingleItemStoreItem();
            if (item != null)
            {
                GameObject shopButton = (GameObject)Instantiate(shopButtonPrefab);
                StoreItemButton button = shopButton.GetComponentInChildren<StoreItemButton>();
                button.setUp(item, i * 0.2f, true);
                // SetParent with worldPositionStays false keeps the prefab's local layout under
                // the content panel.
                shopButton.transform.SetParent(contentPanelShop.GetComponent<Transform>(), false);
                ++i;
            }
        }

        foreach (StoreItem item in storeItems)
        {
            if (item.isAds() && !GameManager.instance.playerIsStaticAdsEnabled()) continue;

            GameObject shopButton = (GameObject)Instantiate(shopButtonPrefab);
            StoreItemButton button = shopButton.GetComponentInChildren<StoreItemButton>();
            button.setUp(item, i * 0.2f, false);
            shopButton.transform.SetParent(contentPanelShop.GetComponent<Transform>(), false);
            ++i;
        }
    }

    private void EmptyContentPanelShop()
    {
        foreach (Transform child in contentPanelShop.transform)
        {
            // Destroy takes effect at the end of the frame, so the old buttons still exist while
            // PopulateShopList adds the new ones.
            GameObject.Destroy(child.gameObject);
        }
    }

    public void updateShopList()
    {
        EmptyContentPanelShop();
        PopulateShopList();
    }

    public void onInAnimationFinished()
    {
        greyBackground.SetActive(true);
    }

    public void onOutAnimationStarted()
    {
        greyBackground.SetActive(false);
    }

    public void onCloseButtonPressed()
    {
        GameObject uiManager = GameObject.FindGameObjectWithTag("UIManager");
        UIManager uiManagerScript = (UIManager)uiManager.GetComponent(typeof(UIManager));

        uiManagerScript.onTapOnContinueShopPopUp();
    }
}
