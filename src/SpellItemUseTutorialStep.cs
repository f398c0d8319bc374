/*
 * Completes its sub-step when the player activates a spell, as reported by the player events.
 */
using UnityEngine;

public class SpellItemUseTutorialStep : TutorialSubStep
{
    private void OnEnable()
    {
        GameEventsManager.Instance.playerEvents.onPlayerSpellActivate += SpellActivated;
    }
    private void OnDisable()
    {
        GameEventsManager.Instance.playerEvents.onPlayerSpellActivate -= SpellActivated;
    }

    private void SpellActivated()
    {
        FinishStep();
    }
}
