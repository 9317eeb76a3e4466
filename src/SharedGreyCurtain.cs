/*
 * Shows and hides a grey overlay through its UIElement. It switches the grey background with the
 * in and out animations and tells GameManager when the hide animation ends.
 */
using UnityEngine;
using DoozyUI;
using TMPro;

public class SharedGreyCurtain : MonoBehaviour
{
	public GameObject greyBackground;
	public GameObject continueButton;

	public void onShowUp(bool continueButtonActive = false)
	{
		GetComponent<UIElement>().Show(false);
		if (!continueButtonActive) {
			// Destroy is permanent, so a later onShowUp(true) on the same curtain cannot bring the
			// button back.
			Destroy(continueButton);
		}
	}
	
	public void onCloseDown()
	{
		GetComponent<UIElement>().Hide(false);
	}

	/*
	 * INTERACTIONS
	 */

	public void onInAnimationFinished(){
		greyBackground.SetActive(true);
	}
	public void onOutAnimationStarted(){
		greyBackground.SetActive(false);
	}

	public void onOutAnimationFinished(){
		GameManager.instance.onDestroyGreyCurtain();
	}
	public void onContinueButtonClicked(){
		GameManager.instance.adsSafeGuardActivated();
	}
}
