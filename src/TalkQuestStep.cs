/*
 * Quest step completed by talking: entering the trigger as the Player-tagged object, or calling
 * Talk, marks the step talked, finishes it and publishes the flag as a string. A restored state
 * goes through SetQuestStepState, which finishes the step again when it is true. GetStatus returns
 * the same localized talk text whatever the state.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Tables;

public class TalkQuestStep : QuestStep
{
    public string talkID;

    public LocalizedString ObjectString;

    private bool isTalk;

    private void Start()
    {
        // Steps marked isFailQuestStep do not publish their state at start or through Talk.
        if(!isFailQuestStep)
            UpdateState();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Unlike Talk, this path publishes the state without checking isFailQuestStep.
        if(collision.tag == "Player")
        {
            FinishQuestStep();
            isTalk = true;
            UpdateState();
        }
    }

    public void Talk()
    {
        isTalk = true;
        FinishQuestStep();
        if(!isFailQuestStep)
            UpdateState();
    }

    public override void UpdateState()
    {
        // bool.ToString gives "True" or "False", and SetQuestStepState reads that back with
        // bool.Parse.
        string state = isTalk.ToString();

        LocalizedString LocalizeString = new LocalizedString("Quests", "TalkQuestKey");
        LocalizeString.Add("objectToTalk", ObjectString);

        LocalizeString.GetLocalizedString();

        ChangeState(state);
        onQuestStepStatusChange();
    }

    protected override void SetQuestStepState(string state)
    {
        // bool.Parse accepts only true or false text, ignoring case, and throws on anything else.
        isTalk = bool.Parse(state);
        if(isTalk)
            FinishQuestStep();

        UpdateState();
    }

    public override string GetStatus(string state)
    {
        LocalizedString stringToReturn;

        if (bool.Parse(state))
        {
            stringToReturn = new LocalizedString("Quests", "TalkQuestKey");
            stringToReturn.Add("objectToTalk", ObjectString);
        }
        else
        {
            stringToReturn = new LocalizedString("Quests", "TalkQuestKey");
            stringToReturn.Add("objectToTalk", ObjectString);
        }

        return stringToReturn.GetLocalizedString();
    }
}
