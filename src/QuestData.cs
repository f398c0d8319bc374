/*
 * Serializable snapshot of one quest's state, current step index, per-step states and tracked
 * flag, saved as JSON by GameQuestsData.
 */
using System;

[Serializable]
public class QuestData
{
    public QuestState state;
    public int questStepIndex;

    public bool IsTracked;
    
    public QuestStepState[] questStepStates;

    public QuestData(QuestState state, int questStepIndex, QuestStepState[] questStepStates, bool isTracked)
    {
        this.state = state;
        this.questStepIndex = questStepIndex;
        this.questStepStates = questStepStates;
        IsTracked = isTracked;
    }
}
