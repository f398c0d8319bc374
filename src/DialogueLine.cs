/*
 * Serializable data types describe a dialogue graph. Lines and answers point to their next line by
 * ID, answers carry conditions for being shown and conditional branches, and the start node picks
 * the first line. A next ID that matches no line, such as the default -1, ends the dialogue.
 */
using System.Collections.Generic;
using NorderenLocalization;
using UnityEngine;

[System.Serializable]
public class DialogueLine

{
    public int ID;
    public LocalizedString dialogueLocalizedString;
    /// <summary>
    /// Must match the name key of a SpeakerData in the dialogue's speakers list.
    /// </summary>
    public string speakerKey;
    /// <summary>
    /// Loaded from Resources under "Speaker/"; if no sprite is found, the speaker image is hidden.
    /// </summary>
    public string speakerSpritePath;
    /// <summary>
    /// Raised when the player moves on from this line, not when the line appears.
    /// </summary>
    public string EventID;
    public DialogueAnswer[] answers;
    public int NextLineID = -1;
}

[System.Serializable]
public class DialogueAnswer
{
    public LocalizedString dialogueLocalizedString;
    public string EventID;
    /// <summary>
    /// Null or all-passing conditions show the answer; otherwise the answer is left out.
    /// </summary>
    public List<Condition> conditions;
    /// <summary>
    /// Checked in order before NextLineID; the first branch whose conditions pass decides the next
    /// line.
    /// </summary>
    public List<ConditionalNextLine> conditionalNextLines;
    public int NextLineID = -1;
}

[System.Serializable]
public class ConditionalNextLine
{
    public List<Condition> conditions;
    public int NextLineID;
}

[System.Serializable]
public class DialogueStartNode
{
    public int defaultNextLineID;
    public List<ConditionalNextLine> conditionalNextLines;
}


[System.Serializable]
public class Condition
{
    public ConditionType conditionType;
    public string parameter;          // id предмета, имя квеста или флаг
    public UnitStatType statType;     // если нужно проверять статы
    public ComparisonType op;         // для числовых сравнений
    public int threshold;              // пороговое значение
}
