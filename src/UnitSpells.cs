/*
 * Holds a unit's known spells as a list with no duplicates. AddSpell ignores a spell that is
 * already in the list, and ClearAllSpells empties it.
 */
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

[System.Serializable]
public class UnitSpells
{
    public List<SpellSO> Spells = new List<SpellSO>();
    public void AddSpell(SpellSO spell)
    {
        // Checked with ==, so the same spell asset is only stored once; a different asset with
        // identical content is still added.
        if (!IsSpellInList(spell)) Spells.Add(spell);
    }
    public void ClearAllSpells()
    {
        Spells.Clear();
    }
    private bool IsSpellInList(SpellSO spell)
    {
        for (int i =0; i < Spells.Count; i++)
        {
            if (Spells[i] == spell) return true;
        }
        return false;
    }
}
