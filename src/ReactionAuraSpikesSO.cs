/*
 * Spikes variant in which reflection is a chance roll that rises with effect level and falls with
 * the attacker's Reaction, with bonus damage per level.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ReactionAuraSpikes : AuraSpikes
{
    public ReactionAuraSpikes(UnitEffect effect, Unit unit, int Damage, WeaponType type, Unit UnitInEffect) : base(effect, unit, Damage, type,UnitInEffect)
    {
    }

    public override void ActivateEffect(Unit unitDoingAttack, Unit unitTakedDamage, int damage)
    {
        // Example: level 2 against Reaction 3 gives 30 - 15 + 10 = 25. So 25 hits in 100 reflect
        // Damage + 8, and duration drops only on a hit that reflects.
        int activationChance = 15 * EffectLVL - 5 * unitDoingAttack.Reaction + 10;
        if (UnityEngine.Random.Range(0,100) < (activationChance))
        {
            base.ActivateEffect(unitDoingAttack, unitTakedDamage, Damage + 4 * EffectLVL);
        }
    }

    public override string GetLocalizedDescription()
    {
        EffectDescriptionString["damage"] = new UnityEngine.Localization.SmartFormat.PersistentVariables.IntVariable { Value = Damage };
        // The chance shown is 15 * EffectLVL + 10, without the attacker's Reaction term.
        EffectDescriptionString["chance"] = new UnityEngine.Localization.SmartFormat.PersistentVariables.IntVariable { Value = 15 * EffectLVL + 10 };
        return base.GetLocalizedDescription();
    }
}

[CreateAssetMenu(fileName = "NewEffect", menuName = "Effects/ReactionAuraSpikes")]
public class ReactionAuraSpikesSO : BaseUnitEffectSO
{
    public ReactionAuraSpikes effect;

    public override UnitEffect GetEffect(Unit UnitAppliedEffect, Unit UnitInEffect)
    {
        return new ReactionAuraSpikes(effect, UnitAppliedEffect,effect.Damage,effect.AttackType, UnitInEffect);
    }
}
