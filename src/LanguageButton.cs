/*
 * Keeps a language string set through setLanguage, and when tapped, logs a debug event and passes
 * that string to the UIManager found by tag in Start.
 */
using UnityEngine;
using UnityEngine.UI;



using DoozyUI;



public class LanguageButton : MonoBehaviour {



	private UIManager uiMan;


	private string language;

	// Use this for initialization
	void Start () {


		GameObject gb = GameObject.FindGameObjectWithTag ("UIManager");

		uiMan = (UIManager)gb.GetComponent (typeof(UIManager));

	}

	public void setLanguage(string l){


		language = l;




	}


	public string getLanguage(){


		return language;
	}

	public void onClickOnLanguageButton(){


		GameManager.instance.debugEvents("Tap on " + language);

		uiMan.onTapOnLanguage (language);


	}




}
