/*
 * Completes its sub-step when the begin-item-use event fires in battle; it stays enabled, so later
 * events reach the parent, which ignores them.
 */
using UnityEngine;

public class WaitToClickBeginUseButtonInBattleTutorialStep : TutorialSubStep
{
    private void OnEnable()
    {
        GameEventsManager.Instance.inventoryEvents.onBeginItemUseInBattle += UseButtonClick;
    }

    private void OnDisable()
    {
        GameEventsManager.Instance.inventoryEvents.onBeginItemUseInBattle -= UseButtonClick;
    }

    private void UseButtonClick()
    {
        FinishStep();
    }
}
