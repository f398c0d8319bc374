using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Live state of one quest: its state, current step and the saved state of every step. The
/// states array holds the steps first, then the fail steps.
/// </summary>
public class Quest
{
    public QuestInfoSO info;
    public QuestState state;
    public bool isTracked;

    private int currentQuestStepIndex;
    private QuestStepState[] questStepStates;

    private QuestStep currentQuestStep;
    private List<GameObject> questStepObjects = new List<GameObject>();

    public Quest(QuestInfoSO questInfo)
    {
        info = questInfo;
        state = QuestState.REQUIREMENT_NOT_MET;
        questStepStates = CreateStepStates();
    }

    // Restores saved progress.
    public Quest(QuestInfoSO questInfo, QuestState questState, int currentQuestStepIndex, QuestStepState[] questStepStates)
    {
        info = questInfo;
        state = questState;
        this.currentQuestStepIndex = currentQuestStepIndex;
        this.questStepStates = questStepStates;
    }

    private int StepCount => info.questStepPrefabs.Length;
    private int FailStepCount => info.failQuestStepPrefabs.Length;

    private QuestStepState[] CreateStepStates()
    {
        QuestStepState[] states = new QuestStepState[StepCount + FailStepCount];
        for (int i = 0; i < states.Length; i++)
        {
            states[i] = new QuestStepState();
        }
        return states;
    }

    /// <summary>
    /// (Re)creates the step objects under parent. A quest not yet in progress starts from its
    /// first step; one in progress keeps its saved progress.
    /// </summary>
    public void InitializeQuest(Transform parent)
    {
        DestroyQuestStepObjects();
        if (state != QuestState.IN_PROGRESS)
        {
            currentQuestStepIndex = 0;
            questStepStates = CreateStepStates();
        }
        if (!CurrentStepExists())
            return;

        // Fail steps first: a current step that finishes at once clears them with the quest.
        for (int i = 0; i < FailStepCount; i++)
        {
            GameObject failStepObject = Object.Instantiate(info.failQuestStepPrefabs[i], parent);
            questStepObjects.Add(failStepObject);
            QuestStep failStep = failStepObject.GetComponent<QuestStep>();
            failStep.isFailQuestStep = true;
            failStep.InitializeQuestStep(info.id, i, questStepStates[StepCount + i].state);
        }
        InstantiateCurrentQuestStep(parent);
    }

    public void InstantiateCurrentQuestStep(Transform parent)
    {
        if (!CurrentStepExists())
            return;

        int stepIndex = currentQuestStepIndex;
        GameObject stepObject = Object.Instantiate(info.questStepPrefabs[stepIndex], parent);
        questStepObjects.Add(stepObject);
        QuestStep step = stepObject.GetComponent<QuestStep>();
        currentQuestStep = step;
        // A restored step may finish here and move the quest on, which replaces currentQuestStep.
        step.InitializeQuestStep(info.id, stepIndex, questStepStates[stepIndex].state);

        if (isTracked && currentQuestStep == step)
            SetTracked(true);
    }

    /// <summary>
    /// False, and nothing changes, when there is no current step.
    /// </summary>
    public bool MoveToNextStep()
    {
        if (!CurrentStepExists())
            return false;
        currentQuestStepIndex++;
        return true;
    }

    public bool CurrentStepExists()
    {
        return currentQuestStepIndex < StepCount;
    }

    /// <summary>
    /// After the last step: the step objects left (multiplied steps, fail steps) are removed.
    /// </summary>
    public void ClearQuestSteps()
    {
        DestroyQuestStepObjects();
    }

    /// <summary>
    /// On finish or fail: every step object goes, and a tracked quest's status is emptied, which
    /// hides the tracker.
    /// </summary>
    public void DestroyAllQuestSteps()
    {
        DestroyQuestStepObjects();
        if (isTracked)
            Singleton<GameEventsManager>.Instance.questEvents.TrackedQuestStepStatusChange(string.Empty);
    }

    private void DestroyQuestStepObjects()
    {
        for (int i = 0; i < questStepObjects.Count; i++)
        {
            if (questStepObjects[i] != null)
                Object.Destroy(questStepObjects[i]);
        }
        questStepObjects.Clear();
        currentQuestStep = null;
    }

    /// <summary>
    /// Fail steps have their own indexes, stored after the steps.
    /// </summary>
    public void StoreQuestStepState(QuestStepState questStepState, int stepIndex, bool isFailStep)
    {
        questStepStates[isFailStep ? StepCount + stepIndex : stepIndex] = questStepState;
    }

    /// <summary>
    /// The current step's text for its stored state; empty while the step has not reported one.
    /// </summary>
    public string GetCurrentStepStatus()
    {
        if (!CurrentStepExists() || currentQuestStep == null)
            return string.Empty;
        string stepState = questStepStates[currentQuestStepIndex].state;
        if (string.IsNullOrEmpty(stepState))
            return string.Empty;
        return currentQuestStep.GetStatus(stepState);
    }

    /// <summary>
    /// Sets the flag, has the current step track its marker, and posts the status (empty when
    /// untracked).
    /// </summary>
    public void SetTracked(bool tracked)
    {
        isTracked = tracked;
        if (currentQuestStep != null)
            currentQuestStep.TrackMarker(tracked);
        Singleton<GameEventsManager>.Instance.questEvents.TrackedQuestStepStatusChange(tracked ? GetCurrentStepStatus() : string.Empty);
    }

    /// <summary>
    /// Clears the flag and, if it was tracked, the step marker's tracking; posts nothing, so the
    /// newly tracked quest's status stays.
    /// </summary>
    public void DisableTracked()
    {
        if (isTracked && currentQuestStep != null)
            currentQuestStep.TrackMarker(false);
        isTracked = false;
    }

    public QuestData GetQuestData()
    {
        return new QuestData(state, currentQuestStepIndex, questStepStates, isTracked);
    }
}
