/*
 * Keeps the player's progress in memory and mirrors each change to ZPlayerPrefs as
 * semicolon-separated strings. It holds finished levels grouped by pack, unlocked packs, unlocked
 * shapes and quests. Levels have one key per language and level ID, quests one key per quest ID,
 * and packs and shapes each have one appended list string per language. The loaders depend on each
 * other: packs are derived from loaded levels, then gaps are back-filled through
 * loadVerifyLevelsAndPacks, and shapes are checked against both packs and levels. Every level
 * lookup goes through the pack key, which is the level ID divided by 1000.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using UnityEngine.UI;

public class Progression {
	
	/// <summary>
	/// One saved level record. saveToString writes the ID as five digits, then the best time, the
	/// image ID and the two flags as 0 or 1, in the same order the loaders parse. For example,
	/// level 2007 with time 45, image "a_b", completed and no hidden object gives
	/// "02007;45;a_b;1;0".
	/// </summary>
	private class progressionLevel {
		public int levelID;
		public int bestTime;
		public string imageID;
		public bool softCurrencyStatusLevelComplete;
		public bool softCurrencyStatusFoundHiddenObject;

		public progressionLevel(int lev, int time, string image, bool softCurrencyStatusLevelCompleteAux, bool softCurrencyStatusFoundHiddenObjectAux) {
			levelID = lev;
			bestTime = time;
			imageID = image;
			softCurrencyStatusLevelComplete = softCurrencyStatusLevelCompleteAux;
			softCurrencyStatusFoundHiddenObject = softCurrencyStatusFoundHiddenObjectAux;
		}

		public string saveToString() {
			return levelID.ToString ("00000") + ";" + bestTime.ToString () + ";" + imageID + ";" + Convert.ToInt32(softCurrencyStatusLevelComplete).ToString() + ";" + Convert.ToInt32(softCurrencyStatusFoundHiddenObject).ToString();
		}
	}

	/// <summary>
	/// One saved quest record. The unlock date round-trips through the fixed yyyyMMddHHmmss pattern
	/// with the invariant culture, so the stored text does not depend on the device locale.
	/// </summary>
	private class progressionQuest {
		public int questID;
		public int progress;
		public DateTime dateUnlock;
		public bool progressCompleted;
		public bool rewardClaimed;
		
		public progressionQuest(int questIDParam, int progressParam, string dateUnlockParam, bool progressCompletedParam, bool rewardClaimedParam) {
			questID = questIDParam;
			progress = progressParam;
			dateUnlock = DateTime.ParseExact(dateUnlockParam, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
			progressCompleted = progressCompletedParam;
			rewardClaimed = rewardClaimedParam;
		}
		
		public string saveToString() {
			return questID.ToString ("00000") + ";" + progress.ToString () + ";" + dateUnlock.ToString ("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + ";" + Convert.ToInt32(progressCompleted).ToString () + ";" + Convert.ToInt32(rewardClaimed).ToString ();
		}
	}
	
	/// <summary>
	/// Pack IDs are kept as two-digit strings such as "03", matching how they are appended to prefs
	/// and compared in isPackUnlocked.
	/// </summary>
	private List<string> packs;
	/// <summary>
	/// Keyed by pack number, which is the level ID divided by 1000; for example, level 3012 sits in
	/// the list under key 3.
	/// </summary>
	private Dictionary<int, List<progressionLevel>> levels;
	private List<string> shapes;
	private List<progressionQuest> quests;
	
	public Progression() {
		packs = new List<string> ();
		levels = new Dictionary<int, List<progressionLevel>> ();
		shapes = new List<string> ();
		quests = new List<progressionQuest> ();
	}
	
	public void loadLevelsProgressionFromPlayerPrefs() {
		string language = GameManager.instance.settingGetLanguage ();
		foreach(Pack pack in GameManager.instance.packGetPacks()) { 
			foreach (Level level in pack.getLevels ()) {
				if (level == null)
					continue;
				// The key includes the current language, so each language keeps separate level
				// progress; levels without a key are simply unplayed.
				if(!ZPlayerPrefs.HasKey ("progression_"+language+"_"+level.getLevelID ().ToString("00000")))
					continue;
				
				string[] data = ZPlayerPrefs.GetString ("progression_"+language+"_"+level.getLevelID ().ToString("00000")).Split(';');
				try {
				// A record with fewer than five fields throws IndexOutOfRangeException and is
				// logged and skipped, leaving that level unplayed.
				progressionLevel lev = new progressionLevel (int.Parse(data[0]), int.Parse(data[1]), data[2], (int.Parse(data[3]) == 1), (int.Parse(data[4]) == 1));
				
				if (levels.ContainsKey(lev.levelID / 1000)) {
					levels [lev.levelID / 1000].Add (lev);
				} else {
					List<progressionLevel> aux = new List<progressionLevel>();
					aux.Add(lev);
					levels.Add (lev.levelID / 1000, aux);
				}
				} catch(IndexOutOfRangeException e) {
					GameManager.instance.debugEvents("Exception when writting progression from prefs: Out of Index");
					Fabric.Crashlytics.Crashlytics.RecordCustomException("progression", "readErrorInLevels", "readErrorInLevels");
				}
			}
		}
	}
	
	public void loadPacksProgressionFromPlayerPrefs() {
		string language = GameManager.instance.settingGetLanguage ();
		if (ZPlayerPrefs.HasKey ("progressionPacksList_"+language)) {
			// The stored list ends with a semicolon, as in "01;02;", so the split yields a
			// trailing empty entry that the next check drops. Duplicate entries are not added
			// twice.
			string[] packsAux = ZPlayerPrefs.GetString ("progressionPacksList_"+language).Split (';');
			foreach (string str in packsAux) {
				if (str == string.Empty)
					continue;
				
				if (!packs.Contains (str)) {
					packs.Add (str);
				}
			}
		}
		
		// Any pack holding level progress counts as unlocked even if it is missing from the saved
		// list; addPackToProgression also appends it to prefs.
		foreach (int key in levels.Keys) {
			if (!packs.Contains (key.ToString("00"))) {
				addPackToProgression(key.ToString("00"));
			}
		}

		loadVerifyLevelsAndPacks ();
	}

	/// <summary>
	/// Walks packs and levels from last to first position; from the furthest pack with saved
	/// progress, every level before a played one that has no save is filled in as completed, so
	/// earlier gaps are closed. The arcade level is left out.
	/// </summary>
	private void loadVerifyLevelsAndPacks() {
		List<Pack> packsList = GameManager.instance.packGetPacks ();
		// Packs are sorted by position and reversed, so the walk starts at the furthest pack.
		packsList.Sort ((Pack x, Pack y) => {
			return x.getPosition().CompareTo(y.getPosition());
		});
		packsList.Reverse ();
		
		string language = GameManager.instance.settingGetLanguage ();
		// Stays -1 until the first pack in that walk with saved levels; from then on every pack
		// reached, which sits at an earlier position, is checked.
		int startPack = -1;

		foreach(Pack pack in packsList) {
			if (levels.ContainsKey(pack.getPackID()) && startPack == -1)
				startPack = pack.getPackID();

			if (startPack != -1) {
				List<Level> levelsaux = pack.getLevels();
				
				levelsaux.Sort ((Level x, Level y) => {
					return x.getPosition().CompareTo(y.getPosition());
				});
				levelsaux.Reverse ();

				bool keepAdding = true;
				// In the starting pack, levels past the last played one must not be filled, so
				// filling begins only after a saved level is met. Earlier packs fill every unsaved
				// level. For example, with positions 1 to 5 and saves at 1 and 3, the walk skips 5
				// and 4, turns filling on at 3 and fills 2.
				if (startPack == pack.getPackID()) {
					keepAdding = false;
				}

				foreach (Level level in levelsaux) {
					if (level.getTypeBoard() == Level.LevelType.arcade)
						continue;
					if(ZPlayerPrefs.HasKey ("progression_"+language+"_"+level.getLevelID ().ToString("00000"))) {
						if(!keepAdding)
							keepAdding = true;
					} else {
						if (keepAdding) {
							// Filled levels are saved with both soft-currency flags set, and each
							// one also sends an analytics error event naming the level.
							addLevelToProgression(level.getLevelID(), 999, "99999", true, true);
							GameManager.instance.submitGoogleAnalytics(false, "error", "progression", "level not added at "+level.getLevelID ().ToString("00000"), 1);
						}
					}
				}
			}
		}
	}
	
	public void loadShapesProgressionFromPlayerPrefs() {
		string language = GameManager.instance.settingGetLanguage ();
		if (!ZPlayerPrefs.HasKey ("progressionShapesList_"+language)) {
			return;
		}
		
		// Same trailing-semicolon list format as the pack list; no duplicate check is made while
		// loading.
		string[] shapeAux = ZPlayerPrefs.GetString ("progressionShapesList_"+language).Split (';');
		foreach (string str in shapeAux) {
			if (str == string.Empty)
				continue;
			shapes.Add (str);
		}

		// Shapes are back-filled only when there are at least two more packs than shapes; for
		// example, 5 packs and 3 shapes pass, since 4 > 3. A pack's shape is then added when it is
		// not yet unlocked and the pack's saved level count reaches its total level count.
		if (packs.Count - 1 > shapes.Count) {
			foreach (string pack in packs) {
				if(!shapes.Contains (GameManager.instance.packGetPackShapeID (int.Parse(pack))) && levels.ContainsKey (int.Parse (pack)) && (levels[int.Parse (pack)].Count >= GameManager.instance.packGetLevelsOfPack (int.Parse (pack)).Count)){
					addShapeToProgression(GameManager.instance.packGetPackShapeID (int.Parse(pack)));
					GameManager.instance.submitGoogleAnalytics(false, "error", "progression", "shape not unlocked at pack "+pack, 1);
				}
			}
		}
	}
	
	public void loadQuestsProgressionFromPlayerPrefs() {
		foreach(Quest quest in GameManager.instance.questGetListOfQuests()) { 
			if (quest == null)
				continue;
			
			// Quest keys carry no language, so quest progress is shared across languages.
			if(!ZPlayerPrefs.HasKey ("progression_quests_"+quest.getQuestID ().ToString("00000")))
				continue;
			
			string[] data = ZPlayerPrefs.GetString ("progression_quests_"+quest.getQuestID ().ToString("00000")).Split(';');
			try {
				progressionQuest qu = new progressionQuest (int.Parse(data[0]), int.Parse(data[1]), data[2], (int.Parse(data[3]) == 1), (int.Parse(data[4]) == 1));
				quests.Add (qu);
			} catch(IndexOutOfRangeException e) {
				GameManager.instance.debugEvents("Exception when writting progression from prefs: Out of Index");
				Fabric.Crashlytics.Crashlytics.RecordCustomException("progression", "readErrorInQuests", "readErrorInQuests");
			}
		}
	}

	public void deleteKeys() {
		if (ZPlayerPrefs.HasKey("progressionLevelsLanguagesList"))
			return;
		
		if (ZPlayerPrefs.HasKey("progressionLevelsList_"))
			return;
		
		if (ZPlayerPrefs.HasKey("progressionPacksLanguagesList"))
			return;
		
		if(ZPlayerPrefs.HasKey("progressionPacksList_"))
			return;
		
		if (ZPlayerPrefs.HasKey ("progressionShapesLanguagesList"))
			return;
		
		if (ZPlayerPrefs.HasKey ("progressionQuestList"))
			return;
		
		if (ZPlayerPrefs.HasKey ("progressionQuestList"))
			return;
	}
	
	/// <summary>
	/// Takes a record in the saved text format and merges it. For an existing level the lower best
	/// time wins and the flags can only go from false to true; for example, a stored 60 and an
	/// incoming 45 keep 45, while an incoming 70 keeps 60. The merged record, not the incoming one,
	/// is written back under the current language.
	/// </summary>
	public void addLevelToProgression(string progressionData) {
		string[] data = progressionData.Split (';');
		try {
		progressionLevel lev = new progressionLevel (int.Parse(data[0]), int.Parse(data[1]), data[2], (int.Parse(data[3]) == 1), (int.Parse(data[4]) == 1));
		
		
		if (levels.ContainsKey(lev.levelID / 1000)) {
			foreach(progressionLevel l in levels[lev.levelID / 1000]) {
				if (l.levelID == lev.levelID) {
					if (l.bestTime > lev.bestTime){
						l.bestTime = lev.bestTime;
					}
					
					if (l.softCurrencyStatusLevelComplete == false && lev.softCurrencyStatusLevelComplete == true) {
						l.softCurrencyStatusLevelComplete = true;
					}
					
					if (l.softCurrencyStatusFoundHiddenObject == false && lev.softCurrencyStatusFoundHiddenObject == true) {
						l.softCurrencyStatusFoundHiddenObject = true;
					}

					//Write to player prefs
					ZPlayerPrefs.SetString("progression_"+GameManager.instance.settingGetLanguage()+"_"+lev.levelID.ToString ("00000"), l.saveToString ());
					return;
				}
			}
			
			// Same pack key as lev.levelID / 1000, because the ID was parsed from this field.
			levels [int.Parse(data[0]) / 1000].Add (lev);
			
			//Write to player prefs
			ZPlayerPrefs.SetString("progression_"+GameManager.instance.settingGetLanguage()+"_"+lev.levelID.ToString ("00000"), lev.saveToString ());
		} else {
			
			List<progressionLevel> aux = new List<progressionLevel>();
			aux.Add(lev);
			levels.Add (int.Parse (data [0]) / 1000, aux);
			
			//Write to player prefs
			ZPlayerPrefs.SetString("progression_"+GameManager.instance.settingGetLanguage()+"_"+lev.levelID.ToString ("00000"), lev.saveToString ());
		}
		} catch(IndexOutOfRangeException e) {    
			Fabric.Crashlytics.Crashlytics.RecordCustomException("progression", "readErrorInLevels", "readErrorInLevels");
			GameManager.instance.debugEvents("Exception when writting progression from prefs: Out of Index");
		}
	}
	
	/// <summary>
	/// Same merge and save rules as the string overload, built from typed arguments instead of
	/// parsed text.
	/// </summary>
	public void addLevelToProgression(int levelID, int time, string imageID, bool levelComplete, bool hiddenObjectFound) {
		
		try {
		progressionLevel lev = new progressionLevel (levelID, time, imageID, levelComplete, hiddenObjectFound);
		
		if (levels.ContainsKey(lev.levelID / 1000)) {
			foreach(progressionLevel l in levels[lev.levelID / 1000]) {
				if (l.levelID == lev.levelID) {
					if (l.bestTime > lev.bestTime){
						l.bestTime = lev.bestTime;
					}
					
					if (l.softCurrencyStatusLevelComplete == false && lev.softCurrencyStatusLevelComplete == true) {
						l.softCurrencyStatusLevelComplete = true;
					}
					
					if (l.softCurrencyStatusFoundHiddenObject == false && lev.softCurrencyStatusFoundHiddenObject == true) {
						l.softCurrencyStatusFoundHiddenObject = true;
					}
					
					ZPlayerPrefs.SetString("progression_"+GameManager.instance.settingGetLanguage()+"_"+lev.levelID.ToString ("00000"), l.saveToString ());
					return;
				}
			}
			levels [lev.levelID / 1000].Add (lev);
			ZPlayerPrefs.SetString("progression_"+GameManager.instance.settingGetLanguage()+"_"+lev.levelID.ToString ("00000"), lev.saveToString ());
		} else {
			List<progressionLevel> aux = new List<progressionLevel>();
			aux.Add(lev);
			levels.Add (lev.levelID / 1000, aux);
			ZPlayerPrefs.SetString("progression_"+GameManager.instance.settingGetLanguage()+"_"+lev.levelID.ToString ("00000"), lev.saveToString ());
		}
		} catch(IndexOutOfRangeException e) {    
			GameManager.instance.debugEvents("Exception when writting progression from prefs: Out of Index");
			Fabric.Crashlytics.Crashlytics.RecordCustomException("progression", "readErrorInLevels", "readErrorInLevels");
		}
	}
	
	/// <summary>
	/// Returns 0 when the level has no record.
	/// </summary>
	public int getBestTimeOfLevel(int levelID) {
		if (levels.ContainsKey (levelID / 1000)) {
			foreach (progressionLevel lev in levels [levelID / 1000]) {
				if (lev.levelID == levelID) {
					return lev.bestTime;
				}
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Any record counts, whatever its completion flag, so levels filled in by
	/// loadVerifyLevelsAndPacks also report as completed.
	/// </summary>
	public bool isLevelCompleted(int levelID) {
		if (levels.ContainsKey (levelID / 1000)) {
			foreach (progressionLevel lev in levels [levelID / 1000]) {
				if (lev.levelID == levelID) {
					return true;
				}
			}
		}
		
		return false;
	}
	
	public bool isLevelHiddenObjectFound(int levelID) {
		if (levels.ContainsKey (levelID / 1000)) {
			foreach (progressionLevel lev in levels [levelID / 1000]) {
				if (lev.levelID == levelID) {
					if (lev.softCurrencyStatusFoundHiddenObject == true)
						return true;
					else 
						return false;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns 1 only when completing the level newly earns the reward. That happens when there is
	/// no record and levelComplete is true, or when the record's completion flag is still false.
	/// For example, a record whose flag is already true returns 0 even for a completed run.
	/// </summary>
	public int compareSoftCurrencyGivenInProgressionWithLevelResultOfLevel(int levelID, bool levelComplete, bool hiddenObjectFound) {
		int ammountOfSoftCurrency = 0;
		if (levels.ContainsKey (levelID / 1000)) {
			foreach (progressionLevel lev in levels [levelID / 1000]) {
				if (lev.levelID == levelID) {
					if (lev.softCurrencyStatusLevelComplete == false && levelComplete == true) {
						ammountOfSoftCurrency = 1;
					}
					
					return ammountOfSoftCurrency;
				}
			}
		}
		
		if (levelComplete) {
			ammountOfSoftCurrency = 1;
		}
		
		return ammountOfSoftCurrency;
	}
	
	public List<string> getImageOfLevel(int levelID) {
		if (levels.ContainsKey (levelID / 1000)) {
			foreach (progressionLevel lev in levels [levelID / 1000]) {
				if (lev.levelID == levelID) {
					// The stored image ID is split on underscores, so "a_b" gives two entries;
					// with no record the list is empty.
					return new List<string>(lev.imageID.Split('_'));
				}
			}
		}
		
		return new List<string>();
	}
	
	/// <summary>
	/// Counts levels with progress over all packs, since the dictionary is keyed by pack.
	/// </summary>
	public int getNumberOfLevels() {
		return levels.Values.Sum (l => l.Count);
	}
	
	//Pack Functions -----------------------------------
	public void addPackToProgression(string packID) {
		if (packs.Contains (packID))
			return;
		
		packs.Add (packID);
		// The prefs list grows by appending, as in "01;" then "01;02;", which is the format
		// loadPacksProgressionFromPlayerPrefs splits.
		ZPlayerPrefs.SetString("progressionPacksList_"+GameManager.instance.settingGetLanguage(), ZPlayerPrefs.GetString("progressionPacksList_"+GameManager.instance.settingGetLanguage()) + packID + ";");
	}
	
	public void addPackToProgression(int packID) {
		// Formats with at least two digits, so 3 becomes "03" and matches the stored strings; an
		// ID of 100 or more keeps all its digits.
		addPackToProgression (packID.ToString("00"));
	}
	
	public int getNumberOfPacks() {
		return packs.Count;
	}
	
	public List<string> getListOfPacks() {
		return packs;
	}
	
	/// <summary>
	/// Counts records in the pack whose completion flag is set; the string is parsed, so "03" reads
	/// pack 3.
	/// </summary>
	public int getShapeStatusPerPack(string packID) {
		if (levels.ContainsKey (int.Parse (packID))) {
			int n = 0;
			
			foreach (progressionLevel lev in levels[int.Parse(packID)]) {
				if(lev.softCurrencyStatusLevelComplete)
					n++;
			}
			
			return n;
		}
		
		return 0;
	}

	public int getShapeStatusPerPack(int packID) {
		if (levels.ContainsKey (packID)) {
			int n = 0;
			
			foreach (progressionLevel lev in levels[packID]) {
                // A record whose own ID puts it in another pack is reported to analytics and not
                // counted.
                if (lev.levelID / 1000 != packID) {
					GameManager.instance.submitGoogleAnalytics(false, "error", "progression", "level not in right pack "+lev.levelID.ToString("00000"), 1);
				} else {
					if(lev.softCurrencyStatusLevelComplete)
						n++;
				}
			}
			
			return n;
		}
		
		return 0;
	}
	
	public bool isPackUnlocked(string packID) {
		return packs.Contains (packID);
	}
	
	public bool isPackUnlocked(int packID) {
		return packs.Contains (packID.ToString("00"));
	}
	
	//Shape functions ------------------------------
	public void addShapeToProgression(string shapeID) {
		if (shapes.Contains (shapeID))
			return;

		shapes.Add (shapeID);
		// Appended the same way as the pack list and read back by
		// loadShapesProgressionFromPlayerPrefs.
		ZPlayerPrefs.SetString("progressionShapesList_"+GameManager.instance.settingGetLanguage(), ZPlayerPrefs.GetString("progressionShapesList_"+GameManager.instance.settingGetLanguage()) + shapeID + ";");
	}
	
	public int getNumberOfShapes() {
		return shapes.Count;
	}
	
	public List<string> getListOfShapes() {
		return shapes;
	}
	
	public bool isShapeUnlocked(string shapeID) {
		return	shapes.Contains (shapeID);
	}
	
	//Quest functions ------------------------------
	public void addQuestToProgression(int questID, int progress, bool progressCompleted, bool rewardClaimed) {
		foreach (progressionQuest quest in quests) {
			if(quest.questID == questID) {
				quest.progress += progress;
				quest.progressCompleted = progressCompleted;
				quest.rewardClaimed = rewardClaimed;
				
				ZPlayerPrefs.SetString("progression_quests_"+questID.ToString("00000"), quest.saveToString ());
				return;
			}
		}
		
		// A new quest's unlock date is the current UTC time at its first add and is never changed
		// by later adds.
		progressionQuest qu = new progressionQuest (questID, progress, DateTime.UtcNow.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture), progressCompleted, rewardClaimed);
		quests.Add (qu);
		ZPlayerPrefs.SetString("progression_quests_"+questID.ToString("00000"), qu.saveToString ());
	}
	
	public int getProgressOfQuest(int questID) {
		foreach (progressionQuest quest in quests) { 
			if(quest.questID == questID)
				return quest.progress;
		}
		
		return 0;
	}
	
	public DateTime getUnlockDateOfQuest(int questID) {
		foreach (progressionQuest quest in quests) { 
			if(quest.questID == questID)
				return quest.dateUnlock;
		}
		
		// DateTime.MinValue marks a quest with no record.
		return DateTime.MinValue;
	}
	
	public bool getRewardClaimedOfQuest(int questID) {
		foreach (progressionQuest quest in quests) { 
			if (quest.questID == questID)
				return quest.rewardClaimed;
		}
		
		return false;
	}
	
	public List<string> getListOfQuestWithProgression() {
		List<string> list = new List<string>();
		
		foreach (progressionQuest quest in quests) {
			// IDs come back as five-digit strings, matching the quest key format.
			list.Add (quest.questID.ToString ("00000"));
		}
		
		return list;
	}

	public List<string> getListOfQuestWithClaimedReward() {
		List<string> list = new List<string>();
		
		foreach (progressionQuest quest in quests) {
			if(quest.rewardClaimed)
				list.Add (quest.questID.ToString ("00000"));
		}
		
		return list;
	}

	public List<string> getListOfQuestWithProgressionAndNotClaimedReward() {
		List<string> list = new List<string>();
		
		foreach (progressionQuest quest in quests) {
			if(!quest.rewardClaimed)
				list.Add (quest.questID.ToString ("00000"));
		}
		
		return list;
	}

	public DateTime getLastUnlockDateOfAQuest() {
		// Starts at DateTime.MinValue, which is returned when there are no quests.
		DateTime lastDate = DateTime.MinValue;
		foreach(progressionQuest quest in quests) {
			if (quest.dateUnlock > lastDate) {
				lastDate = quest.dateUnlock;
			}
		}
		
		return lastDate;
	}

	public int getLastUnlockIDOfAQuest() {
		DateTime lastDate = DateTime.MinValue;
		int id = 0;
		foreach(progressionQuest quest in quests) {
			// The strict comparison keeps the first quest found among equal dates; with no quests
			// the ID stays 0.
			if (quest.dateUnlock > lastDate) {
				lastDate = quest.dateUnlock;
				id = quest.questID;
			}
		}
		
		return id;
	}

	public void resetProgresseionOfUnlockedQuest() {
		foreach (progressionQuest quest in quests) {
			// Only quests neither completed nor claimed are reset to zero progress and saved
			// again; their unlock dates are kept.
			if (!quest.progressCompleted && !quest.rewardClaimed) {
				quest.progress = 0;
				ZPlayerPrefs.SetString("progression_quests_"+quest.questID.ToString("00000"), quest.saveToString ());
			}
		}
	}
}
