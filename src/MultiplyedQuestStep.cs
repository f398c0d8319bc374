using System.Collections.Generic;
using UnityEngine;

public class MultiplyedQuestStep : QuestStep
{
    [SerializeField] private GameObject[] QuestSteps;
    private Dictionary<GameObject, bool> QuestFinishState = new Dictionary<GameObject, bool>();


    private void Start()
    {
        // Every listed sub-step not finished in a restored state starts unfinished and is spawned,
        // and a null entry is neither tracked nor spawned.
        foreach(var PrefabQuestStep in QuestSteps)
        {
            if (PrefabQuestStep != null && !QuestFinishState.ContainsKey(PrefabQuestStep))
            {
                QuestFinishState[PrefabQuestStep] = false;
                var q = Instantiate(PrefabQuestStep, transform).GetComponent<QuestStep>();
                q.InitializeQuestStep(questID, stepIndex, null);
                q.onFinishEvent.AddListener(() => FinishStep(PrefabQuestStep));

            }
        }
        UpdateState();
    }
    /// <summary>
    /// Marks one sub-step done and records it; the whole step finishes only once every listed
    /// (non-null) entry is true.
    /// </summary>
    public void FinishStep(GameObject step)
    {

        // The key must be an entry of QuestSteps, since the later check looks up every entry.
        QuestFinishState[step] = true;
        UpdateState();
        foreach (var questStep in QuestSteps)
        {

            if (questStep != null && QuestFinishState[questStep] == false)
            {
                return;
            }
        }
        FinishQuestStep();
        return ;
        
    }
    private void UpdateState()
    {
        // One character per entry of QuestSteps: '1' for a finished sub-step, else '0'.
        string state = "";
        foreach (var step in QuestSteps)
            state += step != null && QuestFinishState.TryGetValue(step, out bool finished) && finished ? "1" : "0";

        Debug.Log(state);

        ChangeState(state);
    }
    protected override void SetQuestStepState(string state)
    {
        // Sub-steps marked finished are not spawned again by Start.
        for (int i = 0; i < QuestSteps.Length && i < state.Length; i++)
            if (QuestSteps[i] != null && state[i] == '1') QuestFinishState[QuestSteps[i]] = true;
        UpdateState();
    }
    /// <summary>
    /// The step's own description, whatever the state.
    /// </summary>
    public override string GetStatus(string state)
    {
        return stepDescription.GetLocalizedString();
    }
}
