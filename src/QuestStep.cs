/*
 * Runs one step of a quest: InitializeQuestStep sets the quest id, step index and any saved state,
 * and subclasses then report progress through ChangeState and FinishQuestStep to the quest events.
 * A fail step ends the whole quest instead of advancing it. A part of a MultiplyedQuestStep
 * reports only to its parent and is not destroyed. An attached marker can take a missing
 * description or name from the step or its quest.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Events;

public abstract class QuestStep : MonoBehaviour
{
    private bool isFinished;

    protected string questID;
    protected int stepIndex;

    public bool isMultiplyedQuest;
    [HideInInspector] public bool isFailQuestStep;

    [SerializeField] protected LocalizedString stepDescription;

    public UnityEvent onFailEvent;
    public UnityEvent onFinishEvent;
    public QuestMarker stepMarker;

    protected abstract void SetQuestStepState(string state);
    public abstract string GetStatus(string state);

    /// <summary>
    /// Call this before FinishQuestStep or ChangeState, since both send questID. A null or empty
    /// saved state leaves the subclass's defaults. The marker fallback runs last because the name
    /// lookup needs questID.
    /// </summary>
    public void InitializeQuestStep(string questID, int stepIndex, string questStepState)
    {
        this.questID = questID;
        this.stepIndex = stepIndex;

        if (!string.IsNullOrEmpty(questStepState))
            SetQuestStepState(questStepState);

        ApplyMarkerInfoFallback();
    }

    protected void FinishQuestStep()
    {
        if (isFinished) return;

        // A fail step returns before isFinished is set and never calls AdvanceQuest or
        // onFinishEvent.
        if (isFailQuestStep)
        {
            onFailEvent.Invoke();
            GameEventsManager.Instance.questEvents.FinishQuest(questID);
            return;
        }

        isFinished = true;
        // A part of a MultiplyedQuestStep reports to its parent (onFinishEvent), not to the quest.
        if (isMultiplyedQuest) IsMultiplyFinishEventInvoke();
        else GameEventsManager.Instance.questEvents.AdvanceQuest(questID);

        // Only a standalone step fires onFinishEvent and destroys its GameObject, after
        // AdvanceQuest has been sent.
        if (!isMultiplyedQuest)
        {
            onFinishEvent.Invoke();
            Destroy(gameObject);
        }
    }

    public void IsMultiplyFinishEventInvoke() => onFinishEvent.Invoke();

    protected void ChangeState(string newState)
    {
        // A part of a MultiplyedQuestStep shares its parent's state slot, where the parent keeps
        // which parts are finished.
        if (isMultiplyedQuest) return;
        GameEventsManager.Instance.questEvents.QuestStepStateChange(
            questID,
            stepIndex,
            new QuestStepState(newState),isFailQuestStep);
    }
    protected void onQuestStepStatusChange()
    {
        QuestManager.Instance.QuestStepStatusUpdate(questID);
    }
    public bool GetFinish()
    {
        return isFinished;
    }
    public virtual void UpdateState()
    {

    }
    public virtual void TrackMarker(bool track)
    {
        if (stepMarker == null)
            return;

        // Tracked stores what MarkerController returns, which may differ from the requested value.
        stepMarker.Tracked = MarkerController.Instance.TrackMark(stepMarker, track);
    }
    protected void ApplyMarkerInfoFallback()
    {
        if (stepMarker == null) return;

        // Description
        if (stepMarker.MarkerDescription == null || stepMarker.MarkerDescription.IsEmpty)
        {
            if (stepDescription != null && !stepDescription.IsEmpty)
            {
                stepMarker.MarkerDescription = stepDescription;
                stepMarker.HasInfo = true;
            }
        }

        // Name
        if (stepMarker.MarkerName == null || stepMarker.MarkerName.IsEmpty)
        {
            // If the quest is not in the map, or its info lacks a displayName or a non-empty
            // localizedString, the marker name stays empty.
            if (QuestManager.Instance.GetQuestMap().TryGetValue(questID, out var quest))
            {
                if (quest.info != null &&
                    quest.info.displayName != null &&
                    !quest.info.localizedString.IsEmpty)
                {
                    stepMarker.MarkerName = quest.info.localizedString;
                    stepMarker.HasInfo = true;
                }
            }
        }
    }

    protected void UpdateMarkerDescription(string state)
    {
        if (stepMarker == null)
            return;
        Debug.Log(state);
        // The marker shows the subclass's GetStatus text for this state.
        stepMarker.RuntimeDescription = GetStatus(state);
    }
}
