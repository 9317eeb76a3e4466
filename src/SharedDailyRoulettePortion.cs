/*
 * Fills one wheel portion with its coin count, a coin icon chosen by reward level and a background
 * colour; "low" and "medium" have their own icons, and any other level gets the third.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SharedDailyRoulettePortion : MonoBehaviour {
	public Image panelBackground;
	public Image coinsIcon;
	public TextMeshProUGUI coinsAmount;

	public void setUp(string rewardLevel, int numberOfCoins, Color32 backgroundPanelColor) {
		this.coinsAmount.text = "x" + numberOfCoins.ToString();
		if (rewardLevel == "low") {
			coinsIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_1_55");
		} else if (rewardLevel == "medium") {
			coinsIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_2_55");
		} else {
			coinsIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coin_3_55");
		}
		// The coin sprites differ, so the image is resized to match whichever sprite was loaded.
		coinsIcon.SetNativeSize();
		panelBackground.color = backgroundPanelColor;
	}
}
