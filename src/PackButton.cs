/*
 * Menu button for one pack. setUp chooses quick mode, where the button opens a level with no
 * further checks, or full mode. Full mode shows either a locked price or the shape with its fill
 * progress, adds a random tilt and shows the button after a delay. Once shown, Update wobbles it
 * at random 10–40 second intervals. A click opens the pack, buys it, or plays the main menu's
 * low-balance animation.
 */
using UnityEngine;
using System.Collections;
using DoozyUI;
using TMPro;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class PackButton : MonoBehaviour {

	private UIManager uiMan;

	public TextMeshProUGUI titleLabel;
	public TextMeshProUGUI priceLabel;

	public Image pictureFrameIcon;
	public Image shapeIcon;
	public Image shapeIconFilled;
	public Image shapeIconFilledOver;
	public Image coinEmpty;
	public Image coinFilled;

	public UIElement packButtonUIElement;

	private int packID;
	private bool isQuick;

	public Animator shakeAnim;

	/// <summary>
	/// Starts very high so no wobble runs before runStartAnimation arms the timer.
	/// </summary>
	private float idleAnimTime = 9999;

	public PackButton () {
	}

	void Update() {
		idleAnimTime -= Time.deltaTime;
		if (idleAnimTime <= 0) {
			// Range(0, 5) with ints yields 0–4, so the "% 5" changes nothing and 4 reaches the
			// default case. Each case snaps to a fixed tilt before the 25° punch runs over 2
			// seconds.
			switch (UnityEngine.Random.Range (0, 5) % 5) {
			case 0:
				packButtonUIElement.transform.parent.DORotate (new Vector3 (0.0f, 0.0f, 5f), 0.0f);
				break;
			case 1:
				packButtonUIElement.transform.parent.DORotate (new Vector3 (0.0f, 0.0f, -5f), 0.0f);
				break;
			case 2:
				packButtonUIElement.transform.parent.DORotate (new Vector3 (0.0f, 0.0f, 10f), 0.0f);
				break;
			case 3:
				packButtonUIElement.transform.parent.DORotate (new Vector3 (0.0f, 0.0f, -10f), 0.0f);
				break;
			default:
				packButtonUIElement.transform.parent.DORotate (new Vector3 (0.0f, 0.0f, 0f), 0.0f);
				break;
			}
			packButtonUIElement.transform.parent.DOPunchRotation (new Vector3 (0.0f, 0.0f, 25f), 2.0f, 2, 1.0f).SetEase (Ease.InOutExpo);
			idleAnimTime = UnityEngine.Random.Range (10.0f, 40.0f);
		}
	}

	void Start() {
		GameObject uiManagerGameObject = GameObject.FindGameObjectWithTag("UIManager");
		// clickOnPack relies on uiMan being set here.
		uiMan = (UIManager)uiManagerGameObject.GetComponent(typeof(UIManager));
	}

	public void setUp(int packIDParam, float startAnimationDelay, bool isQuickParam = false) {
		packID = packIDParam;
		isQuick = isQuickParam;

		if (isQuick) {
			StartCoroutine (runStartAnimation (startAnimationDelay));
		} else {
			titleLabel.text = GameManager.instance.localeGetTextByKey ("txt_shape_box_title_" + GameManager.instance.packGetPackShapeID (packID));
			// isUnlocked runs first for its side effects: it destroys the price label when
			// unlocked and otherwise hides the icons and title, which a free pack shows again.
			if (isUnlocked () || GameManager.instance.packGetPackPrice (packID) == 0) {
				// A free pack that is still locked had its icons and title hidden by isUnlocked.
				// They are turned back on, and calculateInkOfPack then enables one coin icon.
				if (!GameManager.instance.packIsPackUnlocked (packID))
					shapeIcon.enabled = shapeIconFilled.enabled = shapeIconFilledOver.enabled = titleLabel.enabled = true;
				shapeIconFilledOver.sprite = shapeIcon.sprite = Resources.Load<Sprite> ("Sprites/Shapes/img_mainMenu_shape_" + GameManager.instance.packGetPackShapeID (packID));
				shapeIconFilled.sprite = Resources.Load<Sprite> ("Sprites/Shapes/img_mainMenu_shape_" + GameManager.instance.packGetPackShapeID (packID) + "_filled");
				calculateInkOfPack ();
			} else {
				pictureFrameIcon.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_pic_closed");
				priceLabel.text = GameManager.instance.packGetPackPrice (packID).ToString ();
			}

			// Rotate is relative, so each call to setUp adds another random tilt of 0, ±5 or ±10
			// degrees.
			switch (UnityEngine.Random.Range (0, 5) % 5) {
			case 0:
				packButtonUIElement.transform.parent.Rotate (0.0f, 0.0f, 5f);
				break;
			case 1:
				packButtonUIElement.transform.parent.Rotate (0.0f, 0.0f, -5f);
				break;
			case 2:
				packButtonUIElement.transform.parent.Rotate (0.0f, 0.0f, 10f);
				break;
			case 3:
				packButtonUIElement.transform.parent.Rotate (0.0f, 0.0f, -10f);
				break;
			default:
				break;
			}
			StartCoroutine (runStartAnimation (startAnimationDelay));
		}
	}

	/// <summary>
	/// Progress strictly between 0.85 and 1 shows as 0.85, and progress strictly between 0 and 0.2
	/// shows as 0.2. Exactly 0 and 1 pass through unchanged. The result is then mapped into the
	/// shape's min–max range. For example, 0.1 with min 0.1 and max 0.9 becomes 0.2 × 0.8 + 0.1 =
	/// 0.26.
	/// </summary>
	public void calculateInkOfPack () {
		float packFillAmount = GameManager.instance.progressionGetFillAmountPerPack (packID);
		if (packFillAmount < 1.0f && packFillAmount > 0.85f) {
			packFillAmount = 0.85f;
		} else if (packFillAmount > 0.00f && packFillAmount < 0.20f) {
			packFillAmount = 0.2f;
		}
		float shapeFill =  packFillAmount * (ShapesFillLimit.getMaxFill(GameManager.instance.packGetPackShapeID (packID)) - ShapesFillLimit.getMinFill(GameManager.instance.packGetPackShapeID (packID))) + ShapesFillLimit.getMinFill(GameManager.instance.packGetPackShapeID (packID));

		// An unlocked shape overrides the computed fill with a full shape, the filled coin, the
		// done frame and a white title.
		if (GameManager.instance.packIsShapeUnlocked (packID)) {
			shapeFill = 1;
			coinFilled.enabled = true;
			coinEmpty.enabled = false;
			pictureFrameIcon.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_pic_done");
			titleLabel.color = new Color32 (255, 255, 255, 255);
		} else {
			coinFilled.enabled = false;
			coinEmpty.enabled = true;
			pictureFrameIcon.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_pic_open");
		}
		// Fill is drawn through the size of a Scrollbar on the shape icon.
		shapeIcon.GetComponent<Scrollbar> ().size = shapeFill;
	}

	public void clickOnPack () {
		// Quick buttons open their level and skip the checks below.
		if (isQuick) {
			uiMan.getClickFromLevel (packID);
			return;
		} 
	
		// IDs -1 and -10 open directly without any unlock or purchase check.
		if (packID == -1 || packID == -10 || GameManager.instance.packIsPackUnlocked (packID)) {
			uiMan.getClickFromPack (packID);
		} else if (!GameManager.instance.packIsPackUnlocked (packID)) {
			// In debug builds, the pack price is added to the soft balance before the purchase
			// attempt.
			if (GameManager.DEBUG)
				GameManager.instance.playerAddSoftCurrencyBalance (GameManager.instance.packGetPackPrice(packID));
			if (GameManager.instance.transactionPerformPackPurchase (packID)) {
				uiMan.getClickFromPackAndPurchase (packID);
			} else {
				playAnimationNotEnoughBalance ();
			}
		}
	}

	private void playAnimationNotEnoughBalance () {
		GameObject mainMenuControllerGameObject = GameObject.FindGameObjectWithTag("MainMenuController");
		MainMenuController mainMenuController = (MainMenuController)mainMenuControllerGameObject.GetComponent(typeof(MainMenuController));
		mainMenuController.playSoftCurrencyBalanceAnimation ();
	}

	/// <summary>
	/// Both outcomes have side effects. Unlocked destroys the price label. Locked hides the shape
	/// icons, both coin icons and the title.
	/// </summary>
	public bool isUnlocked() {
		if (GameManager.instance.packIsPackUnlocked (packID)) {
			Destroy(priceLabel);
			return true;
		} 
		shapeIcon.enabled = false;
		shapeIconFilled.enabled = false;
		shapeIconFilledOver.enabled = false;
		coinEmpty.enabled = false;
		coinFilled.enabled = false;
		titleLabel.enabled = false;
		return false;
	}

	public void runAnimationForUnlocking () {
		
		// Only plays the open-box sound, and only when sound is enabled.
		if (GameManager.instance.settingGetSound()) {
			SoundManager.SM.playOpenBox ();
		}
	}

	/// <summary>
	/// The button is hidden until the delay passes. Arming the idle timer after Show keeps the
	/// wobble from starting before the button appears.
	/// </summary>
	private IEnumerator runStartAnimation(float delay) {
		packButtonUIElement.Hide (true);
		yield return new WaitForSeconds (delay);
		packButtonUIElement.Show (false);
		idleAnimTime = UnityEngine.Random.Range (10.0f, 40.0f);
	}

	public int getPackID(){
		return packID;
	}
} // class end
