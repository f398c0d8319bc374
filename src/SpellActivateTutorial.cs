/*
 * Starts its tutorial when a spell-activate item is picked up while it is active and no other
 * tutorial is running. It holds the player in the Wait state until the tutorial ends, then returns
 * them to Walk.
 */
using UnityEngine;

public class SpellActivateTutorial : Tutorial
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
        if (!actived)
            return;

        // Checked here as well as in TutorialStart, so the player is not put into Wait when
        // another tutorial is already running.
        if (item is SpellActivateItemData && !TutorialManager.Instance.PlayerInTutorial)
        {
            PlayerController.Instance.SetState(PlayerControllerState.Wait);
            TutorialStart();
        }
    }

    public override void TutorialEnd()
    {
        base.TutorialEnd();
        PlayerController.Instance.SetState(PlayerControllerState.Walk);
    }
}
