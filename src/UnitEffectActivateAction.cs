/*
 * Action that builds an effect from the asset and adds it to the acting unit itself.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewAction", menuName = "Combat/Action/Effect")]
public class UnitEffectActivateAction : UnitAction
{
    public BaseUnitEffectSO effect;
    
    public override void UseAction(Unit unitDoingAction)
    {
        unitDoingAction.AddEffect(effect.GetEffect(null, unitDoingAction));
    }
}
