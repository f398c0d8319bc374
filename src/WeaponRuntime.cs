using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An equipped weapon: its asset, the inventory item it came from (null for base and spell
/// weapons) and the effects it put on the unit while equipped.
/// </summary>
[Serializable]
public class WeaponRuntime
{
    public WeaponSO Data;
    public ItemRuntime SourceItem;

    [NonSerialized] private List<UnitEffect> equippedEffects;

    public WeaponRuntime(WeaponSO data, ItemRuntime sourceItem = null)
    {
        Data = data;
        SourceItem = sourceItem;
    }

    /// <summary>
    /// One hit: the formula's damage is dealt to the target; returns the damage dealt.
    /// </summary>
    public int Attack(Unit attacker, Unit target)
    {
        int damage = Data.DamageFormula.CalculateDamage(attacker, target, Data);
        return target.TakeDamage(damage, Data.WeaponType, attacker);
    }

    public int GetAttackCost()
    {
        return Data.PointsCost;
    }

    public int GetHitCount()
    {
        return Data.HitCount;
    }

    public float GetHitDelay()
    {
        return Data.HitDelay;
    }

    public void Equip(Unit unit)
    {
        equippedEffects = new List<UnitEffect>();
        foreach (BaseUnitEffectSO effectData in Data.Effects)
        {
            UnitEffect effect = effectData.GetEffect(null, unit);
            unit.AddEffect(effect);
            equippedEffects.Add(effect);
        }
    }

    public void Unequip(Unit unit)
    {
        if (equippedEffects == null)
            return;

        for (int i = 0; i < equippedEffects.Count; i++)
        {
            // An effect that was merged into one already on the unit, or has run out, is not ours
            // to end.
            if (unit.UnitActivedEffects.Contains(equippedEffects[i]))
                equippedEffects[i].OnEffectEnd(unit);
        }
        equippedEffects.Clear();
    }
}
