/*
 * Sub-step that reports completion to its parent step instead of advancing the tutorial itself,
 * and does nothing without a parent.
 */
using UnityEngine;

public abstract class TutorialSubStep : TutorialStep
{
    [SerializeField] private TutorialStepWithSubSteps parentStep;

    public override void FinishStep()
    {
        if (parentStep != null)
        {
            parentStep.OnSubStepComplete();
        }
    }
}
