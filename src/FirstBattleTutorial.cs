/*
 * Starts its tutorial at a battle start while still active, blocking and closing the game menu;
 * ending it sets a game flag and lifts the menu block.
 */
using UnityEngine;

public class FirstBattleTutorial : Tutorial
{
    private void OnEnable()
    {
        GameEventsManager.Instance.battleEvents.onBattleStarted += onBattleStarted;
    }

    private void OnDisable()
    {
        GameEventsManager.Instance.battleEvents.onBattleStarted -= onBattleStarted;
    }

    private void onBattleStarted()
    {
        if (!actived) { return; }
        TutorialStart();
        GameEventsManager.Instance.uiEvents.ChangeBlockMenuState(true);
        GameEventsManager.Instance.uiEvents.CloseMenu();
    }

    public override void TutorialEnd()
    {
        // Set before base.TutorialEnd, so listeners of the end event already see the flag.
        GameFlags.Instance.SetFlag("BattleTutrorial1End");
        base.TutorialEnd();
        GameEventsManager.Instance.uiEvents.ChangeBlockMenuState(false);
    }
}
