using UnityEngine;

public class TalkQuestFinder : MonoBehaviour
{
    [SerializeField] private Transform questsStepsParent;

    /// <summary>
    /// Calls Talk on every TalkQuestStep below the parent (also the parts of multiplied steps)
    /// whose talkID matches, so duplicates all advance.
    /// </summary>
    public void FinishTalkQuest(string talkID)
    {
        foreach (TalkQuestStep talkStep in questsStepsParent.GetComponentsInChildren<TalkQuestStep>())
        {
            if (talkStep.talkID == talkID)
            {
                talkStep.Talk();
            }
        }
    }
}
