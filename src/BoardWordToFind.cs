using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using static BoardCreator;

/// <summary>
/// This class is responsible for initial setup of words to be found
/// </summary>
public class BoardWordToFind {

	/// <summary>
	/// The word.
	/// </summary>
	private string value;
	/// <summary>
	/// The found flag.
	/// </summary>
	private bool found;
	/// <summary>
	/// The inverted flag.
	/// If yeas, some logic must be adapted on the game.
	/// </summary>
	private bool inverted;
	/// <summary>
	/// The coordinates (x,y) of the board where letters of the words are positioned.
	/// </summary>
	private List<WordPosition.coordinates> position; 

	/// <summary>
	/// Receives the configurations of the script
	/// GenerateBoard.
	/// </summary>
	/// <param name="configValues">Config Word script.</param>
	public void initialSetup(WordPosition configValues)
	{
		found = false;

		value = configValues.getValue ();

		inverted = configValues.getInverted ();

		position = new List<WordPosition.coordinates> ();

		if (inverted == true)
		{
			//use position order from higher to lower in order to read inverted words
			foreach (WordPosition.coordinates iter in configValues.getPosition()) 
			{
				// Adding each coordinate at the front reverses the list, so the first entry is the
				// position where the inverted word begins.
				position.Insert (0, iter);
			}
		} else
		{
			// Non-inverted words keep their positions in the given order.
			position.AddRange (configValues.getPosition ());
		}

	}

	/// <summary>
	/// Receives the configurations of the script
	/// GenerateBoard.
	/// </summary>
	/// <param name="configValues">Config Word script.</param>
	public void initialSetupFromFile(WordPosition configValues)
	{
		found = false;

		inverted = configValues.getInverted ();
		if (inverted == true)
		{
			// Here the text is reversed instead of the positions, which is the opposite of
			// initialSetup.
			char[] letters = configValues.getValue().ToCharArray();
			System.Array.Reverse(letters);
			value = new string(letters);
		}
		else 
		{
			value = configValues.getValue ();
		}

		position = new List<WordPosition.coordinates> ();
		// These positions are never reversed, so the start and end getters return the stored order
		// as it is.
		position.AddRange (configValues.getPosition ());

	}

	/// <summary>
	/// Value this instance.
	/// </summary>
	/// <returns>The value.</returns>
	public string getValue()
	{
		return value;
	}

	/// <summary>
	/// Get the initial position x of the word
	/// </summary>
	/// <returns>Initial position x (row)</returns>
	public int getInitialPositionRow()
	{
		// The start and end getters need at least one position; an empty list throws.
		return position[0].px;
	}

	/// <summary>
	/// Get the initial position y of the word
	/// </summary>
	/// <returns>Initial position y (col)</returns>
	public int getInitialPositionCol()
	{
		return position[0].py;
	}

	/// <summary>
	/// Get the final position x of the word
	/// </summary>
	/// <returns>Final position x (row)</returns>
	public int getFinalPositionRow()
	{
		return position[position.Count-1].px;
	}

	/// <summary>
	/// Get the final position y of the word
	/// </summary>
	/// <returns>Final position y (col)</returns>
	public int getFinalPositionCol()
	{
		return position[position.Count-1].py;
	}

	/// <summary>
	/// Determines whether this instance is found.
	/// </summary>
	/// <returns><c>true</c> if this instance is found; otherwise, <c>false</c>.</returns>
	public bool isFound()
	{
		return found;
	}

	/// <summary>
	/// Sets the found flag on to true.
	/// </summary>
	public void setFound()
	{
		// Found can only be set; nothing in this class clears it except a new setup.
		found = true;
	}
}
