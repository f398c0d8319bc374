using UnityEngine;

/// <summary>
/// A consumable: using it adds its effects to the unit it is used on.
/// </summary>
[CreateAssetMenu(fileName = "NewUseItem", menuName = "Inventory/UseItem")]
public class UseItemData : ItemData
{
    public BaseUnitEffectSO[] effects = new BaseUnitEffectSO[0];

    public override bool IsUsable => true;

    public override void Use(Unit target)
    {
        // Built for the target with no source, as UnitEffectActivateAction does.
        foreach (BaseUnitEffectSO effect in effects)
        {
            target.AddEffect(effect.GetEffect(null, target));
        }
    }
}
