/*
 * Starts its tutorial at a battle start only once the use-items battle tutorial has finished and
 * the player has activated a spell. It blocks and closes the game menu until the tutorial ends.
 */
using UnityEngine;

public class SpellsBattleTutorial : Tutorial
{
    [SerializeField] private UseItemsBattleTutorial useItemsBattleTutorial;
    
    /// <summary>
    /// Kept only in memory: it is set by any spell activation seen while enabled and is not part of
    /// the saved tutorial data.
    /// </summary>
    private bool ManualUsed = false;

    private void OnEnable()
    {
        GameEventsManager.Instance.battleEvents.onBattleStarted += onBattleStarted;
        GameEventsManager.Instance.playerEvents.onPlayerSpellActivate += SpellActivated;
    }

    private void OnDisable()
    {
        GameEventsManager.Instance.battleEvents.onBattleStarted -= onBattleStarted;
        GameEventsManager.Instance.playerEvents.onPlayerSpellActivate -= SpellActivated;
    }

    private void onBattleStarted()
    {
        if (!actived || useItemsBattleTutorial.GetActiveStatus() || !ManualUsed) { return; }
        TutorialStart();
        GameEventsManager.Instance.uiEvents.ChangeBlockMenuState(true);
        GameEventsManager.Instance.uiEvents.CloseMenu();
    }

    private void SpellActivated()
    {
        ManualUsed = true;
    }

    public override void TutorialEnd()
    {
        base.TutorialEnd();
        GameEventsManager.Instance.uiEvents.ChangeBlockMenuState(false);
    }
}
