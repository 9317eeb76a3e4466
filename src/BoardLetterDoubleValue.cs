using DG.Tweening;
using UnityEngine;

public class BoardLetterDoubleValue : MonoBehaviour
{
	public static event BoardLetterDoubleValue.ChangeLetterValueNow OnChangeLetterValueNow;

	/// <summary>
	/// Called from an animation event. It reads the Identifier parameter that BoardLetter set
	/// before playing the clip and broadcasts it, so only the tile with the matching ID swaps.
	/// </summary>
	public void onChangeLetterValueNow()
	{
		int integer = this.letterAnimation.GetInteger("Identifier");
		bool flag = BoardLetterDoubleValue.OnChangeLetterValueNow != null;
		if (flag)
		{
			BoardLetterDoubleValue.OnChangeLetterValueNow(integer);
		}
	}

	public Animator letterAnimation;

	public delegate void ChangeLetterValueNow(int ID);
}
