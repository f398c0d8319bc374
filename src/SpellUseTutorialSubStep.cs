/*
 * Completes its sub-step when the player uses an attack spell in battle, then deactivates itself
 * to stop listening.
 */
using UnityEngine;

public class SpellUseTutorialSubStep : TutorialSubStep
{
    private void OnEnable()
    {
        GameEventsManager.Instance.battleEvents.onPlayerAttackSpellUse += OnSpellUse;
    }

    private void OnDisable()
    {
        GameEventsManager.Instance.battleEvents.onPlayerAttackSpellUse -= OnSpellUse;
    }

    private void OnSpellUse()
    {
        FinishStep();
        gameObject.SetActive(false);
    }
}
