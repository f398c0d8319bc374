/*
 * Completes its sub-step when the enemy's turn ends, then deactivates itself so it stops listening
 * for further turn ends.
 */
using UnityEngine;

public class EnemyTurnEndTutorialStep : TutorialSubStep
{
    private void OnEnable()
    {
        GameEventsManager.Instance.battleEvents.onEnemyTurnEnd += OnEnemyTurnEnd;
    }

    private void OnDisable()
    {
        GameEventsManager.Instance.battleEvents.onEnemyTurnEnd -= OnEnemyTurnEnd;
    }

    private void OnEnemyTurnEnd()
    {
        FinishStep();
        gameObject.SetActive(false);
    }
}
