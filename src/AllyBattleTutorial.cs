/*
 * Runs a tutorial at the start of a battle, but only once an ally has joined the party. The game
 * menu is blocked and closed while it plays and unblocked when it ends. The ally flag lives only
 * in memory and is set by any party-add event received while enabled.
 */
using UnityEngine;

public class AllyBattleTutorial : Tutorial
{
    private bool AllyInTeam = false;

    private void OnEnable()
    {
        GameEventsManager.Instance.battleEvents.onBattleStarted += onBattleStarted;
        GameEventsManager.Instance.playerEvents.onUnitAddedToAllyParty += AllyAdded;
    }

    private void OnDisable()
    {
        GameEventsManager.Instance.battleEvents.onBattleStarted -= onBattleStarted;
        GameEventsManager.Instance.playerEvents.onUnitAddedToAllyParty -= AllyAdded;
    }

    private void onBattleStarted()
    {
        if (!actived || !AllyInTeam) { return; }
        TutorialStart();
        GameEventsManager.Instance.uiEvents.ChangeBlockMenuState(true); 
        GameEventsManager.Instance.uiEvents.CloseMenu();
    }

    private void AllyAdded(Unit unit)
    {
        AllyInTeam = true;
    }

    public override void TutorialEnd()
    {
        base.TutorialEnd();
        GameEventsManager.Instance.uiEvents.ChangeBlockMenuState(false);
    }
}
