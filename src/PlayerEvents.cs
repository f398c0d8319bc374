/*
 * Each method raises its matching event with the given value, and does nothing while the event has
 * no subscribers.
 */
using System;

// Player and party events.
public class PlayerEvents
{
    public event Action<Unit> onUnitAddedToAllyParty;

    public void UnitAddToParty(Unit unit)
    {
        onUnitAddedToAllyParty?.Invoke(unit);
    }

    public event Action onPlayerSpellActivate;

    public void PlayerSpellActivate()
    {
        onPlayerSpellActivate?.Invoke();
    }

    /// <summary>
    /// The exploration HUD refreshes on this and reads health from the player unit, not from the
    /// passed value.
    /// </summary>
    public event Action<int> onPlayerHealthChange;

    public void PlayerHealthChange(int health)
    {
        onPlayerHealthChange?.Invoke(health);
    }

    public event Action<int> onPlayerLevelChange;

    public void PlayerLevelChange(int level)
    {
        onPlayerLevelChange?.Invoke(level);
    }
}
