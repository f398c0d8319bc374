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
        for (int i = 0; i < effects.Length; i++)
        {
            // Built for the target with no source, as UnitEffectActivateAction does.
            if (effects[i] != null)
                target.AddEffect(effects[i].GetEffect(null, target));
        }
    }
}
