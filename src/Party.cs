/*
 * Base party holding an ordered list of units and a localized name; the slot indices returned by
 * GetUnitID are what UnitLost receives.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

[System.Serializable]
public abstract class Party : MonoBehaviour
{
    [SerializeField] protected LocalizedString partyString;
    public virtual List<Unit> Units { get => units; }
    public virtual List<Unit> AllUnits { get => units; }
    public int SelectedUnit;
    [SerializeField] protected List<Unit> units = new List<Unit>();

    public LocalizedString PartyString => partyString;

    public void RemoveUnit(int id)
    {
        units.RemoveAt(id);
    }

    public virtual void UnitLost(int Id)
    {
        // RemoveAt shifts later units down, so indices captured earlier for them no longer match.
        RemoveUnit(Id);
    }

    public virtual bool IsAllUnitsLost()
    {
        for (int i = 0; i < units.Count; i++)
        {
            if (units[i].CurrentHP > 0)
            {
                return false;
            }
        }
        // An empty list also counts as all lost.
        return true;
    }

    public int GetUnitID(Unit unit)
    {
        for (int i = 0; i < units.Count; i++)
        {
            if (units[i] == unit)
            {
                return i;
            }
        }
        // A missing unit yields 0, the same as the first slot.
        return 0;
    }

    public void ClearUnits()
    {
        for (int i = units.Count - 1; i >= 0; i--)
        {
            units.RemoveAt(i);
        }
    }
}
