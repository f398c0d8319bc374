/*
 * Behaviour assets build per-unit runtimes that attach to a unit and react to its events. The HP
 * threshold trigger watches health changes. Whenever current/max falls to or below the threshold,
 * it builds and executes a fresh runtime for each listed action. With triggerOnce set, it does
 * this only the first time.
 */
using System.Collections.Generic;

using UnityEngine;

public abstract class BehaviorSpec : ScriptableObject
{
    public abstract IUnitBehaviorRuntime CreateRuntime();
}

[CreateAssetMenu(menuName="Units/Behaviors/HP Threshold Trigger")]
public class HpThresholdTriggerSpec : BehaviorSpec
{
    [Range(0,1)] public float threshold = .5f;
    public bool triggerOnce = true;
    public List<ThresholdActionSpec> actions;

    public override IUnitBehaviorRuntime CreateRuntime()
        => new HpThresholdTriggerRuntime(this);
}

public class HpThresholdTriggerRuntime : IUnitBehaviorRuntime
{
    private readonly HpThresholdTriggerSpec spec;
    private Unit unit;
    private bool triggered;

    public HpThresholdTriggerRuntime(HpThresholdTriggerSpec spec) => this.spec = spec;

    public void Attach(Unit u)
    {
        unit = u;
        unit.OnHealthChanged += OnHealthChanged;
        // Checks immediately on attach, so a unit that is already below the threshold fires at
        // once.
        Check(unit.CurrentHP, unit.MaxHP);
    }
    public void Detach()
    {
        if (unit != null) unit.OnHealthChanged -= OnHealthChanged;
        unit = null;
    }

    private void OnHealthChanged(int cur, int max) => Check(cur, max);

    private void Check(int cur, int max)
    {
        if (spec.triggerOnce && triggered) return;
        // A max of zero or less is skipped to avoid dividing by zero.
        if (max <= 0) return;

        // With threshold 0.5 and MaxHP 100, a current HP of 50 gives 0.5 <= 0.5, so it fires. With
        // triggerOnce off, it fires again on every later change at or below that level.
        if ((float)cur / max <= spec.threshold)
        {
            triggered = true;
            // Null actions and null runtimes are skipped.
            foreach (var action in spec.actions)
                action?.CreateRuntime()?.Execute(unit);
        }
    }
}
