/*
 * Turns the quest map into two parallel arrays, quest IDs and JSON quest data, which share each
 * index.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameQuestsData
{
    public string[] questKeyID;
    public string[] questsData;

    /// <summary>
    /// Load from already existing active quest map
    /// </summary>
    public GameQuestsData(Dictionary<string, Quest> questMap)
    {
        questsData = new string[questMap.Count];
        questKeyID = new string[questMap.Count];
        int index = 0;

        // Order follows the dictionary's enumeration, so element i of questKeyID belongs to
        // element i of questsData.
        foreach (Quest quest in questMap.Values)
        {

            questKeyID[index] = quest.info.id;
            questsData[index] = SaveQuest(quest);
            index++;
        }

    }

    /// <summary>
    /// Saves quest as json string
    /// </summary>

    private string SaveQuest(Quest quest)
    {
        try
        {
            QuestData questdata = quest.GetQuestData();
            return JsonUtility.ToJson(questdata);
        }
        catch (System.Exception e)
        {
            Debug.Log("Failed tp save quest with id " + quest.info.id + ":" + e);
        }

        // On a failed save the ID is still recorded, but its data entry is an empty string.
        return "";
    }
}
