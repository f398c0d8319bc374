/*
 * One-shot removal: on construction it ends every effect on the target whose EffectName matches
 * the configured name and whose level is no higher than its own. It keeps no subscription
 * afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RemoveEffect : UnitEffect
{
    private string RemoveEffectName;

    public RemoveEffect(UnitEffect effect, Unit unit, Unit UnitInEffect, string EffectName) : base(effect, UnitInEffect)
    {
        RemoveEffectName = EffectName;
        // Runs here, after RemoveEffectName is assigned; the base constructor's InitEffect call
        // comes before that assignment.
        if (UnitInEffect != null) DestroyEffects(UnitInEffect);
    }

    private void DestroyEffects(Unit UnitInEffect)
    {
        List<UnitEffect> EffectsList = UnitInEffect.UnitActivedEffects;
        for (int i = EffectsList.Count - 1; i >= 0; i--)
        {
            if (EffectsList[i].EffectLVL <= EffectLVL && EffectsList[i].EffectName == RemoveEffectName)
            {
                EffectsList[i].OnEffectEnd(UnitInEffect);
            }
        }
    }
}

[CreateAssetMenu(fileName = "NewEffect", menuName = "Effects/RemoveEffect")]
public class RemoveEffectEffectSO : BaseUnitEffectSO
{
    public RemoveEffect effect;
    public string EffectName;

    public override UnitEffect GetEffect(Unit UnitAppliedEffect, Unit UnitInEffect)
    {
        return new RemoveEffect(effect, UnitAppliedEffect, UnitInEffect, EffectName);
    }
}
