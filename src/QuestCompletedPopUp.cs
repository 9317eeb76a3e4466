/*
 * Drives the pop-up shown for one quest: a before-claim view with the localized description,
 * position number and reward amount, then an after-claim view. setUp resets the panels to the
 * before-claim view. The claim button then notifies GameManager by quest ID and starts a coroutine
 * that swaps to the after-claim panels two seconds later. The grey backdrop follows the pop-up's
 * animation callbacks, while the OK and share buttons forward to the UIManager found by tag. The
 * claim handler reads the quest set by setUp, so setUp must run with a quest before a claim.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DoozyUI;

public class QuestCompletedPopUp : MonoBehaviour
{

	public GameObject greyBackground;
	public TextMeshProUGUI questDescription;
	public GameObject middlePanelBeforeClaim;
	public GameObject middlePanelAfterClaim;
	public TextMeshProUGUI questNumber;
	public TextMeshProUGUI questRewardAmount;
	public GameObject bottomPanelBeforeClaim;
	public GameObject bottomPanelAfterClaim;

    /// <summary>
    /// Set by setUp and read by the claim handler for the quest ID; setUp can store null here.
    /// </summary>
    Quest quest;

    public UIEffect claimEffect;

    public void setUp(Quest questParam)
    {
        quest = questParam;

        //This is not the setUp you are looking for, Exit quest null setup
        if (quest == null)
        {
            // A null quest leaves every panel and text exactly as the last setUp left them.
            return;
        }
        
        // The claim effect is hidden and the before-claim panels are shown again, so a reused
        // pop-up does not start in the after-claim view.
        claimEffect.gameObject.SetActive(false);
        middlePanelBeforeClaim.SetActive(true);
        bottomPanelBeforeClaim.SetActive(true);

        questDescription.text = setUpQuestTextTitle();
        questNumber.text = quest.getPosition().ToString();
        setUpRewards();

        middlePanelAfterClaim.SetActive(false);
        bottomPanelAfterClaim.SetActive(false);
    }

    /// <summary>
    /// Uses the same key scheme as the quest list rows, but the 5x family here covers only types 51
    /// to 53, with its own power-up keys; types 54 and above use the per-type default key.
    /// </summary>
    private string setUpQuestTextTitle()
    {
        switch(quest.getType())
        {
            case 0://Original quests
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 20:
			case 30:
			case 40:
			case 50:
				//Default, for the most of quest
				return GameManager.instance.localeGetTextByKey("txt_quest_" + quest.getType() + "_title").Replace("%s",quest.getSteps().ToString());
			case 21://quest 2x
				return GameManager.instance.localeGetTextByKey("txt_quest_2x_title").Replace("%s",quest.getSteps().ToString()).Replace("%t", "normal");
			case 22:
				return GameManager.instance.localeGetTextByKey("txt_quest_2x_title").Replace("%s",quest.getSteps().ToString()).Replace("%t", "ghost");
			case 23:
				return GameManager.instance.localeGetTextByKey("txt_quest_2x_title").Replace("%s",quest.getSteps().ToString()).Replace("%t", "arcade");
			case 24:
				return GameManager.instance.localeGetTextByKey("txt_quest_2x_title").Replace("%s",quest.getSteps().ToString()).Replace("%t", "rush");
			case 25:
				return GameManager.instance.localeGetTextByKey("txt_quest_2x_title").Replace("%s",quest.getSteps().ToString()).Replace("%t", "shuffle");
			case 31://quest 3x
				return GameManager.instance.localeGetTextByKey("txt_quest_3x_title").Replace("%s",quest.getSteps().ToString()).Replace("%t", "normal");
			case 32:
				return GameManager.instance.localeGetTextByKey("txt_quest_3x_title").Replace("%s",quest.getSteps().ToString()).Replace("%t", "ghost");
			case 33:
				return GameManager.instance.localeGetTextByKey("txt_quest_3x_title").Replace("%s",quest.getSteps().ToString()).Replace("%t", "arcade");
			case 34:
				return GameManager.instance.localeGetTextByKey("txt_quest_3x_title").Replace("%s",quest.getSteps().ToString()).Replace("%t", "rush");
			case 35:
				return GameManager.instance.localeGetTextByKey("txt_quest_3x_title").Replace("%s",quest.getSteps().ToString()).Replace("%t", "shuffle");
			case 41://quest 4x
				return GameManager.instance.localeGetTextByKey("txt_quest_4x_title").Replace("%s",quest.getSteps().ToString()).Replace("%t", "normal");
			case 42:
				return GameManager.instance.localeGetTextByKey("txt_quest_4x_title").Replace("%s",quest.getSteps().ToString()).Replace("%t", "ghost");
			case 43:
				return GameManager.instance.localeGetTextByKey("txt_quest_4x_title").Replace("%s",quest.getSteps().ToString()).Replace("%t", "arcade");
			case 44:
				return GameManager.instance.localeGetTextByKey("txt_quest_4x_title").Replace("%s",quest.getSteps().ToString()).Replace("%t", "rush");
			case 45:
				return GameManager.instance.localeGetTextByKey("txt_quest_4x_title").Replace("%s",quest.getSteps().ToString()).Replace("%t", "shuffle");
			case 51://quest 5x
				return GameManager.instance.localeGetTextByKey("txt_quest_5x_title").Replace("%s",quest.getSteps().ToString()).Replace("%t", GameManager.instance.localeGetTextByKey("txt_powerup_hint"));
			case 52:
				return GameManager.instance.localeGetTextByKey("txt_quest_5x_title").Replace("%s",quest.getSteps().ToString()).Replace("%t", GameManager.instance.localeGetTextByKey("txt_powerup_shuffle"));
			case 53:
				return GameManager.instance.localeGetTextByKey("txt_quest_5x_title").Replace("%s",quest.getSteps().ToString()).Replace("%t", GameManager.instance.localeGetTextByKey("txt_powerup_time"));
            default:
				//Default, for the most of quest
				return GameManager.instance.localeGetTextByKey("txt_quest_" + quest.getType() + "_title").Replace("%s",quest.getSteps().ToString());
        }

    }

    /// <summary>
    /// Same reward parsing as the list rows, formatted as " x 50"; both currency names write the
    /// same field, so the last matching entry wins.
    /// </summary>
    private void setUpRewards()
    {
        string[] rewards = quest.getRewards().Split(';');
        foreach (string reward in rewards)
        {
            if (reward.Contains("softCurrency"))
            {
                string[] value = reward.Split('_');
                questRewardAmount.text = " x " + value[1];

            }

            if (reward.Contains("hardCurrency"))
            {
                string[] value = reward.Split('_');
                questRewardAmount.text = " x " + value[1];
            }
        }
    }

    /// <summary>
    /// Meant to be hooked to the pop-up's show animation, so the grey backdrop appears only once
    /// the pop-up has finished coming in.
    /// </summary>
    public void onInAnimationFinished()
    {
        greyBackground.SetActive(true);
    }

    public void onOutAnimationStarted()
    {
        greyBackground.SetActive(false);
    }

    /// <summary>
    /// GameManager is notified at once, while the panel swap waits for the coroutine, leaving the
    /// claim effect on screen for the delay.
    /// </summary>
    public void onClaimButtonPressed()
    {
        claimEffect.gameObject.SetActive(true);
        GameManager.instance.questsOnQuestClaimed(quest.getQuestID());

        StartCoroutine(afterClaimAnimation(2));
    }

    /// <summary>
    /// After delay seconds (2 from the claim button), replaces both before-claim panels with their
    /// after-claim versions.
    /// </summary>
    IEnumerator afterClaimAnimation(float delay)
    {
        yield return new WaitForSeconds(delay);

        middlePanelBeforeClaim.SetActive(false);
        bottomPanelBeforeClaim.SetActive(false);
        middlePanelAfterClaim.SetActive(true);
        bottomPanelAfterClaim.SetActive(true);

    }
    /// <summary>
    /// Closing goes through the UIManager, looked up by its tag on each press rather than cached.
    /// </summary>
    public void onOKButtonPressed()
    {
        GameObject uiManagerObj = GameObject.FindGameObjectWithTag("UIManager");
        UIManager uiManager = uiManagerObj.GetComponent(typeof(UIManager)) as UIManager;
        uiManager.onTapOnCloseQuestPopUp();
    }

    /// <summary>
    /// The share buttons use the same tag lookup and hand the action to the UIManager.
    /// </summary>
    public void onFacebookButtonClicked() {
        GameObject uiManagerObj = GameObject.FindGameObjectWithTag ("UIManager");
        UIManager uiManager = uiManagerObj.GetComponent (typeof (UIManager)) as UIManager;
        uiManager.onTapOnFacebookShareOnQuestCompleted ();
    }
    public void onTwitterButtonClicked() {
        GameObject uiManagerObj = GameObject.FindGameObjectWithTag ("UIManager");
        UIManager uiManager = uiManagerObj.GetComponent (typeof (UIManager)) as UIManager;
        uiManager.onTapOnTwitterShareOnQuestCompleted ();
    }
}
