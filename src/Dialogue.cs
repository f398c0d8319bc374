/*
 * A dialogue asset holds an array of lines, a start node, speakers and game events. Lines link to
 * each other by ID, and GetLineIndex turns an ID into an array position by linear search.
 * GetStartIndex tries the start node's conditional branches in order and takes the first whose
 * conditions all pass in DialogueConditionChecker; if none pass, it uses the node's default ID.
 * The checker tests item, quest, flag and stat conditions against game singletons, and answers use
 * it to choose their next line. A position of -1 means there is no line, and DialogueManager
 * treats it as the end of the dialogue.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewDialogue", menuName = "Dialogue/Dialogue")]
public class Dialogue : ScriptableObject
{
    /// <summary>
    /// A line's array position and its ID are separate, so code that starts from an ID must go
    /// through GetLineIndex.
    /// </summary>
    [SerializeField] DialogueLine[] DialogueLines;
    [Header("Start Nodes")]
    [SerializeField] DialogueStartNode startNode = new DialogueStartNode();
    
    public List<SpeakerData> speakers = new List<SpeakerData>();
    public List<GameEvent> gameEvents = new List<GameEvent>();

    public int GetStartIndex()
    {
        if (startNode != null)
        {
            // сначала проверяем condition-ветки
            if (startNode.conditionalNextLines != null)
            {
                foreach (var condition in startNode.conditionalNextLines)
                {
                    // An empty conditions list passes, so a branch with no conditions always wins
                    // once it is reached.
                    if (DialogueConditionChecker.AreConditionsMet(condition.conditions))
                    {
                        // If the chosen branch's ID matches no line, this returns -1 and the
                        // default ID is not tried.
                        return GetLineIndex(condition.NextLineID);
                    }
                }
            }

            // fallback — default
            return GetLineIndex(startNode.defaultNextLineID);
        }

        // если нет StartNode — берём первую строку
        return  DialogueLines.Length > 0 ? 0 : -1;
    }
    public DialogueLine GetDialogueLine(int index)
    {
        // The index must be a valid array position; -1 and other out-of-range values throw.
        return DialogueLines[index];
    }
    public int GetLenght()
    {
        return DialogueLines.Length;
    }

    /// <summary>
    /// Returns the position of the first line with this ID, so if IDs repeat, the earlier line
    /// wins. The default NextLineID of -1 gives -1 unless some line has ID -1.
    /// </summary>
    public int GetLineIndex(int lineID)
    {
        for(int i = 0; i < DialogueLines.Length; i++)
        {
            if(DialogueLines[i].ID == lineID) { return i; }
        }
        return -1;
    }

    /// <summary>
    /// Speakers are matched on their name key; if none matches, this returns null.
    /// </summary>
    public SpeakerData GetSpeaker(string id)
    {
        for (int i = 0; i < speakers.Count; i++)
        {
            if(speakers[i].name.key == id)
            {
                return speakers[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the first event whose eventID matches, or null; callers use ?. before Raise.
    /// </summary>
    public GameEvent GetGameEvent(string id)
    {
        foreach (var item in gameEvents)
        {
            if(item.eventID == id)
            {
                return item;
            }
        }
        return null;
    }

}

// 🔧 Условия


public static class DialogueConditionChecker
{
    /// <summary>
    /// Combines all conditions with AND, so any failed check returns false at once. An empty list
    /// returns true, and a condition type not listed in the switch passes.
    /// </summary>
    public static bool AreConditionsMet(List<Condition> conditions)
    {
        foreach (var c in conditions)
        {
            switch (c.conditionType)
            {
                case ConditionType.HasItem:
                    // The parameter must be a numeric item ID, because int.Parse throws
                    // FormatException on other text; the inventory is asked for that item with a
                    // count of 1.
                    if (!Inventory.Instance.HasItem(int.Parse(c.parameter),1)) return false;
                    break;

                case ConditionType.QuestCompleted:
                    if (!QuestManager.Instance.IsQuestCompleted(c.parameter)) return false;
                    break;

                case ConditionType.CustomFlag:
                    if (!GameFlags.Instance.HasFlag(c.parameter)) return false;
                    break;

                case ConditionType.StatComparison:
                    int playerValue = GetPlayerStatLevel(c.statType);
                    if (!Compare(playerValue, c.op, c.threshold)) return false;
                    break;
            }
        }

        return true; // все условия выполнены
    }

    /// <summary>
    /// Returns a line ID, not a position: the first conditional branch whose conditions pass,
    /// otherwise the answer's own NextLineID.
    /// </summary>
    public static int GetIDFromAnswer(DialogueAnswer answer)
    {
        foreach (var condition in answer.conditionalNextLines)
        {
            if (AreConditionsMet(condition.conditions))
            {
                return condition.NextLineID;
            }
        }
        return answer.NextLineID;
    }

    /// <summary>
    /// Reads the upgrade level of the player unit's stat; stat types not listed here count as level
    /// 0.
    /// </summary>
    private static int GetPlayerStatLevel(UnitStatType type)
    {
        var unitUpgrade = Player.Instance.AllyParty.PlayerUnit.unitUpgrade;
        switch (type)
        {
            case UnitStatType.MaxStamina: return unitUpgrade.MaxStamina.Level;
            case UnitStatType.Reaction: return unitUpgrade.Reaction.Level;
            case UnitStatType.Discrisment: return unitUpgrade.Discrisment.Level;
            case UnitStatType.MaxAura: return unitUpgrade.MaxAura.Level;    
                
        }
        return 0;
    }

    /// <summary>
    /// The player value is on the left, so a level of 3 with GreaterOrEqual and a threshold of 3
    /// passes. An operator not listed here fails.
    /// </summary>
    private static bool Compare(int value, ComparisonType op, int threshold)
    {
        switch (op)
        {
            case ComparisonType.LessThan: return value < threshold;
            case ComparisonType.LessOrEqual: return value <= threshold;
            case ComparisonType.Equal: return value == threshold;
            case ComparisonType.GreaterOrEqual: return value >= threshold;
            case ComparisonType.GreaterThan: return value > threshold;
        }
        return false;
    }
}
