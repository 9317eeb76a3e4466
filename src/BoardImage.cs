/*
 * Holds one board image's ID, its categories and five difficulty levels of words, all read in as
 * semicolon-separated strings by serialization. processWordDifficultyListsAfterLoading turns those
 * strings into a category list and a dictionary of word lists. The category and word getters read
 * only those processed collections, so they need that call first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BoardImage
{
	//variables to be read from file
	[SerializeField]
	private string imageID;
	[SerializeField]
	private string categories;
	[SerializeField]
	private string wordDifficulty0;
	[SerializeField]
	private string wordDifficulty1;
	[SerializeField]
	private string wordDifficulty2;
	[SerializeField]
	private string wordDifficulty3;
	[SerializeField]
	private string wordDifficulty4;

	private List<string> categoriesList;
	/// <summary>
	/// Keys 0 to 4, one per wordDifficulty field; each list is uppercase, has no empty entries, is
	/// ordered by length and has no duplicates.
	/// </summary>
	private Dictionary<int, List<string>> wordsDifficulties;

	//constructor
	public BoardImage()
	{
		imageID = string.Empty;
		categories = string.Empty;
		wordDifficulty0 = string.Empty;
		wordDifficulty1 = string.Empty;
		wordDifficulty2 = string.Empty;
		wordDifficulty3 = string.Empty;
		wordDifficulty4 = string.Empty;
	}

	//call this method after loading this data from the json file, so we can make two things:
	//1. Split the categories into a list, in case a board image contains more than one category and fix format to avoid spaces
	//2. Split the wordDifficultyX into a list in all difficulties, and fix format to avoid spaces
	public void processWordDifficultyListsAfterLoading()
	{
		//set the category list
		categoriesList = new List<string> (categories.Split (';'));
		// A doubled or trailing ';' leaves empty strings, which are dropped here; categories are
		// neither trimmed nor uppercased.
		categoriesList.RemoveAll(item => item == string.Empty);

		//initialize one dictionary for wordsDifficulties and generate the lists
		wordsDifficulties = new Dictionary<int, List<string>>();
		wordsDifficulties[0] = new List<string>(wordDifficulty0.ToUpperInvariant().Split(';'));
		wordsDifficulties[1] = new List<string>(wordDifficulty1.ToUpperInvariant().Split(';'));
		wordsDifficulties[2] = new List<string>(wordDifficulty2.ToUpperInvariant().Split(';'));
		wordsDifficulties[3] = new List<string>(wordDifficulty3.ToUpperInvariant().Split(';'));
		wordsDifficulties[4] = new List<string>(wordDifficulty4.ToUpperInvariant().Split(';'));

		wordsDifficulties[0].RemoveAll(item => item == string.Empty);
		wordsDifficulties[1].RemoveAll(item => item == string.Empty);
		wordsDifficulties[2].RemoveAll(item => item == string.Empty);
		wordsDifficulties[3].RemoveAll(item => item == string.Empty);
		wordsDifficulties[4].RemoveAll(item => item == string.Empty);

		// Shortest words come first, which getWordForArcade depends on; List.Sort is not stable,
		// so words of equal length may come in any order.
		wordsDifficulties[0].Sort(delegate(string a, string b) {
			return a.Length.CompareTo(b.Length);
		});

		wordsDifficulties[1].Sort(delegate(string a, string b) {
			return a.Length.CompareTo(b.Length);
		});
		wordsDifficulties[2].Sort(delegate(string a, string b) {
			return a.Length.CompareTo(b.Length);
		});
		wordsDifficulties[3].Sort(delegate(string a, string b) {
			return a.Length.CompareTo(b.Length);
		});
		wordsDifficulties[4].Sort(delegate(string a, string b) {
			return a.Length.CompareTo(b.Length);
		});

		// The raw strings are cleared after parsing, so a second call would rebuild every list
		// from empty strings and leave them all empty.
		categories = string.Empty;
		wordDifficulty0 = string.Empty;
		wordDifficulty1 = string.Empty;
		wordDifficulty2 = string.Empty;
		wordDifficulty3 = string.Empty;
		wordDifficulty4 = string.Empty;

		//remove duplicated words in the word difficulty lists
        Dictionary<int, List<string>> newWordsDifficulties = new Dictionary<int, List<string>>();
        newWordsDifficulties[0] = new List<string>();
        newWordsDifficulties[1] = new List<string>();
        newWordsDifficulties[2] = new List<string>();
        newWordsDifficulties[3] = new List<string>();
        newWordsDifficulties[4] = new List<string>();

        // Example: "cat;;Dog;cat;ox" becomes CAT, DOG, CAT, OX after uppercasing and dropping the
        // blank, then OX comes first after sorting, and this step leaves OX with one CAT and one
        // DOG.
        foreach (int key in wordsDifficulties.Keys)
        {
            newWordsDifficulties[key] = RemoveDuplicates(wordsDifficulties[key]);
        }

        wordsDifficulties = newWordsDifficulties;
    }

    /// <summary>
    /// Keeps the first occurrence of each word in input order, so the length ordering survives;
    /// Contains makes this quadratic in the list size.
    /// </summary>
    List<string> RemoveDuplicates(List<string> list)
    {
        int i = 0;
        List<string> output = new List<string>();
        for (; i < list.Count; i++)
        {
            if (!output.Contains(list[i]))
            {
                output.Add(list[i]);
            }
        }
        return output;
    }

	/// <summary>
	/// Adds without checking for duplicates, and throws if processing has not yet created
	/// categoriesList.
	/// </summary>
	public void addCategory(string s)
	{
		categoriesList.Add (s);
	}

	public string getImageID()
	{
		return imageID;
	}

	public List<string> getCategories()
	{
		return categoriesList;
	}

	//tell me if the image is inside some category
	public bool getIsBoardImageIncategory (string categoryID)
	{
		return categoriesList.Contains (categoryID);
	}
    
	/// <summary>
	/// Duplicates are removed only within one difficulty, so a word listed in two difficulties
	/// appears twice here and is counted twice by getWordsCount.
	/// </summary>
	public List<string> getWordsInAllDifficulties()
	{
		List<string> wordsList = new List<string> ();
		wordsList.AddRange (wordsDifficulties [0]);
		wordsList.AddRange (wordsDifficulties [1]);
		wordsList.AddRange (wordsDifficulties [2]);
		wordsList.AddRange (wordsDifficulties [3]);
		wordsList.AddRange (wordsDifficulties [4]);
		return wordsList;
	}

	public int getWordsCount()
	{
		int count = 0;
		count += wordsDifficulties [0].Count;
		count += wordsDifficulties [1].Count;
		count += wordsDifficulties [2].Count;
		count += wordsDifficulties [3].Count;
		count += wordsDifficulties [4].Count;
		return count;
	}

	/// <summary>
	/// Indexes outside 0 to 4 get a fresh empty list; valid ones get the stored list itself.
	/// </summary>
	public List<string> getWordsInDifficultyByDifficultyIndex(int difficultyIndex)
	{
		if (wordsDifficulties.ContainsKey (difficultyIndex))
			return wordsDifficulties [difficultyIndex];

		return new List<string>();
	}

    /// <summary>
    /// The result keeps the ascending length order of the stored list; a maxSize below 1 returns an
    /// empty list.
    /// </summary>
    public List<string> getWordsLowerOrEqualGivenLengthByDifficultyIndex(int difficultyIndex, int maxSize)
    {
        if (wordsDifficulties.ContainsKey(difficultyIndex))
        {
            List<string> wordList = new List<string>();

            foreach(string word in wordsDifficulties[difficultyIndex])
            {
                if(word.Length <= maxSize)
                    wordList.Add(word);
            }

            return wordList;
        }
        return new List<string>();
    }

    public int getWordsCountInDifficultyByDifficultyIndex(int difficultyIndex)
	{
		if (wordsDifficulties.ContainsKey (difficultyIndex))
			return wordsDifficulties [difficultyIndex].Count;

		return 0;
	}

	/// <summary>
	/// Returns the shortest word of difficulty 0, or an empty string when that difficulty has no
	/// words.
	/// </summary>
	public string getWordForArcade()
	{
		if (wordsDifficulties[0].Count > 0)
		{
			return wordsDifficulties[0][0];
		}
		else
		{
			return string.Empty;
		}
	}
}
