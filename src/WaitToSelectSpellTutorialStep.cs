/*
 * Completes its sub-step when a spell is selected in battle; it stays enabled, so later selections
 * reach the parent, which ignores them.
 */
using UnityEngine;

public class WaitToSelectSpellTutorialStep : TutorialSubStep
{
    private void OnEnable()
    {
        GameEventsManager.Instance.battleEvents.onSpellSelect += PlayerSpellSelected;
    }

    private void OnDisable()
    {
        GameEventsManager.Instance.battleEvents.onSpellSelect -= PlayerSpellSelected;
    }

    private void PlayerSpellSelected()
    {
        FinishStep();
    }
}
