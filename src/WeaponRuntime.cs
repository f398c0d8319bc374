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

    public WeaponRuntime(WeaponSO data)
    {
        Data = data;
    }

    public WeaponRuntime(WeaponSO data, ItemRuntime sourceItem)
    {
        Data = data;
        SourceItem = sourceItem;
    }

    /// <summary>
    /// One hit: the formula's damage is dealt to the target; returns the damage dealt.
    /// </summary>
    public int Attack(Unit attacker, Unit target)
    {
        // A weapon without a formula deals its plain damage.
        int damage = Data.DamageFormula != null ? Data.DamageFormula.CalculateDamage(attacker, target, Data) : Data.Damage;
        return target.TakeDamage(damage, Data.WeaponType, attacker);
    }

    public int GetAttackCost()
    {
        return Data.PointsCost;
    }

    public int GetHitCount()
    {
        // At least one hit, so an attack always resolves.
        return Data.HitCount > 0 ? Data.HitCount : 1;
    }

    public float GetHitDelay()
    {
        return Data.HitDelay;
    }

    public void Equip(Unit unit)
    {
        if (Data == null || Data.Effects == null)
            return;
        // Equipping twice does not stack the effects.
        if (equippedEffects != null && equippedEffects.Count > 0)
            return;

        equippedEffects = new List<UnitEffect>();
        for (int i = 0; i < Data.Effects.Length; i++)
        {
            if (Data.Effects[i] == null)
                continue;
            UnitEffect effect = Data.Effects[i].GetEffect(null, unit);
            if (effect == null)
                continue;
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
