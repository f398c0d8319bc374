/*
 * Completes its sub-step when the player's attack ends, then deactivates itself, which
 * unsubscribes it in OnDisable.
 */
using UnityEngine;

public class PlayerAttackEndTutorialStep : TutorialSubStep
{
    private void OnEnable()
    {
        GameEventsManager.Instance.battleEvents.onPlayerAttackEnd += onPlayerAttackEnd;
    }
    private void OnDisable()
    {
        GameEventsManager.Instance.battleEvents.onPlayerAttackEnd -= onPlayerAttackEnd;
    }
    private void onPlayerAttackEnd()
    {
        FinishStep();
        gameObject.SetActive(false);
    }
}
