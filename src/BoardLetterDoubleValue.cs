/*
 * Broadcasts the tile ID stored in the Animator's Identifier parameter through the static event;
 * each subscribed BoardLetter compares it with its own ID.
 */
using DG.Tweening;
using UnityEngine;

public class BoardLetterDoubleValue : MonoBehaviour
{
	public static event BoardLetterDoubleValue.ChangeLetterValueNow OnChangeLetterValueNow;

	public void onChangeLetterValueNow()
	{
		int identifier = this.letterAnimation.GetInteger("Identifier");
		if (BoardLetterDoubleValue.OnChangeLetterValueNow != null)
		{
			BoardLetterDoubleValue.OnChangeLetterValueNow(identifier);
		}
	}

	public Animator letterAnimation;

	public delegate void ChangeLetterValueNow(int ID);
}
