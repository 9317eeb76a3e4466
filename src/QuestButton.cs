/*
 * Drives one row of the quest list, showing a Quest in one of three looks: locked placeholder
 * (null quest), in progress or claimable, and already claimed. setUp picks the look from the
 * quest's progress, its steps and the completed flag. It swaps sprites loaded from Resources,
 * toggles child objects, builds a localized title and, for claimed quests, shows the reward
 * amount. A tap goes through onQuestClaimed: a null quest opens the info screen through the
 * UIManager, while a claimable quest is reported to GameManager by ID. setUp then runs again in
 * the claimed look, with no show animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DoozyUI;
using UnityEngine.UI;
using TMPro;

public class QuestButton : MonoBehaviour
{
	public UIElement questButtonUIElement;
	public Image buttonBackground;
	public UIButton questButton;
	public TextMeshProUGUI questTitle;
	public TextMeshProUGUI questProgress;
	public TextMeshProUGUI questCompleteTitle;
	public Image questNumberImage;
	public TextMeshProUGUI questNumber;
	public Image emptyBar;
	public Image completedBar;
	public GameObject buttonNotYet;
	public GameObject buttonClaim;
	public GameObject panelReward;
	public Image panelRewardIconType;
	public TextMeshProUGUI panelRewardAmount;

    /// <summary>
    /// Null marks the placeholder button that has no quest yet; onQuestClaimed checks this to send
    /// the tap to the info screen instead of claiming.
    /// </summary>
    Quest quest;
    /// <summary>
    /// Set only by a non-null setUp; once true, onQuestClaimed refuses to claim again, so a quest
    /// is reported to GameManager at most once per button setup.
    /// </summary>
    bool completed=false;

    /// <summary>
    /// The completed argument takes priority over progress: a completed quest gets the claimed look
    /// even though its progress also meets its steps.
    /// </summary>
    public void setUp(Quest questParam,float startAnimationDelay,bool completedParam)
    {
        //Special case, null quests means the questButton is still not yet available
        if (questParam == null)
        {
            // The placeholder keeps quest null and skips every visual change, and it starts the
            // show animation whatever the delay's sign, unlike the check at the end of this
            // method.
            quest = questParam;
            StartCoroutine(runStartAnimation(startAnimationDelay));
            return;
        }

        quest = questParam;
        completed = completedParam;

        // Claimed look: both progress bars and both claim-state child objects are hidden, and only
        // the reward panel and the completed title stay visible.
        if (completed)
        {
            buttonBackground.sprite = Resources.Load<Sprite>("Sprites/Icons/img_quest_done");
            questTitle.gameObject.SetActive(false);
            questCompleteTitle.gameObject.SetActive(true);
            questCompleteTitle.text = setUpQuestTextTitle();
            questNumberImage.sprite = Resources.Load<Sprite>("Sprites/Icons/img_quest_number_yellow");
            questNumber.text = quest.getPosition().ToString();
            // Unity Color takes RGBA components in the 0 to 1 range, so this is a dark blue number
            // on the yellow badge.
            questNumber.color = new Color(0.122f,0.157f,0.467f,1f);
            emptyBar.gameObject.SetActive(false);
            completedBar.gameObject.SetActive(false);
            buttonNotYet.gameObject.SetActive(false);
            buttonClaim.gameObject.SetActive(false); 
            panelReward.SetActive(true);
            setUpRewards();

            //Quest screen claims, not quest pop up
            questButton.allowMultipleClicks = true;
            // The button stays disabled in the claimed look, so a claimed quest cannot be tapped
            // again.
            questButton.DisableButton();
            
        }
        else
        {
            questCompleteTitle.gameObject.SetActive(false);

            //Setup questButton title
            questTitle.text = setUpQuestTextTitle();

            //Setup questButton position
            questNumber.text = questParam.getPosition().ToString();

            // Multiplying by 1f forces float division; progress 3 and steps 5 give 0.6, progress 7
            // and steps 5 give 1.4.
            float completionPercentage = questParam.getProgress() * 1f / (questParam.getSteps() * 1f);

            // Claimable look. The progress text uses steps on both sides, so an over-count such as
            // 7 of 5 still reads "5/5".
            if (completionPercentage >= 1f)
            {
                //Setup questButton sprites, questNumber color and bar sprites
                buttonBackground.sprite = Resources.Load<Sprite>("Sprites/Icons/img_quest_claimed");
                questNumberImage.sprite = Resources.Load<Sprite>("Sprites/Icons/img_quest_number_white_pushed");
                emptyBar.gameObject.SetActive(false);

                //Setup text progress
                questProgress.text = quest.getSteps().ToString() + "/" + quest.getSteps().ToString();

                //Setup quest button for claimByButton
                buttonNotYet.gameObject.SetActive(false);
                // Only the claimable look allows a single click and enables the button, the one
                // state where a tap leads to a claim.
                questButton.allowMultipleClicks = false;

                questButton.EnableButton();
            }
            else
            {
                buttonBackground.sprite = Resources.Load<Sprite>("Sprites/Icons/img_quest_available");
                questNumberImage.sprite = Resources.Load<Sprite>("Sprites/Icons/img_quest_number_white_top");
                completedBar.gameObject.SetActive(false);
                // The scrollbar's handle size is a 0 to 1 fraction, so the ratio fills the bar
                // directly; 3 of 5 fills 60 percent.
                emptyBar.GetComponent<Scrollbar>().size = completionPercentage;
                
                //Setup text progress
                questProgress.text = quest.getProgress().ToString() + "/" + quest.getSteps().ToString();

                //Setup quest button for claimByButton
                buttonClaim.gameObject.SetActive(false);
                questButton.allowMultipleClicks = true;

                questButton.DisableButton();
            }

            // The reward panel appears only in the claimed look.
            panelReward.SetActive(false);
        }

        // A negative delay skips the hide and show animation; onQuestClaimed passes -1 so the row
        // changes look in place.
        if (startAnimationDelay >= 0)
        {
            StartCoroutine(runStartAnimation(startAnimationDelay));
        }
    }

    private string setUpQuestTextTitle()
    {
        // The type picks a locale key. %s is replaced by the step count, and for the 2x to 5x
        // families %t is replaced by a mode word or a power-up name. Types with no case use the
        // same per-type key as the first group.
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
			// Types 21 to 45 group by tens into the 2x, 3x and 4x keys, and the last digit picks
			// the literal mode word; for example, type 23 with 4 steps uses txt_quest_2x_title
			// with "4" and "arcade".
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
			// For the 5x family, the %t text is itself localized, taken from a power-up key chosen
			// by the last digit (51 to 57).
			case 51://quest 5x
				return GameManager.instance.localeGetTextByKey("txt_quest_5x_title").Replace("%s",quest.getSteps().ToString()).Replace("%t", GameManager.instance.localeGetTextByKey("txt_powerup_letterHint"));
			case 52:
				return GameManager.instance.localeGetTextByKey("txt_quest_5x_title").Replace("%s",quest.getSteps().ToString()).Replace("%t", GameManager.instance.localeGetTextByKey("txt_powerup_wordHint"));
			case 53:
				return GameManager.instance.localeGetTextByKey("txt_quest_5x_title").Replace("%s",quest.getSteps().ToString()).Replace("%t", GameManager.instance.localeGetTextByKey("txt_powerup_shuffle"));
			case 54:
				return GameManager.instance.localeGetTextByKey("txt_quest_5x_title").Replace("%s",quest.getSteps().ToString()).Replace("%t", GameManager.instance.localeGetTextByKey("txt_powerup_ghostbuster"));
			case 55:
				return GameManager.instance.localeGetTextByKey("txt_quest_5x_title").Replace("%s",quest.getSteps().ToString()).Replace("%t", GameManager.instance.localeGetTextByKey("txt_powerup_freeze"));
			case 56:
				return GameManager.instance.localeGetTextByKey("txt_quest_5x_title").Replace("%s",quest.getSteps().ToString()).Replace("%t", GameManager.instance.localeGetTextByKey("txt_powerup_catchem"));
			case 57:
				return GameManager.instance.localeGetTextByKey("txt_quest_5x_title").Replace("%s",quest.getSteps().ToString()).Replace("%t", GameManager.instance.localeGetTextByKey("txt_powerup_showup"));
			default:
				return GameManager.instance.localeGetTextByKey("txt_quest_" + quest.getType() + "_title").Replace("%s",quest.getSteps().ToString());
        }

    }

    private void setUpRewards()
    {
        // Rewards are held ';'-separated, each as name_amount (Quest.setQuest turns stored '_'
        // back into ';' and '-' into '_'), so "softCurrency_50" shows "50".
        string[] rewards = quest.getRewards().Split(';');
        foreach (string reward in rewards)
        {
            // Both branches write the same text and icon, so when several entries match, the last
            // one in the list is shown; entries matching neither name, including an empty one
            // after a trailing ';', are skipped.
            if (reward.Contains("softCurrency"))
            {
                string[] value = reward.Split('_');
                panelRewardAmount.text = value[1];
                panelRewardIconType.sprite = Resources.Load<Sprite>("Sprites/img_worchy_65_right_filled");
                
            }

            if (reward.Contains("hardCurrency"))
            {
                string[] value = reward.Split('_');
                panelRewardAmount.text = value[1];
                panelRewardIconType.sprite = Resources.Load<Sprite>("Sprites/Icons/img_coins_70");
            }
        }
    }

    /// <summary>
    /// Hides the element, waits the given number of seconds, then shows it again, so buttons given
    /// different delays appear one after another.
    /// </summary>
    private IEnumerator runStartAnimation(float delay)
    {
        questButtonUIElement.Hide(true);
        yield return new WaitForSeconds(delay);
        //Play show animation
        questButtonUIElement.Show(false);
    }

    public void onQuestClaimed()
    {
        //If quest  is null, this is the "-info" un-claimable quest button
        if(quest == null)
        {
            UIManager uiManager = GameObject.FindGameObjectWithTag("UIManager").GetComponent(typeof(UIManager)) as UIManager;
            uiManager.onTapOnQuestInfo();
            return;
        }
      
        // Claims only an unclaimed quest whose progress has reached its steps; taps in any other
        // state do nothing.
        if (!completed && quest.getProgress() >= quest.getSteps())
        {
            GameManager.instance.questsOnQuestClaimed(quest.getQuestID());
            // Redraws this row in the claimed look without the show animation, which also sets
            // completed and blocks a second claim.
            setUp(quest, -1, true);
        }
    }
}
