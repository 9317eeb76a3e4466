/*
 * Drives one letter tile of the puzzle grid. It stores the tile's grid position and character,
 * forwards press, drag-over and release to a board controller shared by all tiles, and runs the
 * tile's effects each frame. A hint blink, a ghost fade and a double value share the text's alpha
 * and the Animator. A double-value swap is a round trip: Update plays an animation tagged with the
 * tile ID, BoardLetterDoubleValue broadcasts that ID through a static event, and only the tile
 * with that ID swaps its text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BoardLetter : MonoBehaviour
{
	/// <summary>
	/// Restores effects that were running when the tile was disabled. The hint replays, and a ghost
	/// fade snaps to the alpha last sampled in Update and restarts from there.
	/// </summary>
	private void OnEnable()
	{
		if (this.isBlinking)
		{
			this.letterHintPowerUp();
		}
		if (this.isHidding)
		{
			this.value.CrossFadeAlpha(this.ghostAlpha, 0f, true);
			this.onTimePowerUpDeactivated();
		}
		if (this.isHidden)
		{
			this.value.CrossFadeAlpha(0f, 0f, true);
		}
		if (this.isDoubleValueActive)
		{
			BoardLetterDoubleValue.OnChangeLetterValueNow += this.onChangeLetterValue;
		}
	}

	private void OnDisable()
	{
		if (this.isDoubleValueActive)
		{
			BoardLetterDoubleValue.OnChangeLetterValueNow -= this.onChangeLetterValue;
		}
	}

	private void OnDestroy()
	{
		if (this.isDoubleValueActive)
		{
			BoardLetterDoubleValue.OnChangeLetterValueNow -= this.onChangeLetterValue;
		}
	}

	private void Update()
	{
		if (this.isHidding)
		{
			// Sampled each frame so OnEnable can resume the fade; an alpha of exactly 0 ends the
			// fade with the letter fully hidden.
			this.ghostAlpha = this.value.canvasRenderer.GetAlpha();
			if (this.ghostAlpha == 0f)
			{
				this.isHidden = true;
				this.isHidding = false;
			}
		}
		// Shape tiles play a random eye animation, then wait 5 to 29 whole seconds, since integer
		// Random.Range excludes its upper bound.
		if (this.value.text == "+")
		{
			this.timeForNextShapeAnimation -= Time.deltaTime;
			if (this.timeForNextShapeAnimation < 0f)
			{
				this.runShapeAnimation();
				this.timeForNextShapeAnimation = UnityEngine.Random.Range(5, 30);
			}
		}
		if (this.isBlinking)
		{
			// The hint ends when the Animator is back in LetterNormalState, and the board
			// controller is told rather than the tile stopping itself.
			if (this.letterAnim.GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash("LetterNormalState"))
			{
				BoardLetter.boardControllerPuzzle.stopLetterHint();
			}
		}
		if (this.isDoubleValueActive)
		{
			this.doubleValueTimer -= Time.deltaTime;
			// The timer keeps running below zero, so a swap held back while the tile is in the
			// current swipe fires on the first frame after it leaves.
			if (this.doubleValueTimer < 0f && !BoardLetter.boardControllerPuzzle.getListOfSwyppedLetters().Contains(this))
			{
				this.animationDoubleValue();
			}
		}
	}

	public void initialSetup(int colAux, int rowAux, string valueAux, BoardControllerPuzzle boardControllerPuzzleParam)
	{
		// Row-major index: if getPX() returns 5, row 2 and column 3 give ID 13.
		this.ID = rowAux * GameManager.instance.levelGetCurrentLevelInformation().getPX() + colAux;
		this.shapeBlock.SetActive(false);
		this.value = base.GetComponentInChildren<TextMeshProUGUI>();
		this.setRow(rowAux);
		this.setCol(colAux);
		this.setValue(valueAux);
		this.isBlinking = false;
		this.isHidden = false;
		this.isHidding = false;
		this.jumpingRockID = -1;
		this.isDoubleValueActive = false;
		BoardLetter.boardControllerPuzzle = boardControllerPuzzleParam;
	}

	public void setRow(int rowAux)
	{
		this.row = rowAux;
	}

	public void setCol(int colAux)
	{
		this.col = colAux;
	}

	public void setValue(string valueAux)
	{
		// "+" marks a shape tile whose eyes block is shown; its first eye animation comes after 5
		// to 14 whole seconds.
		if (valueAux == "+")
		{
			this.shapeBlock.SetActive(true);
			this.timeForNextShapeAnimation = UnityEngine.Random.Range(5, 15);
		}
		else
		{
			this.shapeBlock.SetActive(false);
			this.timeForNextShapeAnimation = 0f;
		}
		// value.text can differ from originalValue while a double value is swapped, and getValue
		// returns the shown text.
		this.originalValue = valueAux;
		this.value.text = valueAux;
	}

	public int getRow()
	{
		return this.row;
	}

	public int getCol()
	{
		return this.col;
	}

	public string getValue()
	{
		return this.value.text;
	}

	public string getOriginalValue()
	{
		return this.originalValue;
	}

	/// <summary>
	/// Forwards only while activePointer is set, that is between clickOnWord and clickReleased on
	/// any tile.
	/// </summary>
	public void clickOverOnWord()
	{
		if (BoardLetter.activePointer)
		{
			if (BoardLetter.boardControllerPuzzle != null)
			{
				BoardLetter.boardControllerPuzzle.onLetterSelected(this.row, this.col, base.transform.position.x, base.transform.position.y);
			}
		}
	}

	public void clickOnWord()
	{
		BoardLetter.activePointer = true;
		BoardLetter.boardControllerPuzzle.onLetterSelected(this.row, this.col, base.transform.position.x, base.transform.position.y);
	}

	public void clickReleased()
	{
		BoardLetter.activePointer = false;
		BoardLetter.boardControllerPuzzle.onLetterReleased();
	}

	public void letterHintPowerUp()
	{
		this.isBlinking = true;
		this.letterAnim.SetBool("IsBlinking", true);
		this.runLetterHintPowerUp();
	}

	private void runLetterHintPowerUp()
	{
		// A hidden or fading letter is shown fully for the hint, then fades again over 5 seconds,
		// or 5 plus the level's rush time if it was still fading.
		if (this.isHidden)
		{
			this.value.canvasRenderer.SetAlpha(1f);
			this.value.CrossFadeAlpha(0f, 5f, false);
		}
		if (this.isHidding)
		{
			this.value.canvasRenderer.SetAlpha(1f);
			this.value.CrossFadeAlpha(0f, 5f + GameManager.instance.levelGetTimeForRush(GameManager.instance.levelGetCurrentLevelID()), false);
		}
		this.hintUIEffect.Play(true);
		this.letterAnim.Play("HintAnimation");
	}

	/// <summary>
	/// Unlike stopLetterHintPowerUp, this also forces the Animator straight into LetterNormalState.
	/// </summary>
	public void stopLetterHintPowerUpNow()
	{
		this.letterAnim.SetBool("IsBlinking", false);
		this.letterAnim.Play("LetterNormalState");
		this.isBlinking = false;
	}

	public void stopLetterHintPowerUp()
	{
		this.letterAnim.SetBool("IsBlinking", false);
		this.isBlinking = false;
	}

	public bool isLetterHintActive()
	{
		return this.isBlinking;
	}

	public bool isDoubleValue()
	{
		return this.isDoubleValueActive;
	}

	public void setupDoubleValue(float timer)
	{
		BoardLetterDoubleValue.OnChangeLetterValueNow += this.onChangeLetterValue;
		this.isDoubleValueActive = true;
		this.doubleValueTimer = timer;
		this.doubleValueTime = timer;
		this.valueToChange = this.originalValue;
		string alphabet = GameManager.instance.levelGetAlphabetForLevel(GameManager.instance.levelGetCurrentLevelID());
		// Redraws until the character differs from originalValue, so the loop only ends once the
		// alphabet yields another character.
		while (this.valueToChange == this.originalValue)
		{
			this.valueToChange = alphabet[UnityEngine.Random.Range(0, alphabet.Length)].ToString();
		}
	}

	/// <summary>
	/// Unlike setupDoubleValue, skips the difference check and does not subscribe; OnEnable
	/// subscribes while the flag is set.
	/// </summary>
	public void setupDoubleValueFromFile(string valueToChangeParam, float timer)
	{
		this.isDoubleValueActive = true;
		this.doubleValueTimer = timer;
		this.doubleValueTime = timer;
		this.valueToChange = valueToChangeParam;
	}

	public void resetDoubleValue()
	{
		if (this.isDoubleValueActive)
		{
			BoardLetterDoubleValue.OnChangeLetterValueNow -= this.onChangeLetterValue;
			this.isDoubleValueActive = false;
			this.doubleValueTimer = 0f;
			this.valueToChange = this.originalValue;
			this.value.text = this.originalValue;
		}
	}

	/// <summary>
	/// Returns the second letter, whichever of the two is on screen right now. Between swaps
	/// valueToChange holds the hidden one; when it equals originalValue, the second letter is shown.
	/// </summary>
	public string getDoubleValue()
	{
		if (this.originalValue == this.valueToChange)
		{
			return this.value.text;
		}
		else
		{
			return this.valueToChange;
		}
	}

	/// <summary>
	/// Returns the swap period, not the countdown, truncated: 7.9 gives 7.
	/// </summary>
	public int getDoubleValueTimer()
	{
		return (int)this.doubleValueTime;
	}

	public void onChangeLetterValue(int identifier)
	{
		// Every subscribed tile receives every broadcast, so the ID filters it. A matching
		// inactive tile is put back to its original letter; a matching active tile exchanges its
		// shown text with valueToChange, so a second swap restores it.
		if (this.ID != identifier || !this.isDoubleValueActive)
		{
			if (this.ID == identifier && this.value.text != this.originalValue)
			{
				this.value.text = this.originalValue;
			}
		}
		else
		{
			string shownValue = this.value.text;
			this.value.text = this.valueToChange;
			this.valueToChange = shownValue;
		}
	}

	private void animationDoubleValue()
	{
		this.doubleValueTimer = this.doubleValueTime;
		// The ID is written into the Animator for BoardLetterDoubleValue to read and broadcast.
		this.letterAnim.SetInteger("Identifier", this.ID);
		this.letterAnim.Play("LetterDoubleValueAnimation", 0, 0f);
	}

	public bool isLetterHidden()
	{
		return this.isHidden;
	}

	/// <summary>
	/// ghostTime is the fade duration in seconds.
	/// </summary>
	public void setGhostActive(int ghostTime)
	{
		this.isHidding = true;
		this.value.CrossFadeAlpha(0f, ghostTime, false);
	}

	public void resetGhost()
	{
		this.isHidden = false;
		this.isHidding = false;
		this.ghostAlpha = 1f;
		this.value.CrossFadeAlpha(1f, 0f, false);
	}

	public int getJumpingRockID()
	{
		return this.jumpingRockID;
	}

	public void setJumpingRockID(int jumpingRockIDParam)
	{
		this.jumpingRockID = jumpingRockIDParam;
	}

	public void resetJumpingRockID()
	{
		this.jumpingRockID = -1;
	}

	public bool isJumpingRockInThisLetter()
	{
		return this.jumpingRockID != -1;
	}

	public void animationLetterFailed()
	{
		// Skipped while the hint blinks so it does not replace the hint animation.
		if (!this.isBlinking)
		{
			this.letterAnim.Play("LetterFailedAnimation", 0, 0f);
		}
	}

	public void animationLetterFound(float delay)
	{
		base.StartCoroutine(this.animateLetterFoundWithDelay(delay));
	}

	private IEnumerator animateLetterFoundWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		ParticleSystem.ShapeModule shape = this.foundUIEffect.shape;
		// Fits the emitter to the tile: a tile 120 units wide gets radius 60.
		shape.radius = this.GetComponent<RectTransform>().sizeDelta.x / 2f;
		this.foundUIEffect.Play(true);
		this.letterAnim.Play("LetterFoundAnimation", 0, 0f);
	}

	private void onTimePowerUpActivated()
	{
		if (this.isHidding)
		{
			this.value.CrossFadeAlpha(this.value.canvasRenderer.GetAlpha(), 0f, true);
		}
	}

	private void onTimePowerUpDeactivated()
	{
		if (this.isHidding)
		{
			// The duration reduces to ghostAlpha, so a letter left at alpha 0.4 finishes fading in
			// 0.4 seconds.
			this.value.CrossFadeAlpha(0f, 1f - (1f - this.ghostAlpha) * 1f, false);
		}
	}

	private void runShapeAnimation()
	{
		// Range(0, 6) yields 0 to 5, so the six animations are equally likely.
		switch (UnityEngine.Random.Range(0, 6))
		{
		case 0:
			this.shapeAnimation.Play("eyes_left", 0, 0f);
			break;
		case 1:
			this.shapeAnimation.Play("eyes_front", 0, 0f);
			break;
		case 2:
			this.shapeAnimation.Play("eyes_right", 0, 0f);
			break;
		case 3:
			this.shapeAnimation.Play("eyes_closing_left", 0, 0f);
			break;
		case 4:
			this.shapeAnimation.Play("eyes_closing_front", 0, 0f);
			break;
		default:
			this.shapeAnimation.Play("eyes_closing_right", 0, 0f);
			break;
		}
	}

	private int ID;

	private int row;

	private int col;

	private TextMeshProUGUI value;

	private string originalValue;

	private bool isBlinking;

	private bool isHidden;

	/// <summary>
	/// Set while the ghost fade runs; isHidden takes over once the alpha reaches 0.
	/// </summary>
	private bool isHidding;

	private int jumpingRockID;

	private bool isDoubleValueActive;

	private float doubleValueTime;

	/// <summary>
	/// Countdown to the next swap; doubleValueTime is the period it is reloaded with.
	/// </summary>
	private float doubleValueTimer;

	/// <summary>
	/// The second letter while it is off screen; after a swap it holds the original.
	/// </summary>
	private string valueToChange;

	public GameObject letter;

	public Animator letterAnim;

	public ParticleSystem hintUIEffect;

	public ParticleSystem foundUIEffect;

	public GameObject shapeBlock;

	public Animator shapeAnimation;

	private float timeForNextShapeAnimation;

	private float ghostAlpha = 1f;

	private static BoardControllerPuzzle boardControllerPuzzle;

	/// <summary>
	/// True from a press until its release, shared by all tiles.
	/// </summary>
	private static bool activePointer = false;

	public struct coordinates
	{
		public int px;

		public int py;
	}
}
