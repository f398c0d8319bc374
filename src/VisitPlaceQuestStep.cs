/*
 * Quest step that finishes when the Player-tagged object enters its trigger while CanFinish allows
 * it. The visited flag is published as "True" or "False" and restored through SetQuestStepState,
 * which finishes the step again when it is true. The status text is the step description whatever
 * the state.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Tables;

public class VisitPlaceQuestStep : QuestsStepsOnOneScene
{
    bool isVisited;

    [SerializeField] LocalizedString PlaceName;

    protected override void Start()
    {
        base.Start();
        // Publishes the initial unvisited state after the base setup.
        UpdateState();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // An entry made while CanFinish is false does nothing, so the player must enter again
        // later.
        if(collision.tag == "Player" && CanFinish())
        {
            isVisited = true;
            string state = isVisited.ToString();
            string status = stepDescription.GetLocalizedString();
            FinishQuestStep();
            UpdateState();
        }
    }

    public override void UpdateState()
    {
        string state = isVisited.ToString();

        ChangeState(state);
        onQuestStepStatusChange();
    }

    protected override void SetQuestStepState(string state)
    {
        // bool.Parse reads back the "True" or "False" that UpdateState publishes.
        isVisited = bool.Parse(state);

        if(isVisited)
            FinishQuestStep();

        UpdateState();
    }
    public override string GetStatus(string state)
    {
        return stepDescription.GetLocalizedString();
    }
}
