/*
 * Defines runtime unit effects built from serialized templates. An effect asset's GetEffect
 * constructs a UnitEffect copy for a target, and the constructor copies the template and applies
 * passive stats through InitEffect. ActivateEffect is the per-turn tick for Health and duration.
 * OnEffectEnd reverses the passive stats and asks the unit to drop the effect by name. Subclasses
 * add behaviour by overriding these virtual methods.
 */
using System;
using UnityEngine;
using UnityEngine.Localization;

[CreateAssetMenu(fileName = "NewEffect", menuName = "Unit/Effect/BaseEffect")]
public class UnitEffectSO : BaseUnitEffectSO
{
    public UnitEffect effect;

    public override UnitEffect GetEffect(Unit UnitAppliedEffect, Unit UnitInEffect)
    {
        return new UnitEffect(effect, UnitInEffect);
    }
}

public class BaseUnitEffectSO : ScriptableObject, IUnitEffect
{
    public virtual UnitEffect GetEffect(Unit UnitAppliedEffect, Unit UnitInEffect)
    {
        // Base assets supply no effect; subclasses override GetEffect.
        return null;
    }
}

[Serializable]
public class UnitEffect
{
    public string EffectName;
    public Sprite EffectSprite;
    [SerializeField] LocalizedString effectNameString;
    [SerializeField] LocalizedString effectDescriptionString;
    public int EffectLVL;
    public EffectStat[] stat;
    /// <summary>
    /// Ticks left; ActivateEffect does not count it down when Endless is set.
    /// </summary>
    public int Duratation;
    public bool OneTimeUse;
    public bool Endless;

    public LocalizedString EffectNameString => effectNameString;
    public LocalizedString EffectDescriptionString => effectDescriptionString;

    public bool PositiveEffect = true;

    public UnitEffect(UnitEffect effectSO,Unit UnitInEffect)
    {
        EffectName = effectSO.EffectName;
        EffectSprite = effectSO.EffectSprite;
        EffectLVL = effectSO.EffectLVL;
        PositiveEffect = effectSO.PositiveEffect;
        Duratation = effectSO.Duratation;
        OneTimeUse = effectSO.OneTimeUse;
        Endless = effectSO.Endless;
        // New LocalizedString instances keep the variables set by GetLocalizedDescription on this
        // runtime effect instead of on the template's strings.
        effectNameString = new LocalizedString(effectSO.EffectNameString.TableReference, effectSO.EffectNameString.TableEntryReference);
        effectDescriptionString = new LocalizedString(effectSO.EffectDescriptionString.TableReference, effectSO.EffectDescriptionString.TableEntryReference);

        if (effectSO.stat != null)
        {
            // Each EffectStat is copied into a new object, so the effect shares no entries with
            // the template; stat stays null when the template has none.
            stat = new EffectStat[effectSO.stat.Length];

            for (int i = 0; i < effectSO.stat.Length; i++)
            {
                stat[i] = new EffectStat();
                stat[i].stat = effectSO.stat[i].stat;
                stat[i].amountToChangeStat = effectSO.stat[i].amountToChangeStat;
                stat[i].PassiveEffect = effectSO.stat[i].PassiveEffect;
                stat[i].OnUnitTurnActivate = effectSO.stat[i].OnUnitTurnActivate;
            }
        }

        // A null target yields a copy with no init; Cleansing uses this for its probe.
        if(UnitInEffect != null)
            InitEffect(UnitInEffect);
    }

    public virtual void ActivateEffect(Unit unit)
    {
        for (int i = 0; i < stat.Length; i++)
        {
            // Only Health entries marked OnUnitTurnActivate act per turn, each applying
            // amountToChangeStat with a green colour.
            if (stat[i].OnUnitTurnActivate && stat[i].stat == StatToChange.Health)
            {
                unit.OnHealthChange(stat[i].amountToChangeStat, new Color32(20, 200, 20, 255));
            }
        }
        if (!Endless)
        {
            // Example: Duratation 3 ends the effect on the third tick.
            Duratation--;
            if (Duratation <= 0)
            {
                OnEffectEnd(unit);
            }
        }
    }

    protected virtual void InitEffect(Unit unit)
    {
        // Skipped when the unit already reports this effect, so passive stats are not applied
        // twice.
        if (unit.IsEffectOnUnit(this))
            return;
        for (int i = 0; i < stat.Length; i++)
        {
            // Passive non-Health entries are applied once here and reversed by OnEffectEnd with
            // the same amount.
            if (stat[i].PassiveEffect && stat[i].stat != StatToChange.Health)
            {
                unit.ChangeEffectStats(stat[i].stat, true, stat[i].amountToChangeStat);
            }
        }
    }

    /// <summary>
    /// Reverses the passive non-Health stats that InitEffect applied.
    /// </summary>
    public virtual void OnEffectEnd(Unit UnitInEffect)
    {
        for (int i = 0; i < stat.Length; i++)
        {
            if (stat[i].PassiveEffect && stat[i].stat != StatToChange.Health)
            {
                UnitInEffect.ChangeEffectStats(stat[i].stat, false, stat[i].amountToChangeStat);
            }
        }
        // The unit is told only EffectName, so effects are identified by name there.
        UnitInEffect.RemoveEffect(EffectName);
    }

    public virtual string GetLocalizedDescription()
    {
        for (int i = 0; i < stat.Length; i++)
        {
            // Keys are stat1, stat2 and so on, and the sign is dropped: an amount of -5 shows as
            // 5.
            EffectDescriptionString[$"stat{i+1}"] = new UnityEngine.Localization.SmartFormat.PersistentVariables.IntVariable { Value = Mathf.Abs(stat[i].amountToChangeStat) };

        }
        EffectDescriptionString["duration"] = new UnityEngine.Localization.SmartFormat.PersistentVariables.IntVariable { Value = Duratation };
        return EffectDescriptionString.GetLocalizedString();
    }
}
[Serializable]
public class EffectStat
{
    public StatToChange stat;
    public int amountToChangeStat;
    public bool PassiveEffect;
    public bool OnUnitTurnActivate = true;
}
