/*
 * Drives the settings menu: a content panel and a language sub-panel, each run by an Animator
 * whose "isHidden" bool the toggle methods flip, plus disable icons for sound and notifications.
 * Start shifts both panels by their own size, builds the language buttons and sets the icons from
 * GameManager's saved settings. After that, the icon methods only flip what is shown.
 * assignLanguageFlags rebuilds the language list each time by clearing the container and
 * instantiating one prefab per language.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DoozyUI;
using TMPro;

public class SettingsManager : MonoBehaviour
{
	public Animator contentPanel;
	public Animator contentPanelLanguage;

	public GameObject langButtonSprite;
	public GameObject langButtonPrefab;
	public GameObject contentLanguageButtons;
	public Image audioButtonDisableIcon;
	public Image notificationsButtonDisableIcon;

	void Start()
	{
		// The content panel moves down by its full rect height and the language panel moves left
		// by its full width, e.g. a 400-unit-tall panel at y 0 ends at y -400.
		RectTransform rectTransformContentPanel = contentPanel.gameObject.transform as RectTransform;
		Vector2 vecRectTransformContentPanel = rectTransformContentPanel.anchoredPosition;
		vecRectTransformContentPanel.y -= rectTransformContentPanel.rect.height;
		rectTransformContentPanel.anchoredPosition = vecRectTransformContentPanel;
		
		RectTransform rectTransformLanguagePanel = contentPanelLanguage.gameObject.transform as RectTransform;
		Vector2 vecRectTransformLanguagePanel = rectTransformLanguagePanel.anchoredPosition;
		vecRectTransformLanguagePanel.x -= rectTransformLanguagePanel.rect.width;
		rectTransformLanguagePanel.anchoredPosition = vecRectTransformLanguagePanel;

		assignLanguageFlags(GameManager.instance.settingGetLanguage());
		// A disable icon is shown when its setting is off and hidden when it is on.
		if (GameManager.instance.settingGetSound()) {
			audioButtonDisableIcon.enabled = false;
		} else {
			audioButtonDisableIcon.enabled = true;
		}
		if (GameManager.instance.settingGetNotifications()) {
			notificationsButtonDisableIcon.enabled = false;
		} else {
			notificationsButtonDisableIcon.enabled = true;
		}
	}

	public void assignLanguageFlags(string lang) {
		/* clean the content of the panel */
		this.EmptyContentLanguageButtons();
		/* set the current selected language sprite */
		langButtonSprite.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Icons/img_flag_" + GameManager.instance.settingGetLanguage());
		/* iterate through all languages and generate the available options */
		string[] stringSeparators = new string[] { ";" };
		// StringSplitOptions.None keeps empty entries, so a doubled or trailing ";" yields an
		// empty code that still gets a button unless it matches the current language.
		string[] listOfLanguages = GameManager.LANGUAGE_LIST.Split(stringSeparators, StringSplitOptions.None);
		foreach (string lg in listOfLanguages) {
			if (lg != GameManager.instance.settingGetLanguage()) {
				GameObject buttonContainer = Instantiate(langButtonPrefab);
				LanguageButton languageButton = buttonContainer.GetComponent<LanguageButton>();
				languageButton.setLanguage(lg);
				buttonContainer.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Icons/img_flag_" + lg);
				// Passing false keeps the prefab's local position and scale under the container
				// instead of its world placement.
				buttonContainer.transform.SetParent(contentLanguageButtons.GetComponent<Transform>(), false);
			}
		}
	}

	private void EmptyContentLanguageButtons() {
		// Destroy takes effect at the end of the frame, so the old buttons still exist beside the
		// new ones until then.
		foreach (Transform child in contentLanguageButtons.transform) {
			Destroy(child.gameObject);
		}
	}

	public void ToggleSettingsMenu() {
		contentPanel.enabled = true;
		bool isHidden = contentPanel.GetBool("isHidden");

		// Hiding the settings panel also hides the language panel, while opening it leaves the
		// language panel as it is.
		if (isHidden == false) {
			contentPanelLanguage.SetBool("isHidden", true);
		}

		contentPanel.SetBool("isHidden", !isHidden);
	}

	public void closeSettingsMenu() {
		// Only ToggleSettingsMenu enables this animator, so before the first toggle there is
		// nothing to close.
		if (!contentPanel.enabled) {
			return;
		}
		bool isHidden = contentPanel.GetBool("isHidden");
		if (isHidden == false) {
			if (isHidden == false) {
				contentPanelLanguage.SetBool("isHidden", true);
			}
			contentPanel.SetBool("isHidden", !isHidden);
		}
	}

	public void ToggleLanguageMenu() {
		contentPanelLanguage.enabled = true;
		bool isHidden = contentPanelLanguage.GetBool("isHidden");

		contentPanelLanguage.SetBool("isHidden", !isHidden);
		GameManager.instance.debugEvents("Show content language");
	}

	public void checkStatusSound() {
		// Only the icon flips here; the stored sound setting is not changed by this method.
		if (audioButtonDisableIcon.enabled) {
			audioButtonDisableIcon.enabled = false;
		} else {
			audioButtonDisableIcon.enabled = true;
		}
	}

	public void checkStatusNotifications() {
		if (notificationsButtonDisableIcon.enabled) {
			notificationsButtonDisableIcon.enabled = false;
		} else {
			notificationsButtonDisableIcon.enabled = true;
		}
	}
}
