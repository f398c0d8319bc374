/*
 * Starts its tutorial at a battle start once the first battle tutorial is no longer active,
 * blocking and closing the game menu; ending it lifts the menu block.
 */
using UnityEngine;

public class UseItemsBattleTutorial : Tutorial
{
    [SerializeField] private FirstBattleTutorial firstBattleTutor;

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
        if (!actived || firstBattleTutor.GetActiveStatus()) { return; }
        TutorialStart();
        GameEventsManager.Instance.uiEvents.ChangeBlockMenuState(true);
        GameEventsManager.Instance.uiEvents.CloseMenu();
    }

    public override void TutorialEnd()
    {
        base.TutorialEnd();
        GameEventsManager.Instance.uiEvents.ChangeBlockMenuState(false);
    }
}
