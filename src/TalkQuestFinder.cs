using UnityEngine;

public class TalkQuestFinder : MonoBehaviour
{
    [SerializeField] private Transform questsStepsParent;

    /// <summary>
    /// Calls Talk on every direct child TalkQuestStep whose talkID matches, so duplicates all
    /// advance.
    /// </summary>
    public void FinishTalkQuest(string talkID)
    {
        for (int i = 0; i < questsStepsParent.childCount; i++)
        {
            // Only direct children are searched, not deeper descendants.
            if (questsStepsParent.GetChild(i).GetComponent<TalkQuestStep>())
            {
                TalkQuestStep stepData = questsStepsParent.GetChild(i).GetComponent<TalkQuestStep>();
                if (stepData.talkID == talkID)
                {
                    stepData.Talk();
                }
            }
        }
    }
}
