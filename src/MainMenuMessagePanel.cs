/*
 * Message pop-up. setUp sets the text with the backdrop off. The backdrop shows after the show
 * animation and hides as the hide animation starts. The continue tap is passed to the UIManager
 * found by tag.
 */
using UnityEngine;
using DoozyUI;
using TMPro;

public class MainMenuMessagePanel : MonoBehaviour {

	public GameObject greyBackground;
	public TextMeshProUGUI txtMessage;

	public MainMenuMessagePanel () {
		
	}


	public void setUp (string messageParam){
		greyBackground.SetActive(false);
		txtMessage.text = messageParam;
	}
	
	public void onInAnimationFinished() {
		greyBackground.SetActive(true);
	}

	public void onOutAnimationStarted() {
		greyBackground.SetActive(false);
	}

	public void onButtonClicked() {
		GameObject uiManagerGameObject = GameObject.FindGameObjectWithTag("UIManager");
		UIManager uiManager = (UIManager)uiManagerGameObject.GetComponent(typeof(UIManager));
		uiManager.onTapOnContinueFromMessagePanel();
	}
}
