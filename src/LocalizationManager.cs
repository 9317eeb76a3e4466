/*
 * Sets the TextMeshPro text on its object to the localized entry whose key is the GameObject's
 * name, and refreshes it whenever GameManager.languageChanged fires while the object is enabled.
 */
using UnityEngine;
using TMPro;
using Fabric.Crashlytics;

public class LocalizationManager : MonoBehaviour 
{
	private TextMeshProUGUI text;

	void OnEnable()
	{
		GameManager.languageChanged += changeText;
	}

	void OnDisable()
	{
		GameManager.languageChanged -= changeText;
	}

	void Start() 
	{
		text = GetComponent<TextMeshProUGUI>();
	    text.text = GameManager.instance.localeGetTextByKey(this.name);
	}

	public void changeText()
	{
		try 
		{
			if (text == null)
			{
				// OnEnable subscribes before Start caches the component, so it is fetched here if
				// still null.
				text = GetComponent<TextMeshProUGUI>(); 
			}

			text.text = GameManager.instance.localeGetTextByKey(this.name);
		}
		catch (System.Exception ex)
		{
			// Failures are reported to analytics and Crashlytics, and the old text stays.
			GameManager.instance.submitGoogleAnalytics(false, "error", "LocalizationManager", this.name, 1);
			Crashlytics.RecordCustomException("LocalizationManager", "textNotFound", ex.Message);
		}
	}
}
