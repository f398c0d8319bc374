using System.Collections.Generic;
using UnityEngine;

public class MultiplyedQuestStep : QuestStep
{
    [SerializeField] private GameObject[] QuestSteps;
    private Dictionary<GameObject, bool> QuestFinishState = new Dictionary<GameObject, bool>();


    private void Start()
    {
        // Every listed sub-step starts unfinished, and a null entry is neither tracked nor spawned.
        QuestFinishState = new Dictionary<GameObject, bool>(QuestSteps.Length);
        foreach(var QuestStep in QuestSteps)
        {
            var PrefabQuestStep = QuestStep;
            if (PrefabQuestStep != null)
            {
                QuestFinishState[PrefabQuestStep] = false;
                var q = Instantiate(PrefabQuestStep, transform).GetComponent<QuestStep>();
                q.InitializeQuestStep(questID, stepIndex, null);
                q.onFinishEvent.AddListener(() => FinishStep(PrefabQuestStep));

            }
        }
    }
    /// <summary>
    /// Marks one sub-step done; the whole step finishes only once every listed entry is true.
    /// </summary>
    public void FinishStep(GameObject step)
    {

        // The key must be an entry of QuestSteps, since the later check looks up every entry.
        QuestFinishState[step] = true;
        foreach (var currentState in QuestSteps)
        {

            if (currentState != null && QuestFinishState[currentState] == false)
            {
                return;
            }
        }
        FinishQuestStep();
        return ;
        
    }
    private void UpdateState()
    {
        string state = QuestFinishState.ToString();

        Debug.Log(state);

        ChangeState(state);
    }
    protected override void SetQuestStepState(string state)
    {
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
