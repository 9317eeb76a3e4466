/*
 * Stores one language's UI texts by key and returns them. The "alphabet" entry is kept apart as an
 * upper-cased string rather than in the table. LocalizationAux is a serializable key and value
 * pair.
 */
using System.Collections.Generic;
using UnityEngine;

public class Localization
{
	private Dictionary<string,string> inGameText;

	string alphabet = string.Empty;

	public Localization()
	{
		this.inGameText = new Dictionary<string, string>();
	}

	public void addLocalizationEntry(string key, string value)
	{
		if(key == "alphabet")
		{
			alphabet = value.ToUpperInvariant();
			return;
		}							
		// Dictionary.Add throws ArgumentException if the key is already present, so each key may
		// be added only once.
		this.inGameText.Add(key, value);
	}

    public string getLocalizationEntry(string key)
    {
        if (!this.inGameText.ContainsKey(key))
        {
            // A missing key gives visible placeholder text instead of an exception.
            return "MISSING TEXT: " + key;
        }
        else
        {
            return inGameText[key];
        }
    }

	public List<string> getLocalizationAllKeys(){
		// Returns a new list, so callers can change it without touching the table.
		return new List<string>(this.inGameText.Keys);
	}

	public string getAlphabet(){
		return alphabet;
	}

	[System.Serializable]
	public class LocalizationAux
	{
		[SerializeField]
		private string key;

		[SerializeField]
		private string value;

		public LocalizationAux ()
		{
			key = string.Empty;
			value = string.Empty;
		}

		public void setKey(string keyParam)
		{
			key = keyParam;
		}

		public void setValue(string valueParam)
		{
			value = valueParam;
		}

		public string getKey()
		{
			return key;
		}

		public string getValue()
		{
			return value;
		}
	}
}
