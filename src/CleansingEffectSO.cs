/*
 * Purges negative effects. When attached, it ends every effect on the unit that is not
 * PositiveEffect and whose EffectLVL is no higher than its own. It does this immediately and again
 * whenever the unit raises onEffectAdd, until the cleansing effect itself ends and unhooks.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CleansingEffect : UnitEffect
{
    public CleansingEffect(UnitEffect effect,Unit unit, Unit UnitInEffect) : base(effect,UnitInEffect)
    {
    }
    protected override void InitEffect(Unit unit)
    {
        if (unit.IsEffectOnUnit(this))
            return;

        unit.onEffectAdd += DestroyEffects;
        // The immediate pass clears negative effects already present, not only ones added later.
        DestroyEffects(new UnitEffect(this,unit), unit);
        Debug.Log("Effect subscribed!");
    }
    private void DestroyEffects(UnitEffect effect,Unit UnitInEffect)
    {
        List<UnitEffect> EffectsList = UnitInEffect.UnitActivedEffects;
        // Iterates from the end so removals made through OnEffectEnd do not shift entries still to
        // be checked.
        for (int i = EffectsList.Count - 1; i >= 0; i--)
        {
            if (EffectsList[i].EffectLVL <= EffectLVL && !EffectsList[i].PositiveEffect)
            {
                EffectsList[i].OnEffectEnd(UnitInEffect);
            }
        }
    }

    public override void OnEffectEnd(Unit UnitInEffect)
    {
        UnitInEffect.onEffectAdd -= DestroyEffects;
        base.OnEffectEnd(UnitInEffect);
        Debug.Log("Effect Unsubscribed!");
    }
}

[CreateAssetMenu(fileName = "NewEffect", menuName = "Effects/Сleansing")]
public class CleansingEffectSO : BaseUnitEffectSO
{
    public CleansingEffect effect;

    public override UnitEffect GetEffect(Unit UnitAppliedEffect, Unit UnitInEffect)
    {
        return new CleansingEffect(effect, UnitAppliedEffect, UnitInEffect);
    }
}
