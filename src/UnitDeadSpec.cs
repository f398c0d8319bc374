/*
 * Behaviour that runs its listed threshold actions on the attached unit each time the unit raises
 * OnUnitDead. A fresh runtime is built per action per event, and null entries are skipped.
 */
using System.Collections.Generic;

using UnityEngine;

[CreateAssetMenu(menuName="Units/Behaviors/UnitDeadTrigger")]
public class UnitDeadSpec : BehaviorSpec
{
    public List<ThresholdActionSpec> actions;

    public override IUnitBehaviorRuntime CreateRuntime()
        => new UnitDeadSpecRuntime(this);
}

public class UnitDeadSpecRuntime : IUnitBehaviorRuntime
{
    private readonly UnitDeadSpec spec;
    private Unit unit;

    public UnitDeadSpecRuntime(UnitDeadSpec spec) => this.spec = spec;

    public void Attach(Unit u)
    {
        unit = u;
        unit.OnUnitDead += OnHealthChanged;
    }

    public void Detach()
    {
        if (unit != null) unit.OnUnitDead -= OnHealthChanged;
        unit = null;
    }

    private void OnHealthChanged() => Check();

    private void Check()
    {
        foreach (var action in spec.actions)
            action?.CreateRuntime()?.Execute(unit);
    }
}
