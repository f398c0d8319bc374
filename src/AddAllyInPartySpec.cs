/*
 * Threshold action that adds a new ally built from AddUnit to the player's ally party. The runtime
 * does not use the triggering unit, and it does nothing when AddUnit is unset.
 */
using UnityEngine;

[CreateAssetMenu(menuName="Units/Behaviors/Actions/Spawn Adds")]
public class AddAllyInPartySpec : ThresholdActionSpec
{
    public UnitData AddUnit;
    public override IThresholdActionRuntime CreateRuntime()
        => new AddAllyInPartyRuntime
        {
            AddUnit = AddUnit
        };
}

public class AddAllyInPartyRuntime : IThresholdActionRuntime
{
    public UnitData AddUnit;
    public void Execute(Unit unit)
    {
        if (AddUnit == null) return;
        Player.Instance.AllyParty.AddUnitToParty(AddUnit);
    }
}
