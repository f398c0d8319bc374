/*
 * Completes its sub-step when a battle starts, then hides itself, since the sub-step version of
 * FinishStep does not deactivate the object.
 */
using UnityEngine;

public class BattleStartTutorialStep : TutorialSubStep
{
    private void OnEnable()
    {
        GameEventsManager.Instance.battleEvents.onBattleStarted += OnBattleStarted;
    }

    private void OnDisable()
    {
        GameEventsManager.Instance.battleEvents.onBattleStarted -= OnBattleStarted;
    }

    private void OnBattleStarted()
    {
        FinishStep();
        gameObject.SetActive(false);
    }
}
