/*
 * Reflects damage back at attackers. Once attached, the effect hooks the unit's OnDamageTaken
 * event. On each hit it deals its own fixed Damage, of type AttackType, to the attacker and counts
 * Duratation down by one; at zero it unhooks. AuraSpikesSO is the asset factory that builds a
 * fresh runtime copy from its serialized template.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AuraSpikes : UnitEffect
{
    public int Damage;
    public WeaponType AttackType;
    /// <summary>
    /// The base constructor calls InitEffect before Damage and AttackType are assigned here. The
    /// handler reads them only when a hit lands, so the subscription still sees the final values.
    /// </summary>
    public AuraSpikes(UnitEffect effect,Unit unit,int Damage,WeaponType type, Unit UnitInEffect) : base(effect,UnitInEffect)
    {
        this.Damage = Damage;
        this.AttackType = type;
    }
    protected override void InitEffect(Unit unit)
    {
        if (unit.IsEffectOnUnit(this))
            return;
        unit.OnDamageTaken += OnDamageTake;
        Debug.Log("Effect subscribed!");
    }
    private void OnDamageTake(Unit unitDoingAttack, Unit unitTakedDamage, ref int damage)
    {
        ActivateEffect(unitDoingAttack,unitTakedDamage,Damage);
    }
    public virtual void ActivateEffect(Unit unitDoingAttack, Unit unitTakedDamage, int damage)
    {
        unitDoingAttack.TakeDamage(damage,0,0,AttackType,null);
        Duratation--;
        if (Duratation <= 0)
        {
            OnEffectEnd(unitTakedDamage);
        }
    }

    /// <summary>
    /// Left empty, so turn ticks do not count down; for spikes, Duratation counts reflected hits.
    /// </summary>
    public override void ActivateEffect(Unit unit)
    {
    }

    public override void OnEffectEnd(Unit UnitInEffect)
    {
        UnitInEffect.OnDamageTaken -= OnDamageTake;
        base.OnEffectEnd(UnitInEffect);
        Debug.Log("Effect Unsubscribed!");
    }

    public override string GetLocalizedDescription()
    {
        EffectDescriptionString["damage"] = new UnityEngine.Localization.SmartFormat.PersistentVariables.IntVariable { Value = Damage };
        return base.GetLocalizedDescription();
    }
}

[CreateAssetMenu(fileName = "NewEffect", menuName = "Effects/AuraSpikes")]
public class AuraSpikesSO : BaseUnitEffectSO
{
    public AuraSpikes effect;

    public override UnitEffect GetEffect(Unit UnitAppliedEffect, Unit UnitInEffect)
    {
        return new AuraSpikes(effect, UnitAppliedEffect,effect.Damage,effect.AttackType, UnitInEffect);
    }
}
