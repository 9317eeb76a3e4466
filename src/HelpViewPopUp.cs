/*
 * Builds a help popup of two, three or four tips on one topic and hands control back to the
 * calling screen when it closes. One of the two setUp overloads must run first: the board overload
 * takes a BoardController and the main menu overload a MainMenuController. Either one logs the
 * visit, stores the action string, destroys the two unused panels and places an instantiated tip
 * prefab into each child of the remaining panel, with staggered delays. The animation callbacks
 * switch the grey background on and off. onOutAnimationFinished reads the stored action to call
 * the closing handler on whichever controller was passed in.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DoozyUI;


public class HelpViewPopUp : MonoBehaviour {


	/// <summary>
	/// Turned off in setUp and when the hide animation starts, and turned on only once the show
	/// animation has finished, so it is visible only while the popup is fully open.
	/// </summary>
	public GameObject greyBackground;
	/// <summary>
	/// Each child of a panel is a placeholder slot, and the panel that setUp keeps gets one tip per
	/// child. The child count therefore sets how many tips appear and which counter values the
	/// switches below receive.
	/// </summary>
	public GameObject helpComponentPrefab;
	public GameObject twoComponentsPanel;
	public GameObject threeComponentsPanel;
	public GameObject fourComponentsPanel;

	/// <summary>
	/// Seconds between one tip and the next. A tip whose counter is n waits 0.3 × (n − 1) seconds,
	/// so with three slots the delays are 0.6, 0.3 and 0.
	/// </summary>
	private float delayForComponents = 0.3f;

	/// <summary>
	/// Set by setUp and read by onOutAnimationFinished to choose the closing callback. Before any
	/// setUp it is null, and a switch on a null string matches no case.
	/// </summary>
	private string actionForward;

	//for game scene
	private BoardController boardController;

	//for main menu scene
	private MainMenuController mainMenu;

	/// <summary>
	/// Board-scene entry point, and it only stores boardController. An action string with no
	/// matching case is still logged and stored, but the three panels are then left in place with
	/// no tips.
	/// </summary>
	public void setUp(string action,BoardController boardParam){

		// Kept off here so the dimmed background does not appear before the popup has animated in.
		greyBackground.SetActive (false);

		// The current level ID is zero-padded to five digits for the analytics label; for example,
		// 42 becomes "00042".
		GameManager.instance.submitGoogleAnalytics(false,"Help",action,GameManager.instance.levelGetCurrentLevelID().ToString("00000"),1);
		GameManager.instance.questOnVisitHelp();

		actionForward = action;
		boardController = boardParam;

		switch (action) {


		case "softCurrency":

			// Only threeComponentsPanel is read below. Unity removes the destroyed panels at the
			// end of the frame.
			Destroy (fourComponentsPanel);
			Destroy (twoComponentsPanel);

			// The counter starts at the slot count and counts down. The first child gets 3 (sprite
			// and text _3, 0.6 s delay), the second gets 2 (0.3 s), and the third gets 1 (no
			// delay). As a result, the tips appear from the last slot to the first.
			int cnt = 3;

			foreach (Transform child in threeComponentsPanel.transform) {

				GameObject help = Instantiate (helpComponentPrefab);

				// With worldPositionStays false, the prefab keeps its own local position, rotation
				// and scale relative to the placeholder.
				help.transform.SetParent (child,false);

				//resize so it will fit the widht and height of the placeholder

				float scaleX = child.GetComponent<RectTransform>().sizeDelta.x/ help.GetComponent<RectTransform>().sizeDelta.x ;
				float scaleY = child.GetComponent<RectTransform>().sizeDelta.y/help.GetComponent<RectTransform>().sizeDelta.y;

				// The placeholder, not the prefab, is scaled by the placeholder size over the
				// prefab size, so the prefab inside is drawn at the placeholder's own size.
				// Example: a 300×150 slot and a 600×300 prefab give a scale of 0.5, and the prefab
				// renders at 300×150.
				child.GetComponent<RectTransform> ().localScale = new Vector3(scaleX,scaleY,1);


				HelpViewComponent component = (HelpViewComponent)help.GetComponent (typeof(HelpViewComponent));


				switch (cnt) {

				case 3:

					component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_softCurrency_3"), GameManager.instance.localeGetTextByKey ("txt_help_softCurrency_" + cnt.ToString ()), delayForComponents*((cnt-1)*1.0f));

					break;

				case 2:

					component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_softCurrency_2"), GameManager.instance.localeGetTextByKey ("txt_help_softCurrency_" + cnt.ToString ()), delayForComponents*((cnt-1)*1.0f));

					break;

				// The default branch takes counter 1, which is the third child.
				default:

					component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_softCurrency_1"), GameManager.instance.localeGetTextByKey ("txt_help_softCurrency_" + cnt.ToString ()), delayForComponents*((cnt-1)*1.0f));

					break;

				}


				cnt--;


			}




			break;






		// Same slot filling and scaling as softCurrency, but on the two-slot panel.
		case "shape":


			Destroy (fourComponentsPanel);
			Destroy (threeComponentsPanel);

			// The first child gets picture tip _2 after 0.3 s, and the second child gets _1 at
			// once.
			int cnt2 = 2;

			foreach (Transform child in twoComponentsPanel.transform) {

				GameObject help = Instantiate (helpComponentPrefab);

				help.transform.SetParent (child,false);

				//resize so it will fit the widht and height of the placeholder

				float scaleX = child.GetComponent<RectTransform>().sizeDelta.x/ help.GetComponent<RectTransform>().sizeDelta.x ;
				float scaleY = child.GetComponent<RectTransform>().sizeDelta.y/help.GetComponent<RectTransform>().sizeDelta.y;

				child.GetComponent<RectTransform> ().localScale = new Vector3(scaleX,scaleY,1);


				HelpViewComponent component = (HelpViewComponent)help.GetComponent (typeof(HelpViewComponent));

				component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_picures_" + cnt2.ToString ()), GameManager.instance.localeGetTextByKey ("txt_help_pictures_" + cnt2.ToString ()), delayForComponents*((cnt2-1)*1.0f));


				cnt2--;


			}


			break;

		case "levelType":


			Destroy (twoComponentsPanel);
			Destroy (threeComponentsPanel);

			// The level is read once, and all four slots use it.
			Level level = GameManager.instance.levelGetCurrentLevelInformation ();

			// The first child gets 4, the words-to-find tip, at 0.9 s. Board size follows at 0.6
			// s, board type at 0.3 s, and the level position and shape tip last, with no delay.
			int cnt3 = 4;

			foreach (Transform child in fourComponentsPanel.transform) {

				GameObject help = Instantiate (helpComponentPrefab);

				help.transform.SetParent (child,false);

				//resize so it will fit the widht and height of the placeholder

				float scaleX = child.GetComponent<RectTransform>().sizeDelta.x/ help.GetComponent<RectTransform>().sizeDelta.x ;
				float scaleY = child.GetComponent<RectTransform>().sizeDelta.y/help.GetComponent<RectTransform>().sizeDelta.y;

				child.GetComponent<RectTransform> ().localScale = new Vector3(scaleX,scaleY,1);


				HelpViewComponent component = (HelpViewComponent)help.GetComponent (typeof(HelpViewComponent));

				switch (cnt3) {



				case 1:


					// %s1 receives the 1-based position, so getPosition 0 shows "1". %s2 receives
					// the localized shape name, looked up through packGetPackShapeID of the level
					// ID divided by 1000; for an integer ID such as 12045, that is 12.
					component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_boardInfo_1_level"), GameManager.instance.localeGetTextByKey ("txt_help_boardInfo_1_level").Replace("%s1",(level.getPosition()+1).ToString()).Replace("%s2",GameManager.instance.localeGetTextByKey ("txt_shape_name_" + GameManager.instance.packGetPackShapeID(level.getLevelID()/1000))), delayForComponents*((cnt3-1)*1.0f));
					break;

				case 2:


					// The board type value is appended to both the sprite name and the text key.
					component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_type_90_"+level.getTypeBoard().ToString()), GameManager.instance.localeGetTextByKey ("txt_help_boardInfo_1_type_"+level.getTypeBoard()), delayForComponents*((cnt3-1)*1.0f));

					break;

				case 3:

					// %s1 is filled with getPY and %s2 with getPX, in that order.
					component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_boardInfo_1_boardSize"), GameManager.instance.localeGetTextByKey ("txt_help_boardInfo_1_boardSize").Replace("%s1",level.getPY().ToString()).Replace("%s2",level.getPX().ToString()), delayForComponents*((cnt3-1)*1.0f));

					break;

				case 4:

					// %s receives the number of words to find in this level.
					component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_boardInfo_1_words"), GameManager.instance.localeGetTextByKey ("txt_help_boardInfo_1_words").Replace("%s",level.getNumberOfWordsToFind().ToString()), delayForComponents*((cnt3-1)*1.0f));

					break;

				}


				cnt3--;


			}




			break;

		case "variants":


			Level level2 = GameManager.instance.levelGetCurrentLevelInformation ();



			// cntValid counts the active board variants, from 0 to 4. A variant counts when the
			// shapes ratio is above zero, or when the double letters, erasers or moving shapes
			// config string is not "0". It decides which panel is kept and which branch fills each
			// slot.
			int cntValid = 0;


			if (level2.getRatioOfShapes () > 0) {

				cntValid++;
			}

			if (level2.getConfigOfDoubleLetters () != "0") {

				cntValid++;
			}

			if (level2.getConfigOfErasers () != "0") {

				cntValid++;
			}

			if (level2.getConfigOfMovingShapes () != "0") {

				cntValid++;
			}



			int cnt4 = 0;

			Transform tr;
			// Zero, one or two variants use the two-slot panel, three use the three-slot panel,
			// and four use the four-slot panel; cnt4 starts at that slot count.
			if (cntValid <= 2) {

				Destroy (fourComponentsPanel);
				Destroy (threeComponentsPanel);

				cnt4 = 2;

				tr = twoComponentsPanel.transform;

			} else if (cntValid == 3) {


				Destroy (fourComponentsPanel);
				Destroy (twoComponentsPanel);

				cnt4 = 3;

				tr = threeComponentsPanel.transform;

			} else {

				Destroy (twoComponentsPanel);
				Destroy (threeComponentsPanel);
				cnt4 = 4;

				tr = fourComponentsPanel.transform;

			}

			foreach (Transform child in tr) {

				GameObject help = Instantiate (helpComponentPrefab);

				help.transform.SetParent (child,false);

				//resize so it will fit the widht and height of the placeholder

				float scaleX = child.GetComponent<RectTransform>().sizeDelta.x/ help.GetComponent<RectTransform>().sizeDelta.x ;
				float scaleY = child.GetComponent<RectTransform>().sizeDelta.y/help.GetComponent<RectTransform>().sizeDelta.y;

				child.GetComponent<RectTransform> ().localScale = new Vector3(scaleX,scaleY,1);


				HelpViewComponent component = (HelpViewComponent)help.GetComponent (typeof(HelpViewComponent));


				// Zero, one or two variants fill the two-tip panel here.
				if (cntValid <= 2) {


					switch (cnt4) {

					case 1:


						// With two variants slot 1 shows the last match in slot 2's order below,
						// so slot 2 and slot 1 show both of them.
						if (cntValid == 2 && level2.getConfigOfMovingShapes () != "0") {
							component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_boardInfo_2_movingShapes"), GameManager.instance.localeGetTextByKey ("txt_help_boardInfo_2_movingShapes"), delayForComponents*((cnt4-1)*1.0f));
						} else if (cntValid == 2 && level2.getConfigOfErasers () != "0") {
							component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_boardInfo_2_staplers"), GameManager.instance.localeGetTextByKey ("txt_help_boardInfo_2_staplers"), delayForComponents*((cnt4-1)*1.0f));
						} else if (cntValid == 2) {
							component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_boardInfo_2_holes"), GameManager.instance.localeGetTextByKey ("txt_help_boardInfo_2_holes"), delayForComponents*((cnt4-1)*1.0f));
						} else {
							// With zero or one variant, this later slot shows the general info
							// tip. Example: with only erasers on, the first child shows staplers
							// and the second shows info.
							component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_boardInfo_2_info"), GameManager.instance.localeGetTextByKey ("txt_help_boardInfo_2_info"), delayForComponents*((cnt4-1)*1.0f));
						}

						break;

					case 2:


						// With no variants the second slot says so; with one or two, the first
						// match in this order is shown: double letters, holes, staplers, moving shapes.
						if (cntValid == 0) {

							component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_boardInfo_2_noVariants"), GameManager.instance.localeGetTextByKey ("txt_help_boardInfo_2_noVariants"), delayForComponents*((cnt4-1)*1.0f));


						} else {


							if (level2.getConfigOfDoubleLetters () != "0") {
								
								component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_boardInfo_2_doubleLetters"), GameManager.instance.localeGetTextByKey ("txt_help_boardInfo_2_doubleLetters"), delayForComponents*((cnt4-1)*1.0f));

							} else if (level2.getRatioOfShapes () > 0) {

								component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_boardInfo_2_holes"), GameManager.instance.localeGetTextByKey ("txt_help_boardInfo_2_holes"), delayForComponents*((cnt4-1)*1.0f));

							} else if (level2.getConfigOfErasers () != "0") {


								component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_boardInfo_2_staplers"), GameManager.instance.localeGetTextByKey ("txt_help_boardInfo_2_staplers"), delayForComponents*((cnt4-1)*1.0f));


							} else if (level2.getConfigOfMovingShapes () != "0") {

								component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_boardInfo_2_movingShapes"), GameManager.instance.localeGetTextByKey ("txt_help_boardInfo_2_movingShapes"), delayForComponents*((cnt4-1)*1.0f));

							}


						}

						break;

					}



				} else if (cntValid == 3) {

					// With three variants exactly one is off, and the nested tests give each
					// active variant one slot. The first child shows moving shapes, or double
					// letters when moving shapes is off. The second shows double letters or
					// staplers, and the third shows staplers or holes. Example: with holes off the
					// order is moving shapes, double letters, staplers; with moving shapes off it
					// is double letters, staplers, holes.
					switch (cnt4) {

					case 1:

						if (level2.getConfigOfMovingShapes () != "0") {

							if (level2.getConfigOfDoubleLetters () != "0") {

								if (level2.getConfigOfErasers () != "0") {


									component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_boardInfo_2_staplers"), GameManager.instance.localeGetTextByKey ("txt_help_boardInfo_2_staplers"), delayForComponents*((cnt4-1)*1.0f));


								} else {


									component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_boardInfo_2_holes"), GameManager.instance.localeGetTextByKey ("txt_help_boardInfo_2_holes"), delayForComponents*((cnt4-1)*1.0f));

								}


							} else {


								component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_boardInfo_2_holes"), GameManager.instance.localeGetTextByKey ("txt_help_boardInfo_2_holes"), delayForComponents*((cnt4-1)*1.0f));

							}


						} else {

							component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_boardInfo_2_holes"), GameManager.instance.localeGetTextByKey ("txt_help_boardInfo_2_holes"), delayForComponents*((cnt4-1)*1.0f));

						}


						break;


					case 2:

						if (level2.getConfigOfMovingShapes () != "0") {

							if (level2.getConfigOfDoubleLetters () != "0") {

								component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_boardInfo_2_doubleLetters"), GameManager.instance.localeGetTextByKey ("txt_help_boardInfo_2_doubleLetters"), delayForComponents*((cnt4-1)*1.0f));


							} else {


								component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_boardInfo_2_staplers"), GameManager.instance.localeGetTextByKey ("txt_help_boardInfo_2_staplers"), delayForComponents*((cnt4-1)*1.0f));

							}


						} else {


							component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_boardInfo_2_staplers"), GameManager.instance.localeGetTextByKey ("txt_help_boardInfo_2_staplers"), delayForComponents*((cnt4-1)*1.0f));

						}


						break;


					case 3:


						if (level2.getConfigOfMovingShapes () != "0") {


							component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_boardInfo_2_movingShapes"), GameManager.instance.localeGetTextByKey ("txt_help_boardInfo_2_movingShapes"), delayForComponents*((cnt4-1)*1.0f));

						} else {


							component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_boardInfo_2_doubleLetters"), GameManager.instance.localeGetTextByKey ("txt_help_boardInfo_2_doubleLetters"), delayForComponents*((cnt4-1)*1.0f));


						}


						break;

					}

				} else {



					// All four variants are on, so the order is fixed: the first child shows
					// moving shapes, then double letters, then staplers, and holes last.
					switch (cnt4) {


					case 1:

						component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_boardInfo_2_holes"), GameManager.instance.localeGetTextByKey ("txt_help_boardInfo_2_holes"), delayForComponents*((cnt4-1)*1.0f));

						break;


					case 2:

						component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_boardInfo_2_staplers"), GameManager.instance.localeGetTextByKey ("txt_help_boardInfo_2_staplers"), delayForComponents*((cnt4-1)*1.0f));


						break;

					case 3:


						component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_boardInfo_2_doubleLetters"), GameManager.instance.localeGetTextByKey ("txt_help_boardInfo_2_doubleLetters"), delayForComponents*((cnt4-1)*1.0f));

						break;

					case 4:


						component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_boardInfo_2_movingShapes"), GameManager.instance.localeGetTextByKey ("txt_help_boardInfo_2_movingShapes"), delayForComponents*((cnt4-1)*1.0f));

						break;

					}


				}


				cnt4--;



			}

			break;



		case "powerUps":


			Destroy (fourComponentsPanel);
			Destroy (twoComponentsPanel);

			// The first child shows shuffle after 0.6 s, the second word hint after 0.3 s, and the
			// third (default) letter hint at once.
			int cnt5 = 3;

			foreach (Transform child in threeComponentsPanel.transform) {

				GameObject help = Instantiate (helpComponentPrefab);

				help.transform.SetParent (child,false);

				//resize so it will fit the widht and height of the placeholder

				float scaleX = child.GetComponent<RectTransform>().sizeDelta.x/ help.GetComponent<RectTransform>().sizeDelta.x ;
				float scaleY = child.GetComponent<RectTransform>().sizeDelta.y/help.GetComponent<RectTransform>().sizeDelta.y;

				child.GetComponent<RectTransform> ().localScale = new Vector3(scaleX,scaleY,1);


				HelpViewComponent component = (HelpViewComponent)help.GetComponent (typeof(HelpViewComponent));


				switch (cnt5) {

				case 3:

					component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_powerUp_shuffle"), GameManager.instance.localeGetTextByKey ("txt_help_powerup_shuffle"), delayForComponents*((cnt5-1)*1.0f));

					break;

				case 2:

					component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_powerUp_wordHint"), GameManager.instance.localeGetTextByKey ("txt_help_powerup_wordHint"), delayForComponents*((cnt5-1)*1.0f));

					break;

				default:

					component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_powerUp_letterHint"), GameManager.instance.localeGetTextByKey ("txt_help_powerup_letterHint"), delayForComponents*((cnt5-1)*1.0f));

					break;

				}


				cnt5--;


			}




			break;
		case "hiddenObject":





			Destroy (fourComponentsPanel);
			Destroy (twoComponentsPanel);

			// Hidden shape tips _3, _2 and _1 go to the children in order, with the same 0.6, 0.3
			// and 0 s stagger as the other three-slot topics.
			int cnt6 = 3;

			foreach (Transform child in threeComponentsPanel.transform) {

				GameObject help = Instantiate (helpComponentPrefab);

				help.transform.SetParent (child,false);

				//resize so it will fit the widht and height of the placeholder

				float scaleX = child.GetComponent<RectTransform>().sizeDelta.x/ help.GetComponent<RectTransform>().sizeDelta.x ;
				float scaleY = child.GetComponent<RectTransform>().sizeDelta.y/help.GetComponent<RectTransform>().sizeDelta.y;

				child.GetComponent<RectTransform> ().localScale = new Vector3(scaleX,scaleY,1);


				HelpViewComponent component = (HelpViewComponent)help.GetComponent (typeof(HelpViewComponent));


				component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_hiddenShape_" + cnt6.ToString()), GameManager.instance.localeGetTextByKey ("txt_help_hidden_shape_" + cnt6.ToString ()), delayForComponents*((cnt6-1)*1.0f));



				cnt6--;


			}




			break;



		}




	}



	/// <summary>
	/// Main-menu entry point with the same logging, panel removal and tip filling, but it stores
	/// only mainMenu. Its quest, softCurrency and shape cases match the main-menu branches of
	/// onOutAnimationFinished. The analytics label still carries the current level ID.
	/// </summary>
	public void setUp(string action,MainMenuController mainMenuParam){


		greyBackground.SetActive (false);

		GameManager.instance.submitGoogleAnalytics(false,"Help",action,GameManager.instance.levelGetCurrentLevelID().ToString("00000"),1);
		GameManager.instance.questOnVisitHelp();

		actionForward = action;
		mainMenu = mainMenuParam;

		switch (action) {


		case "quest":

			Destroy (fourComponentsPanel);
			Destroy (twoComponentsPanel);

			// Quest tips _3, _2 and _1 go to the children in order, with delays of 0.6, 0.3 and 0
			// s.
			int cnt = 3;

			foreach (Transform child in threeComponentsPanel.transform) {

				GameObject help = Instantiate (helpComponentPrefab);

				help.transform.SetParent (child,false);

				//resize so it will fit the widht and height of the placeholder

				float scaleX = child.GetComponent<RectTransform>().sizeDelta.x/ help.GetComponent<RectTransform>().sizeDelta.x ;
				float scaleY = child.GetComponent<RectTransform>().sizeDelta.y/help.GetComponent<RectTransform>().sizeDelta.y;

				child.GetComponent<RectTransform> ().localScale = new Vector3(scaleX,scaleY,1);


				HelpViewComponent component = (HelpViewComponent)help.GetComponent (typeof(HelpViewComponent));

				component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_quests_" + cnt.ToString ()), GameManager.instance.localeGetTextByKey ("txt_help_quests_" + cnt.ToString ()), delayForComponents*((cnt-1)*1.0f));


				cnt--;


			}


			break;

		// Same three softCurrency tips and delays as in the board overload.
		case "softCurrency":

			Destroy (fourComponentsPanel);
			Destroy (twoComponentsPanel);

			int cnt2 = 3;

			foreach (Transform child in threeComponentsPanel.transform) {

				GameObject help = Instantiate (helpComponentPrefab);

				help.transform.SetParent (child,false);

				//resize so it will fit the widht and height of the placeholder

				float scaleX = child.GetComponent<RectTransform>().sizeDelta.x/ help.GetComponent<RectTransform>().sizeDelta.x ;
				float scaleY = child.GetComponent<RectTransform>().sizeDelta.y/help.GetComponent<RectTransform>().sizeDelta.y;

				child.GetComponent<RectTransform> ().localScale = new Vector3(scaleX,scaleY,1);


				HelpViewComponent component = (HelpViewComponent)help.GetComponent (typeof(HelpViewComponent));


				switch (cnt2) {

				case 3:

					component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_softCurrency_3"), GameManager.instance.localeGetTextByKey ("txt_help_softCurrency_" + cnt2.ToString ()), delayForComponents*((cnt2-1)*1.0f));

					break;

				case 2:

					component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_softCurrency_2"), GameManager.instance.localeGetTextByKey ("txt_help_softCurrency_" + cnt2.ToString ()), delayForComponents*((cnt2-1)*1.0f));

					break;

				default:

					component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_softCurrency_1"), GameManager.instance.localeGetTextByKey ("txt_help_softCurrency_" + cnt2.ToString ()), delayForComponents*((cnt2-1)*1.0f));

					break;

				}


				cnt2--;


			}


			break;



		// Same two picture tips as in the board overload, with the first child at 0.3 s and the
		// second at once.
		case "shape":


			Destroy (fourComponentsPanel);
			Destroy (threeComponentsPanel);

			int cnt3 = 2;

			foreach (Transform child in twoComponentsPanel.transform) {

				GameObject help = Instantiate (helpComponentPrefab);

				help.transform.SetParent (child,false);

				//resize so it will fit the widht and height of the placeholder

				float scaleX = child.GetComponent<RectTransform>().sizeDelta.x/ help.GetComponent<RectTransform>().sizeDelta.x ;
				float scaleY = child.GetComponent<RectTransform>().sizeDelta.y/help.GetComponent<RectTransform>().sizeDelta.y;

				child.GetComponent<RectTransform> ().localScale = new Vector3(scaleX,scaleY,1);


				HelpViewComponent component = (HelpViewComponent)help.GetComponent (typeof(HelpViewComponent));

				component.setUp (Resources.Load<Sprite> ("Sprites/Icons/img_helpIcon_picures_" + cnt3.ToString ()), GameManager.instance.localeGetTextByKey ("txt_help_pictures_" + cnt3.ToString ()), delayForComponents*((cnt3-1)*1.0f));


				cnt3--;


			}


			break;

		}

	}






	/// <summary>
	/// Shows the background only once the popup is fully in, matching the call to SetActive(false)
	/// in setUp.
	/// </summary>
	public void onInAnimationFinished(){


		greyBackground.SetActive (true);

	}

	/// <summary>
	/// Hides the background as soon as closing begins, so it is gone before the popup finishes
	/// animating out.
	/// </summary>
	public void onOutAnimationStarted(){


		greyBackground.SetActive (false);

	}

	/// <summary>
	/// Calls the closing handler on the controller stored by the setUp overload that ran.
	/// softCurrency and shape can come from either scene, so the active scene name "Board" chooses
	/// between boardController and mainMenu. Every other action calls only the controller of the
	/// scene whose overload handles it.
	/// </summary>
	public void onOutAnimationFinished(){



		switch (actionForward) {


		case "softCurrency":

			if (SceneManager.GetActiveScene ().name == "Board") {


				boardController.onHelpClosedSoftCurrency ();

			} else {

				mainMenu.onHelpClosedSoftCurrency ();
			}





			break;



		case "shape":

			if (SceneManager.GetActiveScene ().name == "Board") {

				boardController.onHelpClosedLetter ();

			} else {

				mainMenu.onHelpClosedShape();

			}



			break;

		// variants, levelType, powerUps and hiddenObject are set up only by the board overload, so
		// they always go to boardController.
		case "variants":

			boardController.onHelpClosedVariants ();


			break;


		case "levelType":
			boardController.onHelpClosedLevelTypeAndShape ();


			break;


		case "powerUps":

			boardController.onHelpClosedPowerUps ();

			break;





		case "hiddenObject":


			boardController.onHelpClosedHiddenWord ();

			break;


		// quest is set up only by the main menu overload, so it goes to mainMenu.
		case "quest":


			mainMenu.onHelpClosedQuest ();

			break;


		}



	}





	/// <summary>
	/// Hides the UIElement on the popup's own GameObject, not the element of one of its tips.
	/// </summary>
	public void onCloseButtonClicked(){


		GetComponent<UIElement>().Hide (false);


	}



}
