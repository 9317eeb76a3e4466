/*
 * Holds a hidden-object word and the semicolon-separated IDs of its board images, filled by
 * serialization; processImageBoardIDsListAfterLoading must run before getImageBoardIDs, which
 * otherwise returns null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BoardImageHiddenObject
{
	//variables
	[SerializeField]
	private string hiddenObjectID;
	[SerializeField]
	private string boardImageIDs;
	[SerializeField]
	private string word;

	private List<string> imageBoardIDsList;

	//constructors

	public BoardImageHiddenObject()
	{
		hiddenObjectID = string.Empty;
		boardImageIDs = string.Empty;
		word = string.Empty;
	}

	public void processImageBoardIDsListAfterLoading()
	{
		//set the imageBoardIDs into a list and fix format to avoid spaces
		if (boardImageIDs == string.Empty) {
			imageBoardIDsList = new List<string> ();
		} else {
			imageBoardIDsList = new List<string> (boardImageIDs.Split (';'));
		}
		imageBoardIDsList.RemoveAll(item => item == string.Empty);

		// Uppercasing matches the uppercase words that BoardImage produces.
		word = word.ToUpperInvariant ();
	}

	//get methods
	public string getHiddenObjectID ()
	{
		return hiddenObjectID;
	}

	public List<string> getImageBoardIDs ()
	{
		return imageBoardIDsList;
	}

	public string getWord ()
	{
		return word;
	}
}
