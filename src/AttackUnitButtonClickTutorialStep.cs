/*
 * Completes its sub-step when the player starts an attack; the object stays enabled, so later
 * attacks reach the parent again, which ignores them.
 */
using UnityEngine;

public class AttackUnitButtonClickTutorialStep : TutorialSubStep
{
    private void OnEnable()
    {
        GameEventsManager.Instance.battleEvents.onPlayerAttackStart += PlayerAttackStarted;
    }

    private void OnDisable()
    {
        GameEventsManager.Instance.battleEvents.onPlayerAttackStart -= PlayerAttackStarted;
    }

    private void PlayerAttackStarted()
    {
        FinishStep();
    }
}
