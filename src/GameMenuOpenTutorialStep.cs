/*
 * Completes its sub-step when the game menu is opened, as reported by the UI open-menu event.
 */
using UnityEngine;

public class GameMenuOpenTutorialStep : TutorialSubStep
{
    private void OnEnable()
    {
        GameEventsManager.Instance.uiEvents.onOpenMenu += MenuOpened;
    }

    private void OnDisable()
    {
        GameEventsManager.Instance.uiEvents.onOpenMenu -= MenuOpened;
    }

    private void MenuOpened()
    {
        FinishStep();
    }
}
