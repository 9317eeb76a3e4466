/*
 * Serializable pack record. It is persisted through ZPlayerPrefs as a semicolon-joined string
 * under "pack_NN", with a "packList" string indexing the saved IDs. setPack reads the local
 * format. setPackFromServer takes server fields but keeps the local unlocked value. setUnlocked
 * rewrites that one field in storage. The pack also holds an in-memory list of levels, unique by
 * level ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Pack {
	[SerializeField] private int packID;
	[SerializeField] private int position;
	[SerializeField] private int unlocked;
	[SerializeField] private int price;
	[SerializeField] private int hardCurrencyRewardForCompletion;
	[SerializeField] private string shapeID;
	[SerializeField] private string imageCategories;

	/// <summary>
	/// Levels are not serialized or included in packToString; they only live in memory.
	/// </summary>
	private List<Level> levels;

	public Pack () {
		packID = 0;
		position = 0;
		unlocked = 0;
		price = 0;
		hardCurrencyRewardForCompletion = 0;
		shapeID = "";
		imageCategories = "";

		levels = new List<Level>();
	}

	/// <summary>
	/// Builds seven fields in setPack's order. For example, ID 7, position 3, unlocked 1, price
	/// 200, reward 5, shape "s" and categories "a;b" give "07;3;1;200;5;s;a_b". Semicolons inside
	/// categories become "_" so the field does not split.
	/// </summary>
	public string packToString(){
		return packID.ToString("00") +
			";" + position.ToString () +
			";" + unlocked.ToString () +
			";" + price.ToString () +
			";" + hardCurrencyRewardForCompletion.ToString () +
			";" + shapeID +
			";" + imageCategories.Replace(";", "_");
	}

	/// <summary>
	/// The ID is appended to packList as "NN;" only when the list string does not already contain
	/// it.
	/// </summary>
	public void savePackToPlayerPrefs(){
		ZPlayerPrefs.SetString("pack_" + packID.ToString("00"), packToString());
		if (ZPlayerPrefs.HasKey ("packList")) {
			if (!ZPlayerPrefs.GetString ("packList").Contains (packID.ToString ("00"))) {
				ZPlayerPrefs.SetString ("packList", ZPlayerPrefs.GetString ("packList") + packID.ToString ("00") + ";");
			}
		} else {
			ZPlayerPrefs.SetString ("packList", packID.ToString ("00") + ";");
		}
	}

	/// <summary>
	/// unlocked is assigned directly rather than through setUnlocked, so reading never writes back
	/// to storage. Only a too-short array is caught, and fields set before that point keep their
	/// new values.
	/// </summary>
	public void setPack(string packData) {
		string[] packArray = packData.Split (';');
		try {
			setPackID (int.Parse (packArray [0]));
			setPosition (int.Parse (packArray [1]));
			unlocked = int.Parse(packArray [2]);
			setPrice (int.Parse (packArray [3]));
			setHardCurrencyRewardForCompletion (int.Parse (packArray [4]));
			setShapeID (packArray [5]);
			setImageCategories (packArray [6].Replace('_',';'));
		}catch(IndexOutOfRangeException) {
			GameManager.instance.debugEvents ("Exception when writting new packs values from player prefs: Out of Index");
		}
	}

	/// <summary>
	/// Field 2 from the server is ignored. The array is re-joined with the local unlocked value and
	/// a trailing ";". Field 6 is stored with "_" as received.
	/// </summary>
	public void setPackFromServer(string packData) {
		string[] packArray = packData.Split (';');
		try {
			setPackID (int.Parse (packArray [0]));
			setPosition (int.Parse (packArray [1]));
			setPrice (int.Parse (packArray [3]));
			setHardCurrencyRewardForCompletion (int.Parse (packArray [4]));
			setShapeID (packArray [5]);
			setImageCategories (packArray [6].Replace('_',';'));

			// keep the locally stored unlocked state:
			packArray [2] = this.unlocked.ToString(); 

			string packDataNew = "";
			for (int x = 0; x < packArray.Length; x++) {
				packDataNew += packArray [x] + ";";
			}
			ZPlayerPrefs.SetString ("pack_" + packID.ToString ("00"), packDataNew);
		}catch(IndexOutOfRangeException) {
			GameManager.instance.debugEvents ("Exception when writting new packs values from server: Out of Index");
		}
	}

	public void setPackID(int packIDParam) {
		packID = packIDParam;
	}

	public void setPosition(int positionParam) {
		position = positionParam;
	}

	/// <summary>
	/// The field is updated even when no stored entry exists. In that case the error is reported to
	/// Crashlytics and storage is left alone.
	/// </summary>
	public void setUnlocked(int unlockedParam) {
		unlocked = unlockedParam;
		if (!ZPlayerPrefs.HasKey ("pack_" + packID.ToString ("00"))) {
			Fabric.Crashlytics.Crashlytics.RecordCustomException (
				"unlockPack",
				"readErrorInUnlockingPack",
				"readErrorInUnlockingPack");
			return;
		}
		string packData = ZPlayerPrefs.GetString("pack_" + packID.ToString ("00"));
		string[] packDataArray = packData.Split (';');
		try {
			// Re-joining adds a trailing ";". setPack reads only the first seven fields, so the
			// extra empty entry is harmless.
			packDataArray [2] = unlockedParam.ToString ();
			string packDataNew = "";
			for (int x = 0; x < packDataArray.Length; x++) {
				packDataNew += packDataArray [x] + ";";
			}
			ZPlayerPrefs.SetString ("pack_" + packID.ToString ("00"), packDataNew);
		}catch(IndexOutOfRangeException) {}
	}

	public void setPrice(int priceParam) {
		price = priceParam;
	}

	public void setHardCurrencyRewardForCompletion(int hardCurrencyRewardForCompletionParam) {
		hardCurrencyRewardForCompletion = hardCurrencyRewardForCompletionParam;
	}

	public void setShapeID(string shapeIDParam) {
		shapeID = shapeIDParam;
	}

	public void setImageCategories(string imageCategoriesParam) {
		imageCategories = imageCategoriesParam;
	}

	/// <summary>
	/// A duplicate level ID is ignored, so the first level added for an ID wins.
	/// </summary>
	public void addLevel(Level levelParam) {
		foreach(Level level in levels) {
			if (level.getLevelID() == levelParam.getLevelID()) {
				return;
			}
		}
		levels.Add (levelParam);
	}

	/// <summary>
	/// The level is saved to storage before the in-memory list is updated. An existing level with
	/// the same ID keeps its object and takes the new data through setLevel. Otherwise the new
	/// level is appended.
	/// </summary>
	public void addLevelFromServer(Level levelParam) {
		if (levelParam == null)
			return;
		levelParam.saveLevelToPlayerPrefs ();
		foreach (Level level in levels) {
			if (level.getLevelID () == levelParam.getLevelID ()) {
				level.setLevel (levelParam.levelToString ());
				return;
			}
		}
		levels.Add (levelParam);
	}

	/// <summary>
	/// Same update-or-append flow for a LevelDebug, which is added directly into the Level list.
	/// </summary>
	public void addLevelFromServer(LevelDebug levelParam) {
		if (levelParam == null)
			return;
		levelParam.saveLevelDebugToPlayerPrefs ();
		foreach (Level level in levels) {
			if (level.getLevelID () == levelParam.getLevelID ()) {
				level.setLevel (levelParam.levelToString ());
				return;
			}
		}
		levels.Add (levelParam);
	}

	/// <summary>
	/// Same update-or-append as addLevelFromServer, but without saving to storage.
	/// </summary>
	public void replaceLevel(Level levelParam) {
		if (levelParam == null)
			return;
		foreach (Level level in levels) {
			if (level.getLevelID() == levelParam.getLevelID()) {
				level.setLevel(levelParam.levelToString ());
				return;
			}
		}
		levels.Add (levelParam);
	}

	public void resetLevels () {
		// A new list is created, so any list obtained earlier from getLevels still holds the old
		// levels.
		levels = new List<Level> ();
	}

// getters and setters ======================================

	public int getPackID() {
		return packID;
	}

	public int getPosition () {
		return position;
	}

	public int getUnlocked() {
		return unlocked;
	}

	public int getPrice() {
		return price;
	}

	public int getHardCurrencyRewardForCompletion() {
		return hardCurrencyRewardForCompletion;
	}

	public string getShapeID() {
		return shapeID;
	}

	public string getImageCategories() {
		return imageCategories;
	}

	/// <summary>
	/// Returns the live list, so callers' changes alter the pack.
	/// </summary>
	public List<Level> getLevels() {
		return levels;
	}

	/// <summary>
	/// Returns the first level with that ID, or null when none matches.
	/// </summary>
	public Level getLevel(int levelID) {
		foreach(Level level in levels) {
			if (level.getLevelID() == levelID) {
				return level;
			}
		}
		return null;
	}

}
