/*
 * Exit confirmation pop-up. It shows the grey backdrop only while the panel is fully shown and
 * records which button was pressed. After its hide animation ends, it reports stay or quit to the
 * UIManager found by tag.
 */
using UnityEngine;
using DoozyUI;
using TMPro;

public class MainMenuExitPanel : MonoBehaviour {

	public GameObject greyBackground;
	private string action = "";

	public MainMenuExitPanel () {
	}


	public void onInAnimationFinished() {
		greyBackground.SetActive(true);
	}

	public void onOutAnimationStarted() {
		greyBackground.SetActive(false);	
	}

	public void onOutAnimationFinished() {
		GameObject uiManagerGameObject = GameObject.FindGameObjectWithTag("UIManager");
		UIManager uiManager = (UIManager)uiManagerGameObject.GetComponent(typeof(UIManager));
		// Any action other than "stay" reports quit, including the initial empty string when the
		// panel is hidden before either button is pressed.
		if(action == "stay")
			uiManager.onTapOnNoOnExitPopUp();
		else
			uiManager.onTapOnYesOnExitPopUp();
	}

	public void onStayButtonClicked() {
		action = "stay";
		GetComponent<UIElement>().Hide(false);
	}

	public void onQuitButtonClicked() {
		action = "quit";
		GetComponent<UIElement>().Hide(false);
	}
}
