/*
 * Tracks quests through three stages: a master list filled by addQuest or addQuestFromServer, an
 * unlocked list whose progress the process* event handlers advance, and a completed list reached
 * through onRewardClaimed. initQuests must run after all quests are added, because it sorts the
 * master list by position and rebuilds the other two lists from the progression data held by
 * GameManager. At most one new quest unlocks per UTC day (or every 10 seconds on the debug
 * platform), and it is the next quest by position after the last one unlocked. Each progress
 * change is written back through GameManager.progressionAddQuestToProgression, and newly completed
 * quests are reported through questsOnQuestCompleted.
 */
using Firebase;
using Firebase.Analytics;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class QuestController {

	/// <summary>
	/// Every known quest. After initQuests it is in position order, and that order decides which
	/// quest unlocks next.
	/// </summary>
	private List<Quest> quests;
	/// <summary>
	/// Quests in play, whose progress the process* handlers advance. A quest leaves this list when
	/// its reward is claimed.
	/// </summary>
	private List<Quest> unlockedQuests;
	/// <summary>
	/// Quests whose reward has been claimed. On load their progress is set to their full step
	/// count.
	/// </summary>
	private List<Quest> completedQuests;
	/// <summary>
	/// UTC time of the last unlock, compared with the current time to decide whether the next quest
	/// is due.
	/// </summary>
	private DateTime lastUnlockedDate;
	/// <summary>
	/// ID of the most recently unlocked quest. The next unlock is the quest right after it in the
	/// master list.
	/// </summary>
	private int lastUnlockedQuestID;

    public QuestController() {

		quests = new List<Quest>();
		unlockedQuests = new List<Quest>();
		completedQuests = new List<Quest>();

	}

	/// <summary>
	/// Null is ignored, and no duplicate-ID check is made here, unlike in addQuestFromServer.
	/// </summary>
	public void addQuest(Quest q) {

        if (q != null) {

			quests.Add(q);

		}

	}

    /// <summary>
    /// Merges a quest received from the server by matching its ID, and saves the result to
    /// PlayerPrefs.
    /// </summary>
    public void addQuestFromServer(Quest q) {

		bool questIsPresent = false;

		if(q != null) {

			foreach (Quest storedQuest in quests) {

                if (storedQuest.getQuestID() == q.getQuestID()) {

					// Copies the server data into the existing object through its string form, so
					// references already held in the unlocked or completed lists see the update.
					storedQuest.setQuest(q.questToString());
					storedQuest.saveQuestToPlayerPrefs();

					questIsPresent = true;

					break;

				}

			}

			if(!questIsPresent) {

				// A new quest is appended at the end and only reaches its position-sorted place
				// when initQuests sorts the list.
				quests.Add(q);
				q.saveQuestToPlayerPrefs();

			}

		}

    }

	/// <summary>
	/// Rebuilds the unlocked and completed lists from saved progression. Call it once, after every
	/// quest is added, because it appends to those lists without clearing them.
	/// </summary>
	public void initQuests() {

		// The sort must come first, because quests[0] below and the next-unlock search in
		// checkForUnlockingNewQuest both depend on position order.
		quests.Sort(delegate(Quest x, Quest y){
			return x.getPosition().CompareTo(y.getPosition());
		});

		// Saved IDs are strings. Below they are matched against each quest ID formatted to five
		// digits.
		List<string> listOfQuestClaimed = GameManager.instance.progressionGetListOfQuestWithClaimedReward();
        List<string> listOfQuestProgression = GameManager.instance.progressionGetListOfQuestWithProgressionAndNotClaimedReward();

        lastUnlockedDate = GameManager.instance.progressionGetLastUnlockDateOfAQuest();
        lastUnlockedQuestID = GameManager.instance.progressionGetLastUnlockIDOfAQuest();

        // A missing unlock date means a first run, so the lowest-position quest is unlocked with
        // zero progress and recorded. This reads quests[0], so at least one quest must have been
        // added.
        if(lastUnlockedDate == DateTime.MinValue) {

			lastUnlockedDate = DateTime.UtcNow;
			lastUnlockedQuestID = quests[0].getQuestID();

			quests[0].setProgress(0);

			unlockedQuests.Add(quests[0]);
            GameManager.instance.progressionAddQuestToProgression(quests[0].getQuestID(), 0, false, false);

		}

		// Claimed quests go straight to completed with their progress at the full step count.
		// Saved IDs that match no quest are skipped.
		foreach (string id in listOfQuestClaimed) {

            foreach (Quest q in quests) {

				// The "00000" format pads the ID with zeros, so quest 42 matches the saved string
				// "00042" but not "42".
				if(q.getQuestID().ToString("00000") == id) {

					q.setProgress(q.getSteps());
					completedQuests.Add(q);

					break;

				}

            }

		}

        // This runs before the in-progress quests below are added, so its progress refresh covers
        // only a quest the first-run branch unlocked. Any newly unlocked quest is appended ahead
        // of them, and the sorts at the end restore position order.
        checkForUnlockingNewQuest();

        foreach (string id in listOfQuestProgression) {

            foreach (Quest q in quests) {

                if (q.getQuestID().ToString("00000") == id) {

					// Progress is taken from the saved value for each quest and may be partial.
					q.setProgress(GameManager.instance.progressionGetProgressOfQuest(q.getQuestID()));
	
					unlockedQuests.Add(q);
                   
                    break;

                }

            }

        }

		// Both lists are sorted back into position order, because the loops above append in the
		// order of the saved ID lists.
		unlockedQuests.Sort(delegate (Quest x, Quest y) {
			return x.getPosition().CompareTo(y.getPosition());
		});

		completedQuests.Sort(delegate (Quest x, Quest y) {
			return x.getPosition().CompareTo(y.getPosition());
		});

	}

    /// <summary>
    /// Moves the unlocked quest with this ID to the completed list, records it, and returns its
    /// reward string. An ID that is not in the unlocked list leaves both lists' contents unchanged
    /// and returns an empty string.
    /// </summary>
    public string onRewardClaimed(int questID)
    {
        // A new list is built instead of removing items inside the foreach, since removing from a
        // List while enumerating it throws.
        List<Quest> updatedUnclockedQuests = new List<Quest>();
        string reward = string.Empty;

        foreach (Quest q in unlockedQuests)
        {

            if (q.getQuestID() == questID)
            {

                completedQuests.Add(q);
                
                reward = q.getRewards();

                // The last argument is true here and false in every other call to this method in
                // this class.
                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), true);

            }
            else
            {

                updatedUnclockedQuests.Add(q);

            }

        }

        unlockedQuests = updatedUnclockedQuests;
        unlockedQuests.Sort(delegate (Quest x, Quest y) {
            return x.getPosition().CompareTo(y.getPosition());
        });

        completedQuests.Sort(delegate (Quest x, Quest y) {
            return x.getPosition().CompareTo(y.getPosition());
        });

        return reward;

    }

    /// <summary>
    /// Returns the internal list itself rather than a copy.
    /// </summary>
    public List<Quest> getListOfQuests() {

		return quests;

	}

	public List<Quest> getListOfUnlockedQuests() {

		// Checking first means a day change (or the debug interval) unlocks the next quest before
		// callers see the list.
		checkForUnlockingNewQuest();

		return unlockedQuests;

    }

	public List<Quest> getListOfCompletedQuests() {

		return completedQuests;

    }

	/// <summary>
	/// Searches only unlocked quests, so a locked or already completed quest gives null.
	/// </summary>
	public Quest getQuestByID(int questID) {

		foreach (Quest q in unlockedQuests) {

			if(q.getQuestID() == questID) {

				return q;

			}

		}

		return null;

    }

    /// <summary>
    /// Applies one finished level to every unlocked quest according to its type code, then saves
    /// each quest's progress whether or not it changed.
    /// </summary>
    public void processLevelResult(Level.LevelType type, bool completed, bool hiddenObjectFound, int wordsFound, int softCurrencyAwarded) {

        // Any due quest is unlocked first, so a quest unlocked now also counts this level.
        checkForUnlockingNewQuest();

        foreach (Quest q in unlockedQuests) {

            // Codes 20–25 count levels played (any level, or one level type), 30–35 count
            // completed levels in the same way, and 40–45 count completed levels where the hidden
            // object was found. Code 0 adds words found, 1 counts hidden-object finds, and 3 adds
            // soft currency awarded. Codes not listed change nothing.
            switch (q.getType()) {

                case 0:
                    if (!hiddenObjectFound) {

                        q.incrementProgress(wordsFound);

                    } else {

                        q.incrementProgress(wordsFound);

                    }
                    
                    break;

                case 1:
                    if (hiddenObjectFound) {
                        q.incrementProgress(1);
                    }

                    break;
                    
                case 3:

                    q.incrementProgress(softCurrencyAwarded);

                    break;

                case 20:

                    q.incrementProgress(1);

                    break;

                case 21:

                    // For example, a code 21 quest gains 1 for a normal level whether or not it
                    // was completed, while code 31 also needs completed to be true.
                    if(type == Level.LevelType.normal) {

                        q.incrementProgress(1);

                    }

                    break;

                case 22:

                    if (type == Level.LevelType.manyBoards) {

                        q.incrementProgress(1);

                    }

                    break;

                case 23:

                    if (type == Level.LevelType.arcade) {

                        q.incrementProgress(1);

                    }

                    break;

                case 24:

                    if (type == Level.LevelType.rush) {

                        q.incrementProgress(1);

                    }

                    break;

                case 25:

                    if (type == Level.LevelType.shuffle) {

                        q.incrementProgress(1);

                    }

                    break;

                case 30:

                    if (completed) {

                        q.incrementProgress(1);

                    }

                    break;

                case 31:

                    if (type == Level.LevelType.normal && completed) {

                        q.incrementProgress(1);

                    }

                    break;

                case 32:

                    if (type == Level.LevelType.manyBoards && completed) {

                        q.incrementProgress(1);

                    }

                    break;

                case 33:

                    if (type == Level.LevelType.arcade && completed) {

                        q.incrementProgress(1);

                    }

                    break;

                case 34:

                    if (type == Level.LevelType.rush && completed) {

                        q.incrementProgress(1);

                    }

                    break;

                case 35:

                    if (type == Level.LevelType.shuffle && completed) {

                        q.incrementProgress(1);

                    }

                    break;

                case 40:

                    if (completed && hiddenObjectFound) {

                        q.incrementProgress(1);

                    }

                    break;

                case 41:

                    if (type == Level.LevelType.normal && completed && hiddenObjectFound) {

                        q.incrementProgress(1);

                    }

                    break;

                case 42:

                    if (type == Level.LevelType.manyBoards && completed && hiddenObjectFound) {

                        q.incrementProgress(1);

                    }

                    break;

                case 43:

                    if (type == Level.LevelType.arcade && completed && hiddenObjectFound) {

                        q.incrementProgress(1);

                    }

                    break;

                case 44:

                    if (type == Level.LevelType.rush && completed && hiddenObjectFound) {

                        q.incrementProgress(1);

                    }

                    break;

                case 45:

                    if (type == Level.LevelType.shuffle && completed && hiddenObjectFound) {

                        q.incrementProgress(1);

                    }

                    break;

                default:

                    break;


            }

            // Every unlocked quest is saved after each level, with the last argument false.
            GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);

            // GameManager is notified only when the quest reports it has newly reached completion.
            if(q.isQuestNewlyCompleted()) {
                GameManager.instance.questsOnQuestCompleted(q);
            }

        }

    }

    /// <summary>
    /// Adds the amount used: code 50 counts every power-up type, and codes 51–53 count only letter
    /// hints, word hints or shuffles. Unlike processLevelResult, this does not check for a due
    /// unlock first.
    /// </summary>
    public void processPowerUp(PowerUp.PowerUpType type, int amount) {

        foreach (Quest q in unlockedQuests) {

            switch (q.getType()) {

                case 50:

                    q.incrementProgress(amount);

                    break;

                case 51:

                    if(type == PowerUp.PowerUpType.letterHint) {

                        q.incrementProgress(amount);

                    }

                    break;

                case 52:

                    if (type == PowerUp.PowerUpType.wordHint) {

                        q.incrementProgress(amount);

                    }

                    break;

                case 53:

                    if (type == PowerUp.PowerUpType.shuffle) {

                        q.incrementProgress(amount);

                    }

                    break;

            }

            // As in processLevelResult, each unlocked quest is saved whatever its code.
            GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);

            if (q.isQuestNewlyCompleted()) {
                GameManager.instance.questsOnQuestCompleted(q);
            }

        }

    }

    /// <summary>
    /// Advances code 2 quests by one. Only those quests are saved, but every unlocked quest is
    /// checked for new completion. The handlers below follow the same pattern, each with its own
    /// code.
    /// </summary>
    public void processShapeUnlocked() {

        foreach (Quest q in unlockedQuests) {

            if (q.getType() == 2) {

                q.incrementProgress(1);

                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);

            }

            if (q.isQuestNewlyCompleted()) {
                GameManager.instance.questsOnQuestCompleted(q);
            }

        }

    }

    /// <summary>
    /// Same pattern as processShapeUnlocked, for code 4.
    /// </summary>
    public void processPackUnlocked() {

        foreach (Quest q in unlockedQuests) {

            if (q.getType() == 4) {

                q.incrementProgress(1);

                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);

            }

            if (q.isQuestNewlyCompleted()) {
                GameManager.instance.questsOnQuestCompleted(q);
            }

        }

    }

    /// <summary>
    /// Same pattern, for code 5.
    /// </summary>
    public void processVideoAdWatched() {

        foreach (Quest q in unlockedQuests) {

            if (q.getType() == 5) {

                q.incrementProgress(1);

                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);

            }

            if (q.isQuestNewlyCompleted()) {
                GameManager.instance.questsOnQuestCompleted(q);
            }

        }

    }

    /// <summary>
    /// Same pattern, for code 6.
    /// </summary>
    public void processRouletteUsed() {

        foreach (Quest q in unlockedQuests) {

            if (q.getType() == 6) {

                q.incrementProgress(1);

                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);

            }

            if (q.isQuestNewlyCompleted()) {
                GameManager.instance.questsOnQuestCompleted(q);
            }

        }

    }

    /// <summary>
    /// Same pattern, for code 7.
    /// </summary>
    public void processPurchasedSomething() {

        foreach (Quest q in unlockedQuests) {

            if (q.getType() == 7) {

                q.incrementProgress(1);

                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);

            }

            if (q.isQuestNewlyCompleted()) {
                GameManager.instance.questsOnQuestCompleted(q);
            }

        }

    }

    /// <summary>
    /// Same pattern, for code 8.
    /// </summary>
    public void processVisitToHelp() {

        foreach (Quest q in unlockedQuests) {

            if (q.getType() == 8) {

                q.incrementProgress(1);

                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);

            }

            if (q.isQuestNewlyCompleted()) {
                GameManager.instance.questsOnQuestCompleted(q);
            }

        }

    }

    /// <summary>
    /// Same pattern, for code 9.
    /// </summary>
    public void processEnableDisableAudio() {

        foreach (Quest q in unlockedQuests) {

            if (q.getType() == 9) {

                q.incrementProgress(1);

                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);

            }

            if (q.isQuestNewlyCompleted()) {
                GameManager.instance.questsOnQuestCompleted(q);
            }

        }

    }

    /// <summary>
    /// Same pattern, for code 10.
    /// </summary>
    public void processChangeLanguage() {

        foreach (Quest q in unlockedQuests) {

            if (q.getType() == 10) {

                q.incrementProgress(1);

                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);

            }

            if (q.isQuestNewlyCompleted()) {
                GameManager.instance.questsOnQuestCompleted(q);
            }

        }

    }

    /// <summary>
    /// Same pattern, for code 11.
    /// </summary>
    public void processVisitGameCenterLink() {

        foreach (Quest q in unlockedQuests) {

            if (q.getType() == 11) {

                q.incrementProgress(1);

                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);

            }

            if (q.isQuestNewlyCompleted()) {
                GameManager.instance.questsOnQuestCompleted(q);
            }

        }

    }

    /// <summary>
    /// Same pattern, for code 12.
    /// </summary>
    public void processVisitFacebookPage() {

        foreach (Quest q in unlockedQuests) {

            if (q.getType() == 12) {

                q.incrementProgress(1);

                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);

            }

            if (q.isQuestNewlyCompleted()) {
                GameManager.instance.questsOnQuestCompleted(q);
            }

        }

    }

    /// <summary>
    /// Same pattern, for code 13.
    /// </summary>
    public void processVisitTwitterPage() {

        foreach (Quest q in unlockedQuests) {

            if (q.getType() == 13) {

                q.incrementProgress(1);

                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);

            }

            if (q.isQuestNewlyCompleted()) {
                GameManager.instance.questsOnQuestCompleted(q);
            }

        }

    }

    /// <summary>
    /// Same pattern, for code 14.
    /// </summary>
    public void processVisitInstagramPage() {

        foreach (Quest q in unlockedQuests) {

            if (q.getType() == 14) {

                q.incrementProgress(1);

                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);

            }

            if (q.isQuestNewlyCompleted()) {
                GameManager.instance.questsOnQuestCompleted(q);
            }

        }

    }

    /// <summary>
    /// Same pattern, for code 15.
    /// </summary>
    public void processShareOnSocialNetworks() {

        foreach (Quest q in unlockedQuests) {

            if (q.getType() == 15) {

                q.incrementProgress(1);

                GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), q.getProgress(), q.isQuestCompleted(), false);

            }

            if (q.isQuestNewlyCompleted()) {
                GameManager.instance.questsOnQuestCompleted(q);
            }

        }

    }

    /// <summary>
    /// Unlocks at most one quest when one is due: on the debug platform after 10 seconds, otherwise
    /// when the current UTC date differs from the date of the last unlock.
    /// </summary>
    private void checkForUnlockingNewQuest() {

        if(GameManager.PLATFORM == "debug") {

            if ((DateTime.UtcNow - lastUnlockedDate).TotalSeconds >= 10) {

                // The timestamp moves forward even when no further quest exists, so the check
                // stays quiet until the next interval.
                lastUnlockedDate = DateTime.UtcNow;
                GameManager.instance.progressionResetProgresseionOfUnlockedQuest();
                foreach (Quest q in unlockedQuests) {
                    q.setProgress(GameManager.instance.progressionGetProgressOfQuest(q.getQuestID()));
                }

                bool isGoingToBeUnlocked = false;

                // Finds the last unlocked ID, then unlocks the quest after it. With IDs 5, 9 and
                // 12 in position order and a last ID of 9, quest 12 is unlocked and becomes the
                // last ID. If 12 was already last, or the ID is not found, nothing unlocks.
                foreach (Quest q in quests) {

                    if (isGoingToBeUnlocked) {

                        lastUnlockedQuestID = q.getQuestID();
                        q.setProgress(0);

                        unlockedQuests.Add(q);
                        GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), 0, false, false);

                        break;

                    }

                    if (q.getQuestID() == lastUnlockedQuestID) {

                        isGoingToBeUnlocked = true;

                    }

                }

            }

        } else {

            // Only dates are compared, so an unlock at 23:59 UTC can be followed by another one a
            // minute later.
            if (lastUnlockedDate.Date != DateTime.UtcNow.Date) {

                lastUnlockedDate = DateTime.UtcNow;
                // Saved progress of unlocked quests is reset before the new quest is added, and the
                // quests in memory take it up, so the next save does not write the old progress back.
                GameManager.instance.progressionResetProgresseionOfUnlockedQuest();
                foreach (Quest q in unlockedQuests) {
                    q.setProgress(GameManager.instance.progressionGetProgressOfQuest(q.getQuestID()));
                }

                bool isGoingToBeUnlocked = false;

                // Same next-quest search as in the debug branch.
                foreach (Quest q in quests) {

                    if (isGoingToBeUnlocked) {

                        lastUnlockedQuestID = q.getQuestID();
                        q.setProgress(0);

                        unlockedQuests.Add(q);
                        GameManager.instance.progressionAddQuestToProgression(q.getQuestID(), 0, false, false);

                        break;

                    }

                    if (q.getQuestID() == lastUnlockedQuestID) {

                        isGoingToBeUnlocked = true;

                    }

                }

            }

        }

    }


}
