/*
 * Completes its sub-step when a battle is won, then deactivates itself, which also unsubscribes it
 * through OnDisable.
 */
using UnityEngine;

public class BattleWinTutorialStep : TutorialSubStep
{
    private void OnEnable()
    {
        GameEventsManager.Instance.battleEvents.onBattleWin += OnBattleWin;
    }

    private void OnDisable()
    {
        GameEventsManager.Instance.battleEvents.onBattleWin -= OnBattleWin;
    }

    private void OnBattleWin()
    {
        FinishStep();
        gameObject.SetActive(false);
    }
}
