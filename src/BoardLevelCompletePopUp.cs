/*
 * Runs the level-complete pop-up. setUp tints the pictures by level type and loads the pack's
 * shape sprites. onInAnimationFinished then starts the picture animation, and
 * onPictureAnimationFinished tweens the shape's fill to show pack progress. Confetti appears one
 * second after the fill starts. Buttons forward to the UIManager, or to the BoardController for
 * the daily reward, each found by tag.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BoardLevelCompletePopUp : MonoBehaviour
{
	public void setUp()
	{
		level = GameManager.instance.levelGetCurrentLevelInformation();
		confettiEffect.SetActive(false);
		setColor();
		setShape();
	}

	private void setColor()
	{
		// Level types without a case leave the six images at their previous colors.
		switch (level.getTypeBoard())
		{
			case Level.LevelType.normal:
				pic5_color.color = GameManager.COLOR_NORMAL;
				pic6_color.color = GameManager.COLOR_NORMAL;
				pic7_color.color = GameManager.COLOR_NORMAL;
				pic8_color.color = GameManager.COLOR_NORMAL;
				pic9_color.color = GameManager.COLOR_NORMAL;
				pic_final_color.color = GameManager.COLOR_NORMAL;
				break;
			case Level.LevelType.shuffle:
				pic5_color.color = GameManager.COLOR_SHUFFLE;
				pic6_color.color = GameManager.COLOR_SHUFFLE;
				pic7_color.color = GameManager.COLOR_SHUFFLE;
				pic8_color.color = GameManager.COLOR_SHUFFLE;
				pic9_color.color = GameManager.COLOR_SHUFFLE;
				pic_final_color.color = GameManager.COLOR_SHUFFLE;
				break;
			case Level.LevelType.rush:
				pic5_color.color = GameManager.COLOR_RUSH;
				pic6_color.color = GameManager.COLOR_RUSH;
				pic7_color.color = GameManager.COLOR_RUSH;
				pic8_color.color = GameManager.COLOR_RUSH;
				pic9_color.color = GameManager.COLOR_RUSH;
				pic_final_color.color = GameManager.COLOR_RUSH;
				break;
			case Level.LevelType.manyBoards:
				pic5_color.color = GameManager.COLOR_MANYBOARDS;
				pic6_color.color = GameManager.COLOR_MANYBOARDS;
				pic7_color.color = GameManager.COLOR_MANYBOARDS;
				pic8_color.color = GameManager.COLOR_MANYBOARDS;
				pic9_color.color = GameManager.COLOR_MANYBOARDS;
				pic_final_color.color = GameManager.COLOR_MANYBOARDS;
				break;
			case Level.LevelType.arcade:
				pic5_color.color = GameManager.COLOR_ARCADE;
				pic6_color.color = GameManager.COLOR_ARCADE;
				pic7_color.color = GameManager.COLOR_ARCADE;
				pic8_color.color = GameManager.COLOR_ARCADE;
				pic9_color.color = GameManager.COLOR_ARCADE;
				pic_final_color.color = GameManager.COLOR_ARCADE;
				break;
		}
	}

	private void setShape()
	{
		// The pack's shape ID picks both sprites; the filled one adds the "_filled" suffix.
		Sprite sprite = Resources.Load<Sprite>("Sprites/Shapes/img_mainMenu_shape_big_" + GameManager.instance.packGetPackShapeID(level.getLevelID() / 1000));
		shapeFilledOverIcon.sprite = sprite;
		shapeIcon.sprite = sprite;
		shapeFilledIcon.sprite = Resources.Load<Sprite>("Sprites/Shapes/img_mainMenu_shape_big_" + GameManager.instance.packGetPackShapeID(level.getLevelID() / 1000) + "_filled");
		// The fill starts empty so the tween can grow it.
		shapeIcon.GetComponent<Scrollbar>().size = 0f;
		// ID 3042 lies in pack 3 (ID / 1000) and is labeled 43 (ID % 1000 + 1).
		shapeTextField.text = (level.getLevelID() % 1000 + 1).ToString();
	}

	private void setButtons()
	{
	}

	public void onInAnimationFinished()
	{
		// The grey background appears once the pop-up is in, and onOutAnimationStarted hides it
		// again.
		greyBackground.SetActive(true);
		runPictureAnimation();
	}

	public void onOutAnimationStarted()
	{
		greyBackground.SetActive(false);
	}

	private void runPictureAnimation()
	{
		startAnimation.Play("level_complete_worchy_pic");
	}

	public void onPictureAnimationFinished()
	{
		float fillPercentage = GameManager.instance.progressionGetFillAmountPerPack(level.getLevelID() / 1000);
		// Partial progress is kept off the extremes: 0.9 shows as 0.85 and 0.1 as 0.2, while
		// exactly 0 and exactly 1 pass unchanged.
		if (fillPercentage < 1f && fillPercentage > 0.85f)
		{
			fillPercentage = 0.85f;
		}
		else if (fillPercentage > 0f && fillPercentage < 0.2f)
		{
			fillPercentage = 0.2f;
		}
		// Maps the fraction into the shape's own fill range: with limits 0.2 and 0.8, a fill of
		// 0.85 gives 0.85 × 0.6 + 0.2 = 0.71.
		float scrollBarFillPercentage = fillPercentage * (ShapesFillLimit.getMaxFill(GameManager.instance.packGetPackShapeID(level.getLevelID() / 1000)) - ShapesFillLimit.getMinFill(GameManager.instance.packGetPackShapeID(level.getLevelID() / 1000))) + ShapesFillLimit.getMinFill(GameManager.instance.packGetPackShapeID(level.getLevelID() / 1000));
		// An unlocked shape is shown completely full, whatever the progress.
		if (GameManager.instance.packIsShapeUnlocked(level.getLevelID() / 1000))
		{
			scrollBarFillPercentage = 1f;
		}
		// Tweens the scrollbar size from 0 to the target over one second, the same delay the
		// confetti waits.
		DOTween.To(delegate(float x)
		{
			shapeIcon.GetComponent<Scrollbar>().size = x;
		}, 0f, scrollBarFillPercentage, 1f);
		StartCoroutine(runConfettiAnimation(1f));
	}

	private IEnumerator runConfettiAnimation(float delay)
	{
		yield return new WaitForSeconds(delay);
		confettiEffect.SetActive(true);
	}

	public void onNextButtonClicked()
	{
		// The daily reward opens only when the roulette is ready and exactly five boards have been
		// played; otherwise play moves on to the next level.
		if (GameManager.instance.playerIsRouletteDailyReady() && GameManager.instance.playerGetNumberOfBoardsPlayed() == 5)
		{
			((BoardController)GameObject.FindGameObjectWithTag("Board").GetComponent(typeof(BoardController))).onDailyRewardOpen();
		}
		else
		{
			((UIManager)GameObject.FindGameObjectWithTag("UIManager").GetComponent(typeof(UIManager))).onTapOnNextLevelCompleted();
		}
	}

	public void onExitButtonClicked()
	{
		((UIManager)GameObject.FindGameObjectWithTag("UIManager").GetComponent(typeof(UIManager))).onTapOnQuitLevelCompleted();
	}

	public void onFacebookButtonClicked()
	{
		((UIManager)GameObject.FindGameObjectWithTag("UIManager").GetComponent(typeof(UIManager))).onTapOnFacebookShareOnLevelComplete();
	}

	public void onTwitterButtonClicked()
	{
		((UIManager)GameObject.FindGameObjectWithTag("UIManager").GetComponent(typeof(UIManager))).onTapOnTwitterShareOnLevelComplete();
	}

	public GameObject greyBackground;

	public Image pic5_color;

	public Image pic6_color;

	public Image pic7_color;

	public Image pic8_color;

	public Image pic9_color;

	public Image pic_final_color;

	public Image shapeIcon;

	public Image shapeFilledIcon;

	public Image shapeFilledOverIcon;

	public TextMeshProUGUI shapeTextField;

	public Animator startAnimation;

	public GameObject confettiEffect;

	private Level level;
}
