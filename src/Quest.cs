using UnityEngine;

//This class stores quest data that intefaces with PlayerPrefs

[System.Serializable()]
public class Quest
{
    [SerializeField]
    int questID;
    [SerializeField]
    int position;
    [SerializeField]
    int type;
    [SerializeField]
    string reward;
    [SerializeField]
    int steps;
    int progress; //Quest progress dont need to save it on PlayerPrefs since it is calculated in game
    int previousProgress;

    public Quest()
    {
        questID = -1;
        position = -1;
        type = -1;
        reward = string.Empty;
        steps = 0;
        progress = 0;
        previousProgress = 0;
    }

    //----Public methods---//

    public void setQuest(string questData)
    {
        // Expects "id;position;type;reward;steps". Only a missing field is caught; a non-numeric
        // field still throws FormatException out of this method, and fields set before the failure
        // keep their new values.
        string[] separatedValues = questData.Split(';');
        try
        {
            setQuestID(int.Parse(separatedValues[0]));
            setPosition(int.Parse(separatedValues[1]));
            setType(int.Parse(separatedValues[2]));
            // Undoes the escaping in questToString: '_' becomes ';' and '-' becomes '_'. The order
            // matters; swapping these two calls would turn every '-' into ';'.
            setRewards(separatedValues[3].Replace('_', ';').Replace('-', '_'));
            setSteps(int.Parse(separatedValues[4]));
        }
        catch (System.IndexOutOfRangeException)
        {
            GameManager.instance.debugEvents("Exception when writting new levels values from player prefs: Out of Index");
        }
    }

    public void saveQuestToPlayerPrefs()
    {
        //Save quest with semicolon separator, cause later they names and values are split in diff values  
        ZPlayerPrefs.SetString("quest_" + questID.ToString("00000"), questToString());

        //Save the quest in a persistent list, only if this one wasnt saved already
        if (ZPlayerPrefs.HasKey("questList"))
        {
            // Substring test on the padded id. Because every id is written as five digits plus
            // ';', a five-digit id can only match when it is already listed.
            if (!ZPlayerPrefs.GetString("questList").Contains(questID.ToString("00000")))
            {
                ZPlayerPrefs.SetString("questList", ZPlayerPrefs.GetString("questList") + questID.ToString("00000") + ";");
            }
        }
        else
        {
            ZPlayerPrefs.SetString("questList", questID.ToString("00000") + ";");
        }

    }

    //---Getters/Setters---//

    public int getQuestID()
    {
        return questID;
    }

    public int getPosition()
    {
        return position;
    }

    public int getType()
    {
        return type;
    }

    public string getRewards()
    {
        return reward;
    }

    public int getSteps()
    {
        return steps;
    }

    public int getProgress()
    {
        return progress;
    }

    public void setQuestID(int questID)
    {
        this.questID = questID;
    }

    public void setPosition(int position)
    {
        this.position = position;
    }

    public void setType(int type)
    {
        this.type = type;
    }

    public void setRewards(string reward)
    {
        this.reward = reward;
    }

    public void setSteps(int steps)
    {
        this.steps = steps;
    }

    public void setProgress(int progress)
    {
        this.progress = progress;
        // Setting both fields together keeps a loaded quest from being reported as newly
        // completed.
        previousProgress = progress;//For newly completed quests
    }

    public void incrementProgress(int value)
    {
        this.progress += value;
    }

    /// <summary>
    /// Reports true only once, on the call where progress first reaches steps. Every call moves
    /// previousProgress up to progress, so a second call returns false.
    /// </summary>
    public bool isQuestNewlyCompleted()
    {
        //Look for this quest progress, as it is not progress anymore but prevProgress 
        if (previousProgress < steps && progress >= steps)
        {
            previousProgress = progress;
            return true;
        }

        previousProgress = progress;
        return false;
    }

    public bool isQuestCompleted()
    {
        return progress >= steps;
    }

    //Use to sort list, giving position comparison
    public int CompareTo(Quest other)
    {
        return position.CompareTo(other.getPosition());
    }

    //Values are split by a semicolon
    public string questToString()
    {
        // Rewards are escaped so their own separators survive the outer ';' split: '_' is saved as
        // '-' and ';' as '_'. For example "softCurrency_50" is stored as "softCurrency-50".
        return questID.ToString("00000") + ";" + position.ToString() + ";" + type.ToString() + ";" + reward.Replace('_', '-').Replace(';', '_') + ";" + steps.ToString() + ";";
    }
}
