/*
 * Puts one icon and text into a help tip, then hides it and shows it again after the given delay
 * in seconds, so several tips can appear one after another.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DoozyUI;
using UnityEngine.UI;

using TMPro;


public class HelpViewComponent : MonoBehaviour {

	public UIElement helpComponent;
	public Image helpIcon;
	public TextMeshProUGUI helpText;


	public void setUp(Sprite helpIconParam, string helpTextParam,float delay){


		helpIcon.sprite = helpIconParam;
		helpText.text = helpTextParam;

		StartCoroutine(runStartAnimation(delay));

	}


	IEnumerator runStartAnimation(float delay){

		// The element is hidden first, before the wait, so it is not seen during the delay and
		// only appears when Show runs.
		helpComponent.Hide(true);
		yield return new WaitForSeconds (delay);

		helpComponent.Show (false);


	}
		

}
