/*
 * Threshold action that switches a unit to another UnitData. During a battle it also rebuilds the
 * unit's battle object for the new settings.
 */
using UnityEngine;

[CreateAssetMenu(menuName="Units/Behaviors/Actions/Transformation")]
public class TransformationSpec : ThresholdActionSpec
{
    public UnitData TransformeUnit;

    public override IThresholdActionRuntime CreateRuntime()
        => new TransformationSpecRuntime
        {
            TransformeUnit = TransformeUnit
        };
}

public class TransformationSpecRuntime : IThresholdActionRuntime
{
    public UnitData TransformeUnit;

    public void Execute(Unit unit)
    {
        if (TransformeUnit == null) return;
        unit.ChangeUnitSettings(TransformeUnit);
        if (unit.BattleUnit != null)
        {
            // The parent is captured before destroying, so the replacement is placed under the
            // same parent.
            var lastParent = unit.BattleUnit.transform.parent;
            Object.Destroy(unit.BattleUnit);
            // The side is found from the unit's party, so allies keep their ally placement.
            bool isAlly = BattleHandler.Instance.GetUnitParty(unit) is AllyParty;
            BattleHandler.Instance.CreateBattleUnit(unit, lastParent, isAlly);
        }
    }
}
