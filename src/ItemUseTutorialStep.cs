/*
 * Completes its sub-step and hides itself only when an item with the configured id is used; other
 * items are ignored and it keeps listening.
 */
using UnityEngine;

public class ItemUseTutorialStep : TutorialSubStep
{
    [SerializeField] private int itemId;

    private void OnEnable()
    {
        GameEventsManager.Instance.inventoryEvents.onItemUse += OnItemUse;
    }

    private void OnDisable()
    {
        GameEventsManager.Instance.inventoryEvents.onItemUse -= OnItemUse;
    }

    private void OnItemUse(ItemData item)
    {
        if(item.Id == itemId)
        {
            FinishStep();
            gameObject.SetActive(false);
        }
    }
}
