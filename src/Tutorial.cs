/*
 * Base for a tutorial made of ordered steps. TutorialStart claims the shared TutorialManager flag
 * and shows step zero, and each finished step calls GoToNextStep to show the next step or end
 * after the last. TutorialEnd clears actived, raises the end event and releases the flag; getData
 * saves actived and ID.
 */
using UnityEngine;
using UnityEngine.Playables;

public class Tutorial : MonoBehaviour
{
    [SerializeField] private int ID;

    public TutorialStep[] Steps;

    protected bool actived = true;

    private int currentIndex;

    public void TutorialStart()
    {
        if (TutorialManager.Instance.PlayerInTutorial)
            return;

        TutorialManager.Instance.SetPlayerInTutorialState(true);
        currentIndex = 0;
        Steps[currentIndex].gameObject.SetActive(true);
        Steps[currentIndex].OnStepStart();
    }

    public virtual void TutorialEnd()
    {
        actived = false;
        GameEventsManager.Instance.tutorialEvents.TutorialEnd(this);
        TutorialManager.Instance.SetPlayerInTutorialState(false);
    }

    public virtual void GoToNextStep()
    {
        currentIndex++;
        // With three steps, finishing index 2 makes currentIndex 3, which ends the tutorial.
        if(currentIndex >= Steps.Length)
        {
            TutorialEnd();
            return;
        }
        Steps[currentIndex].gameObject.SetActive(true);
        Steps[currentIndex].OnStepStart();
    }

    public bool GetActiveStatus()
    {
        return actived;
    }

    public int GetID() => ID;

    public void LoadTutorialData(TutorialData data)
    {
        // Records for other tutorials are ignored, so the same data can be offered to every
        // tutorial.
        if (data.tutorialID != ID)
        {
            return;
        }

        actived = data.actived;
    }

    public TutorialData getData()
    {
        return new TutorialData { actived = actived, tutorialID = ID };
    }
}
