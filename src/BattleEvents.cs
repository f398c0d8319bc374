/*
 * Holds one event per moment of a battle's flow, each next to the method that raises it. Callers
 * fire an event through its method, and listeners subscribe to the event itself. Raising an event
 * that has no subscriber does nothing, because of the null-conditional Invoke.
 */
using System;

// Battle flow events.
public class BattleEvents
{
    public event Action onBattlePrepareStart;

    public void PrepareStart()
    {
        // Handlers run in subscription order on the caller's thread, and an exception in one
        // handler stops the rest.
        onBattlePrepareStart?.Invoke();
    }

    public event Action onBattleStarted;

    public void BattleStart()
    {
        onBattleStarted?.Invoke();
    }

    public event Action onBattleWin;

    public void BattleWin()
    {
        onBattleWin?.Invoke();
    }

    public event Action onBattleEnd;

    public void BattleEnd()
    {
        onBattleEnd?.Invoke();
    }

    public event Action onEnemyTurnEnd;

    public void EnemyTurnEnd()
    {
        onEnemyTurnEnd?.Invoke();
    }

    public event Action onPlayerAttackStart;

    public void PlayerAttackStart()
    {
        onPlayerAttackStart?.Invoke();
    }

    public event Action onPlayerAttackEnd;

    public void PlayerAttackEnd()
    {
        onPlayerAttackEnd?.Invoke();
    }

    public event Action onPlayerAttackSpellUse;

    public void PlayerAttackSpellUse()
    {
        onPlayerAttackSpellUse?.Invoke();
    }

    /// <summary>
    /// Its raiser is named PlayerSpellSelect, not SpellSelect.
    /// </summary>
    public event Action onSpellSelect;

    public void PlayerSpellSelect()
    {
        onSpellSelect?.Invoke();
    }

    /// <summary>
    /// Both unit events pass the affected unit to every handler.
    /// </summary>
    public event Action<Unit> onUnitKilled;

    public void UnitKill(Unit unit)
    {
        onUnitKilled?.Invoke(unit);
    }

    public event Action<Unit> onUnitStatChange;

    public void UnitStatChange(Unit unit)
    {
        onUnitStatChange?.Invoke(unit);
    }
}
