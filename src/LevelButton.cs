/*
 * Drives one button on the level-selection screen. setUp chooses between two forms: with no level
 * the button shows the pack's shape, filled to match the pack's progress; with a level it shows
 * the locked, unplayed or completed state plus icons for the board type and active extras. Both
 * forms replay an entrance animation after a delay. A click reports either -1 or the level ID to
 * the UIManager found in Start. In debug mode it first writes a debug level's stored board into
 * the current-board keys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using TMPro;
using DoozyUI;
using Fabric.Crashlytics;
using System.Linq;

public class LevelButton : MonoBehaviour 
{
	private UIManager uiMan;

	public UIElement levelButtonUIElement;
	public Image buttonBackgroundImage;

	public Image levelTypeIcon;
	public Image holesIcon;
	public Image staplersIcon;
	public Image doubleLettersIcon;
	public Image movingShapeIcon;
	public Image worchyIcon;

	public Image backButtonLevelLetterIcon;
	public Image backButtonLevelLetterFilledIcon;
	public Image backButtonLevelLetterFilledOverIcon;
	public TextMeshProUGUI backButtonPackTitle;

	/// <summary>
	/// Null for the pack-shape form; clickOnLevel tests it to pick the -1 route.
	/// </summary>
	private Level level;

	private bool locked;

	/// <summary>
	/// Looks up the UIManager by tag; clickOnLevel needs uiMan, so clicks rely on Start having run.
	/// </summary>
	void Start()
	{
		GameObject UIManagerObject = GameObject.FindGameObjectWithTag("UIManager");
		uiMan = (UIManager)UIManagerObject.GetComponent(typeof(UIManager));
	}

	public void setUp(Level levelParam, float startAnimationDelay, bool lockedParam, int packIDParam = 0)
	{
		if(levelParam == null)
		{
			level = null;

			Sprite shapeSprite = Resources.Load<Sprite>("Sprites/Shapes/img_mainMenu_shape_" + GameManager.instance.packGetPackShapeID(packIDParam));
			backButtonLevelLetterFilledOverIcon.sprite = shapeSprite;
			backButtonLevelLetterIcon.sprite = shapeSprite;
			backButtonLevelLetterFilledIcon.sprite = Resources.Load<Sprite>("Sprites/Shapes/img_mainMenu_shape_" + GameManager.instance.packGetPackShapeID(packIDParam) + "_filled");

			float currentLetterFillstatus = GameManager.instance.progressionGetFillAmountPerPack(packIDParam);


			// Keeps partial progress visibly partial: values in (0.85, 1) drop to 0.85 and values
			// in (0, 0.2) rise to 0.2, while exactly 0 and 1 pass through unchanged.
			if(currentLetterFillstatus < 1.0f && currentLetterFillstatus > 0.85f)
			{
				currentLetterFillstatus = 0.85f;
			}
			else if(currentLetterFillstatus > 0.0f && currentLetterFillstatus < 0.2f)
			{
				currentLetterFillstatus = 0.2f;
			}

			// Maps progress linearly onto the shape's own fill range. E.g. progress 0.95 is
			// clamped to 0.85; with min 0.1 and max 0.9 the size is 0.85 × 0.8 + 0.1 = 0.78.
			float newFillStatus = (currentLetterFillstatus * (ShapesFillLimit.getMaxFill(GameManager.instance.packGetPackShapeID(packIDParam)) - 
				ShapesFillLimit.getMinFill(GameManager.instance.packGetPackShapeID(packIDParam))) + ShapesFillLimit.getMinFill(GameManager.instance.packGetPackShapeID(packIDParam)));

			// An unlocked shape shows fully filled whatever its progress.
			if(GameManager.instance.packIsShapeUnlocked(packIDParam))
			{
				newFillStatus = 1.0f;
			}

			Scrollbar currentFillShapeScrollbar = backButtonLevelLetterIcon.GetComponent<Scrollbar>();
			currentFillShapeScrollbar.size = newFillStatus;
			backButtonPackTitle.text = GameManager.instance.localeGetTextByKey("txt_shape_box_title_" + GameManager.instance.packGetPackShapeID(packIDParam));

			StartCoroutine(runStartAnimation(startAnimationDelay));
		}
		else
		{
			level = levelParam;
			locked = lockedParam;

			setLevelButton(locked);
			setLevelIcon();
			setLevelVariableIcons();

			StartCoroutine(runStartAnimation(startAnimationDelay));
		}
	}

	/// <summary>
	/// The parameter shadows the locked field; setUp passes the field, so both hold the same value.
	/// </summary>
	void setLevelButton(bool locked)
	{
		if(locked)
		{
			worchyIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_worchy_70_empty");
			buttonBackgroundImage.sprite = Resources.Load<Sprite>("Sprites/Icons/img_level_locked");
		}
		else
		{
			if(GameManager.instance.progressionIsLevelCompleted(level.getLevelID()))
			{
				worchyIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_worchy_70_filled");

				// A completed level gets the replayWithHidden background only while its hidden
				// object is still unfound.
				if(GameManager.instance.progressionIsHiddenObjectFoundInLevel(level.getLevelID()))
				{
					buttonBackgroundImage.sprite = Resources.Load<Sprite>("Sprites/Icons/img_level_replay");
				}
				else
				{
					buttonBackgroundImage.sprite = Resources.Load<Sprite>("Sprites/Icons/img_level_replayWithHidden");
				}
			}
			else
			{
				worchyIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_worchy_70_empty");
				buttonBackgroundImage.sprite = Resources.Load<Sprite>("Sprites/Icons/img_level_play");

				// Only unplayed levels pulse: after 3 seconds the scale goes to 1.1 over 2 seconds
				// and back, looping forever.
				transform.DOScale(1.1f, 2f).SetLoops(-1, LoopType.Yoyo).SetDelay(3f);
			}
		}
	}

	void setLevelIcon()
	{
		// The sprite name comes from the enum name, e.g. LevelType.rush gives img_type_70_rush;
		// unknown type text shows the normal icon.
		levelTypeIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_type_70_" + level.getTypeBoard());
	}

	/// <summary>
	/// Swaps in a blue sprite only when an extra is on; otherwise the icon keeps the sprite it
	/// already had. Erasers, double letters and moving shapes count as on for any config other than
	/// "0".
	/// </summary>
	void setLevelVariableIcons()
	{
		if(level.getRatioOfShapes() > 0)
		{
			holesIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_extra_holes_50_blue");
		}

		if(level.getConfigOfErasers() != "0")
		{
			staplersIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_extra_stapler_50_blue");
		}

		if(level.getConfigOfDoubleLetters() != "0")
		{
			doubleLettersIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_extra_doubleLetter_50_blue");
		}

		if(level.getConfigOfMovingShapes() != "0")
		{
			movingShapeIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_extra_ink_50_blue");
		}
	}

	/// <summary>
	/// Hides the button, then shows it after delay seconds, so passing growing delays makes a row
	/// of buttons appear one after another.
	/// </summary>
	IEnumerator runStartAnimation(float delay)
	{
		levelButtonUIElement.Hide(true);
		yield return new WaitForSeconds(delay);
		levelButtonUIElement.Show (false);
	}

	public void clickOnLevel()
	{
		if(level == null)
		{
			uiMan.getClickFromLevel(-1);
		}
		else
		{
			// Locked levels can still be opened when GameManager.DEBUG is set.
			if(locked && !GameManager.DEBUG)
			{
				return;
			}
			else
			{
				// The pack is the ID's thousands part under integer division, e.g. level 12034
				// belongs to pack 12.
				if(GameManager.DEBUG && level.getLevelID() / 1000 == GameManager.DEBUG_PACK_ID)
				{
					overwriteDebugLevelInMemory();
				}

				uiMan.getClickFromLevel(level.getLevelID());
			}
		}
	}

	/// <summary>
	/// Replaces any saved in-progress board with a fresh start built from the debug level's stored
	/// grid, words and images, so the debug board opens instead of another saved one resuming.
	/// </summary>
	void overwriteDebugLevelInMemory()
	{
		// Assumes a debug-pack level is a LevelDebug. If it is not, debugLevel is null and the
		// getters below would throw.
		LevelDebug debugLevel = level as LevelDebug;

		if(ZPlayerPrefs.HasKey("board_current_levelInformation"))
		{
			//We will erase information from memory of previous levels that were played
			ZPlayerPrefs.DeleteKey("board_current_levelInformation");
			ZPlayerPrefs.DeleteKey("board_current_boardGrid");
			ZPlayerPrefs.DeleteKey("board_current_wordsFound");
			ZPlayerPrefs.DeleteKey("board_current_wordsNotFound");
			ZPlayerPrefs.DeleteKey("board_current_wordsWithSelector");
			ZPlayerPrefs.DeleteKey("board_current_hiddenObjectID");
			ZPlayerPrefs.DeleteKey("board_current_hiddenObjectWord");
			ZPlayerPrefs.DeleteKey("board_current_hiddenObjectFound");
			ZPlayerPrefs.DeleteKey("board_current_timeSpent");
			ZPlayerPrefs.DeleteKey("board_current_usedImages");
            // board_current_doubleLetter is cleared here but not written again below.
            ZPlayerPrefs.DeleteKey("board_current_doubleLetter");
		}

		//We need to paste the new information to be able to run and save this current level's progress properly.
		ZPlayerPrefs.SetString("board_current_levelInformation", debugLevel.getLevelID().ToString("00000"));
		ZPlayerPrefs.SetString("board_current_boardGrid", debugLevel.getUsedBoardGrid());
		ZPlayerPrefs.SetString("board_current_wordsFound", string.Empty);
		// Every stored word starts as not found, and the time spent starts at zero.
		ZPlayerPrefs.SetString("board_current_wordsNotFound", debugLevel.getUsedWords());
		ZPlayerPrefs.SetString("board_current_wordsWithSelector", string.Empty);
		ZPlayerPrefs.SetString("board_current_hiddenObjectID", string.Empty);//hiddenObject
		ZPlayerPrefs.SetString("board_current_hiddenObjectWord", "True");//hiddenObjectWord
		ZPlayerPrefs.SetString("board_current_hiddenObjectFound", "True");//hiddenObjectFound
		ZPlayerPrefs.SetString("board_current_timeSpent", "0");
		ZPlayerPrefs.SetString("board_current_usedImages", debugLevel.getUsedImage());
	}
}
