/*
 * Completes its sub-step each time an item is used in battle, without checking which item.
 */
using UnityEngine;

public class ConsumableItemUseTutorialStep : TutorialSubStep
{
    private void OnEnable()
    {
        GameEventsManager.Instance.inventoryEvents.onItemUseInBattle += OnItemUse;
    }

    private void OnDisable()
    {
        GameEventsManager.Instance.inventoryEvents.onItemUseInBattle -= OnItemUse;
    }

    private void OnItemUse()
    {
        FinishStep();
    }
}
