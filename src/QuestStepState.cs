/*
 * Serializable wrapper around a step's state string, with value, copy and parameterless
 * constructors.
 */
using System;
[Serializable]
public class QuestStepState
{
    public string state;
    public QuestStepState(string state)
    {
        this.state = state;
    }
    public QuestStepState(QuestStepState state)
    {
        this.state = state.state;
    }
    public QuestStepState()
    {
        this.state = "";
    }
}
