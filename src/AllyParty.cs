/*
 * Holds the player's side of the party. Slot 0 is the player unit, created in Awake, and bots are
 * appended after it. Units is the active roster: the player plus living bots flagged
 * InPlayerParty, capped so a bot is only activated while that roster has fewer than 4 members.
 * AllUnits exposes the raw list, reserves included.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AllyParty : Party
{
    /// <summary>
    /// Relies on Awake having put the player unit at index 0.
    /// </summary>
    public Unit PlayerUnit => units[0];

    [SerializeField] private UnitData playerUnitPrefab;
    /// <summary>
    /// Counts every unit that is not dead, whether or not it is active.
    /// </summary>
    public int UnitsAliveCount => GetAliveUnitsCount();

    public override List<Unit> Units => GetActivedUnits();
    public override List<Unit> AllUnits => units;

    private void Awake()
    {
        units.Add(new PlayerUnit());
        this.PlayerUnit.ChangeUnitSettings(playerUnitPrefab);
    }

    /// <summary>
    /// The count is checked before the bot is appended. With the player plus 3 active bots,
    /// Units.Count is 4, so the new bot joins as an inactive reserve.
    /// </summary>
    public void AddUnitToParty(BotUnit unit)
    {
        if (unit != null)
        {
            BotUnit ally = unit;
            if (Units.Count < 4)
            {
                ally.InPlayerParty = true;
            }
            units.Add(ally);
        }
    }

    public void AddUnitToParty(UnitData unit)
    {
        // The new ally is appended and announced before activation. It is not yet InPlayerParty,
        // so the count on the next check excludes it. With the player plus 2 active bots, 3 < 4,
        // so it is activated, and during a battle it also gets a battle unit.
        BotUnit ally = new BotUnit(unit, this);
        units.Add(ally);
        GameEventsManager.Instance.playerEvents.UnitAddToParty(ally);
        if (Units.Count < 4)
        {
            ally.InPlayerParty = true;
            if (BattleHandler.Instance.IsBattle)
            {
				BattleHandler.Instance.CreateBattleUnit(ally, true);
			}
        }
    }


	/// <summary>
	/// Stops at 1 so the player unit is never removed; walked from the end so removing skips none.
	/// </summary>
	public void LeaveAllyFromParty(UnitData data)
	{
		for (int i = units.Count - 1; i >= 1; i--)
		{
			if (units[i].UnitName == data.UnitName)
			{
				RemoveUnit(i);
			}
		}
	}
	/// <summary>
	/// Toggles a bot in or out of the active roster. Turning one on is refused when 4 units are
	/// already active. Non-bot units, including the player, are left as they are.
	/// </summary>
	public void ActivateAllyUnit(Unit unit)
	{
        BotUnit ally = unit as BotUnit;
		if (ally != null)
		{
			if (ally.InPlayerParty)
			{
                ally.InPlayerParty = false;
			}
			else if(!ally.InPlayerParty && Units.Count < 4)
			{
				ally.InPlayerParty = true;
			}
		}
	}

	public override void UnitLost(int Id)
    {
    }

    private int GetAliveUnitsCount()
    {
        int count = 0;
        foreach (Unit unit in units)
        {
            if (!unit.IsDead)
            {
                count++;
            }
        }
        return count;
    }

    private List<Unit> GetActivedUnits()
    {
        List<Unit> result = new List<Unit>();
        foreach (Unit unit in units)
        {
			// The player unit is always listed, even when dead.
			if (unit is PlayerUnit)
			{
                result.Add(unit);
                continue;
			}
			BotUnit bUnit = unit as BotUnit;
			if ((!unit.IsDead &&  bUnit.InPlayerParty) || unit is PlayerUnit)
            {
                result.Add(unit);
            }
        }
        return result;
    }
}
