/*
 * A step completed by whichever sub-step finishes first. ActivateSubSteps shows all of them, and
 * OnSubStepComplete runs once, firing onStepComplete and advancing the tutorial.
 */
using UnityEngine;
using UnityEngine.Events;

public class TutorialStepWithSubSteps : TutorialStep
{
    [SerializeField] private TutorialStep[] subSteps;
    [SerializeField] private UnityEvent onStepComplete;
    private bool isSubStepCompleted = false;

    void Start()
    {
    }

    public void ActivateSubSteps()
    {
        foreach (TutorialStep subStep in subSteps)
        {
            subStep.gameObject.SetActive(true);
        }
    }

    public void OnSubStepComplete()
    {
        // The flag is never reset, so repeated reports from sub-steps are ignored.
        if (!isSubStepCompleted)
        {
            isSubStepCompleted = true;
            onStepComplete.Invoke();
            FinishStep();
        }
    }
}
