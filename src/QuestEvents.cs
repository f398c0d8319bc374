/*
 * Each method raises its matching event with the same arguments, and does nothing while no one
 * listens.
 */
using System;

// Quest events; quests are named by their id.
public class QuestEvents
{
    public event Action<string> onStartQuest;

    public void StartQuest(string id)
    {
        onStartQuest?.Invoke(id);
    }

    public event Action<string> onAdvanceQuest;

    public void AdvanceQuest(string id)
    {
        onAdvanceQuest?.Invoke(id);
    }

    public event Action<string> onFinishQuest;

    public void FinishQuest(string id)
    {
        onFinishQuest?.Invoke(id);
    }

    public event Action<string> onTrackQuest;

    public void TrackQuest(string id)
    {
        onTrackQuest?.Invoke(id);
    }

    public event Action<Quest> onQuestStateChange;

    public void QuestStateChange(Quest quest)
    {
        onQuestStateChange?.Invoke(quest);
    }

    /// <summary>
    /// stepIndex counts within its own list; failStep true means the fail-step list, which
    /// Quest.StoreQuestStepState stores after the steps.
    /// </summary>
    public event Action<string, int, QuestStepState, bool> onQuestStepStateChange;

    public void QuestStepStateChange(string id, int stepIndex, QuestStepState questStepState, bool failStep)
    {
        onQuestStepStateChange?.Invoke(id, stepIndex, questStepState, failStep);
    }

    /// <summary>
    /// Quest posts an empty status when a tracked quest ends or is untracked, which hides the
    /// tracker.
    /// </summary>
    public event Action<string> onTrackedQuestStepStatusChange;

    public void TrackedQuestStepStatusChange(string status)
    {
        onTrackedQuestStepStatusChange?.Invoke(status);
    }
}
