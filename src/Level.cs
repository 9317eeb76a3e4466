/*
 * Holds one word-search level's settings and turns them to and from a single ';'-separated text
 * record stored in ZPlayerPrefs under a key built from the five-digit level ID. setLevel reads
 * fields in the same order levelToString writes them. List-valued fields have their inner ';'
 * swapped for '_' so each stays in one field. Saving also appends the ID to an index string of
 * stored levels. LevelDebug adds three more fields to the record and keeps its own index string.
 */
using UnityEngine;
using Fabric.Crashlytics;

[System.Serializable]
public class Level : System.IComparable<Level>
{
	/// <summary>
	/// getTypeBoard maps the stored typeBoard text to these values by their exact lowercase names.
	/// </summary>
	public enum LevelType
	{
		normal = 0,
		shuffle = 1,
		rush = 2,
		manyBoards = 3,
		arcade = 4
	};

	[SerializeField]
	protected int levelID;

	[SerializeField]
	protected string typeBoard;//Type of board

	[SerializeField]
	protected string directions;//directions[0] = right, [1] = left, [2] = top, [3] = down, [4] = rightUp, [5] = leftUp, [6] = rightDown, [7] = leftDown

	[SerializeField]
	protected int numberOfWordsToFind;//Number of words to find

	[SerializeField]
	protected string wordDifficulties;//wordDifficulties[0] = easy, [1] = normal, [2] = hard

	[SerializeField]
	protected int px;//Number of horizontal squares

	[SerializeField]
	protected int py;//Number of vertical squares

	/// <summary>
	/// Sort key used by CompareTo; ordering levels never looks at levelID.
	/// </summary>
	[SerializeField]
	protected int position;

	[SerializeField]
	protected int timeLimit;//Time to finish the board

	[SerializeField]
	protected int timeForRush;//Time added per word found in Rush mode

	[SerializeField]
	protected string configManyBoards;//Configuration for manyBoards mode

	[SerializeField]
	protected int ratioOfCrossingWords;

	[SerializeField]
	protected int ratioOfShapes;

	/// <summary>
	/// Variant settings where "0" marks the variant as off; setLevelToNormalAndNoVariants writes
	/// "0" and LevelButton tests for it.
	/// </summary>
	[SerializeField]
	protected string configOfErasers;

	[SerializeField]
	protected string configOfMovingShapes;

	[SerializeField]
	protected string configOfDoubleLetters;

	public Level()
	{
		levelID = 0;
		// "0" is not one of the type names, so getTypeBoard reports normal for a freshly
		// constructed level.
		typeBoard = "0";
		directions = "00000000";
		numberOfWordsToFind = 0;
		wordDifficulties = "0";
		px = 0;
		py = 0;
		position = 0;
		timeLimit = 300;
		timeForRush = 30;
		configManyBoards = string.Empty;
		ratioOfCrossingWords = 60;
		ratioOfShapes = 0;
		configOfErasers = string.Empty;
		configOfMovingShapes = string.Empty;
		configOfDoubleLetters = string.Empty;
	}

	public Level(Level levelParam)
	{
		levelID = levelParam.getLevelID();
		// Goes through getTypeBoard, so the copy holds the enum's name: any text that is not one
		// of the five names becomes "normal" here.
		typeBoard = levelParam.getTypeBoard().ToString();
		directions = levelParam.getDirections();
		numberOfWordsToFind = levelParam.getNumberOfWordsToFind();
		wordDifficulties = levelParam.getWordDifficulties();
		px = levelParam.getPX();
		py = levelParam.getPY();
		position = levelParam.getPosition();
		timeLimit = levelParam.getTimeLimit();
		timeForRush = levelParam.getTimeForRush();
		configManyBoards = levelParam.getConfigManyBoards();
		ratioOfCrossingWords = levelParam.getRatioOfCrossingWords();
		ratioOfShapes = levelParam.getRatioOfShapes();
		configOfErasers = levelParam.getConfigOfErasers();
		configOfMovingShapes = levelParam.getConfigOfMovingShapes();
		configOfDoubleLetters = levelParam.getConfigOfDoubleLetters();
	}

	/// <summary>
	/// Fills this level from a record made by levelToString; indexes 0 to 15 must match the write
	/// order there.
	/// </summary>
	public void setLevel(string levelData)
	{
		string[] auxData = levelData.Split(new char[]{';'});
		try
		{
			setLevelID(int.Parse(auxData[0]));
			setTypeBoard(auxData[1]);
			setDirections(auxData[2]);
			setNumberOfWordsToFind(int.Parse(auxData[3]));
			// Undoes the '_' escaping, e.g. stored "1_0_1" becomes "1;0;1"; this is why these
			// fields must not hold '_' themselves if they are to round-trip.
			setWordDifficulties(auxData[4].Replace('_', ';'));
			setPX(int.Parse(auxData[5]));
			setPY(int.Parse(auxData[6]));
			setPosition(int.Parse(auxData[7]));
			setTimeLimit(int.Parse(auxData[8]));
			setTimeForRush(int.Parse(auxData[9]));
			setConfigManyBoards(auxData[10].Replace('_', ';'));
			setRatioOfCrossingWords(int.Parse(auxData[11]));
			setRatioOfShapes(int.Parse(auxData[12]));
			setConfigOfErasers(auxData[13].Replace('_', ';'));
			setConfigOfMovingShapes(auxData[14].Replace('_', ';'));
			setConfigOfDoubleLetters(auxData[15].Replace('_', ';'));
		}
		catch (System.IndexOutOfRangeException)
		{
			// A short record ends here: fields already read keep their new values and the rest
			// keep what they held before.
			GameManager.instance.debugEvents("Exception when writting new levels values from player prefs: Out of Index");
			return;
		}
	}

	public void saveLevelToPlayerPrefs()
	{
		// The record is written first, even when the ID is already listed, so re-saving overwrites
		// the stored data without growing the index.
		ZPlayerPrefs.SetString("level_" + levelID.ToString("00000"), levelToString());

		//Add the levelID to the list of levels downloaded
		if (ZPlayerPrefs.HasKey("levelList"))
		{
			// With IDs below 100000, every entry is exactly five digits plus ';', so a substring
			// match on a five-digit ID can only hit a whole entry; e.g. "00012;00345;" contains
			// "00345".
			if (ZPlayerPrefs.GetString("levelList").Contains(levelID.ToString("00000")))
			{
				return;
			}

			ZPlayerPrefs.SetString("levelList", ZPlayerPrefs.GetString("levelList")+levelID.ToString("00000")+";");
		}
		else
		{
			ZPlayerPrefs.SetString("levelList", levelID.ToString("00000")+";");
		}
	}

	public int getLevelID()
	{
		return levelID;
	}

	public LevelType getTypeBoard()
	{
		switch (typeBoard)
		{
			case "normal":
			{
				return LevelType.normal;
			}
			case "shuffle":
			{
				return LevelType.shuffle;
			}
			case "rush":
			{
				return LevelType.rush;
			}
			case "manyBoards":
			{
				return LevelType.manyBoards;
			}
			case "arcade":
			{
				return LevelType.arcade;
			}
		}
		// Unknown or placeholder text, such as the constructor's "0", falls through to normal.
		return LevelType.normal;
	}

	public string getDirections()
	{
		return directions;
	}

	public int getNumberOfWordsToFind()
	{
		return numberOfWordsToFind;
	}

	public string getWordDifficulties()
	{
		return wordDifficulties;
	}

	/// <summary>
	/// Reads one flag out of the ';'-separated list: "1" is true and anything else false. E.g.
	/// "1;0;1" gives index 0 true, 1 false, 2 true, and index 3 false because it is out of range.
	/// </summary>
	public bool getWordDifficultyByIndex (int difficultyIndex)
	{
		string[] auxWordDifficulties = wordDifficulties.Split(new char[]{';'});

		if(difficultyIndex < 0 || difficultyIndex >= auxWordDifficulties.Length)
		{
			return false;
		}

		return auxWordDifficulties[difficultyIndex] == "1";
	}

	public int getPX()
	{
		return px;
	}

	public int getPY()
	{
		return py;
	}

	public int getPosition()
	{
		return position;
	}

	public int getTimeLimit()
	{
		return timeLimit;
	}

	public int getTimeForRush()
	{
		return timeForRush;
	}

	public string getConfigManyBoards()
	{
		return configManyBoards;
	}

	public int getRatioOfCrossingWords()
	{
		return ratioOfCrossingWords;
	}

	public int getRatioOfShapes()
	{
		return ratioOfShapes;
	}

	public string getConfigOfErasers()
	{
		return configOfErasers;
	}

	public string getConfigOfMovingShapes()
	{
		return configOfMovingShapes;
	}

	public string getConfigOfDoubleLetters()
	{
		return configOfDoubleLetters;
	}

	public void setLevelID(int a)
	{
		levelID = a;
	}

	public void setTypeBoard(string a)
	{
		typeBoard = a;
	}

	public void setDirections(string a)
	{
		directions = a;
	}

	public void setNumberOfWordsToFind(int a)
	{
		numberOfWordsToFind = a;
	}

	public void setWordDifficulties(string a)
	{
		wordDifficulties = a;
	}

	public void setPX(int a)
	{
		px = a;
	}

	public void setPY(int a)
	{
		py = a;
	}

	public void setPosition(int a)
	{
		position = a;
	}

	public void setTimeLimit(int a)
	{
		timeLimit = a;
	}

	public void setTimeForRush(int a)
	{
		timeForRush = a;
	}

	public void setConfigManyBoards(string a)
	{
		configManyBoards = a;
	}

	public void setRatioOfCrossingWords(int a)
	{
		ratioOfCrossingWords = a;
	}

	public void setRatioOfShapes(int a)
	{
		ratioOfShapes = a;
	}

	public void setConfigOfErasers(string a)
	{
		configOfErasers = a;
	}

	public void setConfigOfMovingShapes(string a)
	{
		configOfMovingShapes = a;
	}

	public void setConfigOfDoubleLetters(string a)
	{
		configOfDoubleLetters = a;
	}

	/// <summary>
	/// Strips a level down to a plain normal board with no extras while keeping its ID, directions,
	/// word count, size and position. Unlike the constructor, it sets timeForRush to 0 and the
	/// variant configs to "0".
	/// </summary>
	public void setLevelToNormalAndNoVariants()
	{
		typeBoard = "normal";
		timeLimit = 300;
		timeForRush = 0;
		configManyBoards = string.Empty;
		ratioOfCrossingWords = 60;
		ratioOfShapes = 0;
		configOfErasers = "0";
		configOfMovingShapes = "0";
		configOfDoubleLetters = "0";
	}

	public int CompareTo(Level other)
	{
		// Ascending by position, so List.Sort puts levels in their layout order regardless of ID.
		return this.position.CompareTo(other.getPosition());
	}

	/// <summary>
	/// Writes 16 fields in the order setLevel reads them; the ID is zero-padded, e.g. 12 becomes
	/// "00012". typeBoard and directions are written as they are, so they must not contain ';'.
	/// </summary>
	public string levelToString()
	{
		string levelString = levelID.ToString("00000")+";"+typeBoard+";"+directions+";"+numberOfWordsToFind.ToString() + ";" +
			wordDifficulties.Replace(';', '_') + ";" + px.ToString() + ";" + py.ToString() + ";" + position.ToString() + ";" +
			timeLimit.ToString() + ";" + timeForRush.ToString() + ";" + configManyBoards.Replace(';', '_') + ";" + 
			ratioOfCrossingWords.ToString() + ";" + ratioOfShapes.ToString() + ";" + configOfErasers.Replace(';', '_') + ";" + 
			configOfMovingShapes.Replace(';', '_') + ";" + configOfDoubleLetters.Replace(';', '_');

		return levelString;
	}
}

/// <summary>
/// Level plus the image, words and board grid a debug level uses; these go in fields 16 to 18 of
/// the record.
/// </summary>
[System.Serializable]
public class LevelDebug : Level
{
	[SerializeField]
	protected string usedImage;

	[SerializeField]
	protected string usedWords;

	[SerializeField]
	protected string usedBoardGrid;

	public LevelDebug() : base()
	{
		usedImage = string.Empty;
		usedWords = string.Empty;
		usedBoardGrid = string.Empty;
	}

	public LevelDebug(Level l, string usedImageParam, string usedWordsParam, string usedBoardGridParam) : base(l)
	{
		usedImage = usedImageParam;
		usedWords = usedWordsParam;
		usedBoardGrid = usedBoardGridParam;
	}

	/// <summary>
	/// Hides Level.setLevel with new rather than overriding it, so a call through a Level reference
	/// parses only the first 16 fields. Indexes 16 to 18 are read outside any try, so the record
	/// needs all 19 fields.
	/// </summary>
	public new void setLevel(string levelData)
	{
		base.setLevel(levelData);

		string[] auxData = levelData.Split(new char[]{';'});

		setUsedImage(auxData[16].Replace('_', ';'));
		setUsedWords(auxData[17].Replace('_', ';'));
		setUsedBoardGrid(auxData[18].Replace('_', ';'));
	}

	public string getUsedImage()
	{
		return usedImage;
	}

	public string getUsedWords()
	{
		return usedWords;
	}

	public string getUsedBoardGrid()
	{
		return usedBoardGrid;
	}

	public void setUsedImage(string a)
	{
		usedImage = a;
	}

	public void setUsedWords(string a)
	{
		usedWords = a;
	}

	public void setUsedBoardGrid(string a)
	{
		usedBoardGrid = a;
	}

	public void saveLevelDebugToPlayerPrefs()
	{
		// Uses the same level_ key as Level, so it replaces a normal record with the same ID, but
		// lists the ID in levelDebugList instead of levelList.
		ZPlayerPrefs.SetString("level_" + levelID.ToString("00000"), levelDebugToString());

		//Add the levelID to the list of levels downloaded
		if (ZPlayerPrefs.HasKey("levelDebugList"))
		{
			if (ZPlayerPrefs.GetString("levelDebugList").Contains(levelID.ToString("00000")))
			{
				return;
			}

			ZPlayerPrefs.SetString("levelDebugList", ZPlayerPrefs.GetString("levelDebugList")+levelID.ToString("00000")+";");
		}
		else
		{
			ZPlayerPrefs.SetString("levelDebugList", levelID.ToString("00000")+";");
		}
	}

	/// <summary>
	/// Same field order as levelToString with the three debug fields appended, matching what
	/// LevelDebug.setLevel reads.
	/// </summary>
	public string levelDebugToString()
	{
		string levelString = levelID.ToString("00000")+";"+typeBoard+";"+directions+";"+numberOfWordsToFind.ToString() + ";" +
			wordDifficulties.Replace(';', '_') + ";" + px.ToString() + ";" + py.ToString() + ";" + position.ToString() + ";" +
			timeLimit.ToString() + ";" + timeForRush.ToString() + ";" + configManyBoards.Replace(';', '_') + ";" + 
			ratioOfCrossingWords.ToString() + ";" + ratioOfShapes.ToString() + ";" + configOfErasers.Replace(';', '_') + ";" + 
			configOfMovingShapes.Replace(';', '_') + ";" + configOfDoubleLetters.Replace(';', '_') + ";" + usedImage.Replace(';', '_') + ";" +
			usedWords.Replace(';', '_') + ";" + usedBoardGrid.Replace(';', '_');

		return levelString;
	}
}
