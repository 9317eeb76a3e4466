/*
 * Builds localized share texts about the current level, its pack's shape or a completed quest, and
 * opens a Facebook or Twitter share page with that text through Application.OpenURL. The builders
 * read the current level, the pack's shape ID and locale strings from GameManager.instance and
 * fill the %s and %t placeholders. The share methods then escape the text into the page's query
 * string.
 */
using System;
using UnityEngine;

public class SocialSharing {

	/// <summary>
	/// Facebook shares link this page and carry the text as the quote; Twitter shares carry the
	/// text alone.
	/// </summary>
	private const string GAME_URL = "https://play.google.com/store/apps/details?id=com.example.app";

	/// <summary>
	/// Indexed by the last digit of quest types 21-45 minus one, so digit 1 gives normal; the word
	/// goes into the title as it is, without a locale lookup.
	/// </summary>
	private static readonly string[] QUEST_MODES = { "normal", "ghost", "arcade", "rush", "shuffle" };
	private static readonly string[] QUEST_POWERUPS = { "txt_powerup_hint", "txt_powerup_shuffle", "txt_powerup_time" };

	public SocialSharing (){
	}

	public void FacebookShareLevelScore () { shareOnFacebook (getLevelText ()); }
	public void FacebookShareShapeUnlocked () { shareOnFacebook (getShapeText ()); }
	public void FacebookShareQuestCompleted (Quest quest) { shareOnFacebook (getQuestText (quest)); }

	public void TwitterShareLevelScore () { shareOnTwitter (getLevelText ()); }
	public void TwitterShareShapeUnlocked () { shareOnTwitter (getShapeText ()); }
	public void TwitterShareQuestCompleted (Quest quest) { shareOnTwitter (getQuestText (quest)); }

	private void shareOnFacebook (string text) {
		// Both values are escaped with EscapeDataString, so spaces, & or # in the message cannot
		// split or cut the query string.
		Application.OpenURL ("https://www.facebook.com/sharer/sharer.php?u=" + Uri.EscapeDataString (GAME_URL) + "&quote=" + Uri.EscapeDataString (text));
	}

	private void shareOnTwitter (string text) {
		Application.OpenURL ("https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString (text));
	}

	/// <summary>
	/// %s is the level number as the pop-ups show it (position in the pack + 1), %t the pack title.
	/// </summary>
	private string getLevelText () {
		Level level = GameManager.instance.levelGetCurrentLevelInformation ();
		// The thousands of a level ID give the pack and the remainder the position in it: ID 2004
		// is pack 2, position 4, shown as level 5.
		string shapeID = GameManager.instance.packGetPackShapeID (level.getLevelID () / 1000);
		return GameManager.instance.localeGetTextByKey ("txt_share_levelComplete").Replace ("%s", (level.getLevelID () % 1000 + 1).ToString ()).Replace ("%t", GameManager.instance.localeGetTextByKey ("txt_shape_box_title_" + shapeID));
	}

	private string getShapeText () {
		Level level = GameManager.instance.levelGetCurrentLevelInformation ();
		string shapeID = GameManager.instance.packGetPackShapeID (level.getLevelID () / 1000);
		return GameManager.instance.localeGetTextByKey ("txt_share_shapeUnlocked").Replace ("%s", GameManager.instance.localeGetTextByKey ("txt_shape_name_" + shapeID));
	}

	/// <summary>
	/// The quest is described as QuestCompletedPopUp titles it: types 21-25, 31-35 and 41-45 use the
	/// 2x/3x/4x keys with a mode word, 51-53 the 5x key with a power-up name, the rest their own key.
	/// </summary>
	private string getQuestText (Quest quest) {
		int type = quest.getType ();
		string key = "txt_quest_" + type + "_title";
		string extra = "";
		// Type 34 passes both tests, giving key txt_quest_3x_title and mode rush; 26 and 30 fail
		// the digit test and keep their own key.
		if (type >= 21 && type <= 45 && type % 10 >= 1 && type % 10 <= 5) {
			key = "txt_quest_" + (type / 10) + "x_title";
			extra = QUEST_MODES [type % 10 - 1];
		} else if (type >= 51 && type <= 53) {
			key = "txt_quest_5x_title";
			extra = GameManager.instance.localeGetTextByKey (QUEST_POWERUPS [type - 51]);
		}
		// %s takes the step count and %t the mode or power-up word, which stays empty for the
		// other types.
		string title = GameManager.instance.localeGetTextByKey (key).Replace ("%s", quest.getSteps ().ToString ()).Replace ("%t", extra);
		return GameManager.instance.localeGetTextByKey ("txt_share_questCompleted").Replace ("%s", title);
	}
}
