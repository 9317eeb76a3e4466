/*
 * Links a tutorial panel's show and hide animations to its grey backdrop. The continue button
 * starts the hide, and when the out animation ends the panel's step goes to the UIManager found by
 * tag.
 */
using UnityEngine;

public class TutorialPanel : MonoBehaviour {
	public GameObject greyBackground;
	public TutorialController.TutorialStep tutorialStep;

	public void onInAnimationFinished () {
		greyBackground.SetActive(true);
	}

	public void onOutAnimationStarted () {
		greyBackground.SetActive(false);
	}

	public void onOutAnimationFinished () {
		GameObject controller = GameObject.FindGameObjectWithTag("UIManager");
		UIManager uiManager = (UIManager) controller.GetComponent(typeof(UIManager));
		uiManager.onTapOnContinueTutorial(tutorialStep);
	}

	public void onContinueButtonClicked () {
		DoozyUI.UIElement uiElement = GetComponent(typeof(DoozyUI.UIElement)) as DoozyUI.UIElement;
		uiElement.Hide(false);
	}
}
