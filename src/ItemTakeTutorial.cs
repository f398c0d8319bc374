/*
 * Starts its tutorial the first time a usable item is picked up while active; other item types are
 * ignored.
 */
using UnityEngine;

public class ItemTakeTutorial : Tutorial
{
    private void OnEnable()
    {
        GameEventsManager.Instance.inventoryEvents.onItemTaked += onFirstItemTaked;
    }

    private void OnDisable()
    {
        GameEventsManager.Instance.inventoryEvents.onItemTaked -= onFirstItemTaked;
    }

    private void onFirstItemTaked(ItemData item, int count)
    {
        if (!actived) { return; }
        if (item is not UseItemData)
            return;

        // Cleared before TutorialStart, so this handler acts at most once.
        actived = false;
        TutorialStart();
    }
}
