using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Class resposible for the pack animation.
/// </summary>
public class BoardUnlockPackPopUp : MonoBehaviour
{
	/// <summary>
	/// The pack animation.
	/// </summary>
	public Animator packAnimation;
	/// <summary>
	/// The title of the pack and level.
	/// </summary>
	public TextMeshProUGUI packTitle;
	/// <summary>
	/// The price of the pack.
	/// </summary>
	public TextMeshProUGUI packPrice;
	/// <summary>
	/// The respective pack shape's letter.
	/// </summary>
	public Image packLetter;


	/// <summary>
	/// Set up the specified level.
	/// </summary>
	/// <param name="levelID">Level ID.</param>
	public void setUp(int levelID)
	{
		//set title, price and shape letter
		packTitle.text = GameManager.instance.localeGetTextByKey("txt_shape_box_title_" + GameManager.instance.packGetPackShapeID(levelID / 1000));
		// A level ID divided by 1000 gives the pack index, for example level 2015 is in pack 2.
		packPrice.text = GameManager.instance.packGetPackPrice(levelID / 1000).ToString();
		// The sprite is loaded by the pack's shape ID, so each shape needs a matching letter
		// sprite in Resources.
		packLetter.sprite = Resources.Load<Sprite>("Sprites/img_mainMenu_letter_" + GameManager.instance.packGetPackShapeID(levelID / 1000));

		//stop sound is required
		if(GameManager.instance.settingGetSound())
			SoundManager.SM.stopAllAudio();
		
		//play open effect
		packAnimation.Play("Open");    
	}

    /// <summary>
    /// Plays the achievement's sound on board pack unlock pop up.
    /// </summary>
	public void onBoardUnlockPackPlaySound()
	{
		//play sound if pack is unlocked
		if(GameManager.instance.settingGetSound())
			SoundManager.SM.playAchievementSound();
	}
}
