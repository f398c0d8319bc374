/*
 * Behaviour that gives a unit an effect for as long as the behaviour is attached. On Detach it
 * builds a fresh effect from the same asset only to read its EffectName, so the effect is removed
 * by name.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Units/Behaviors/Roseship")]
public class ThornRoseship : BehaviorSpec
{
    public BaseUnitEffectSO effect;

    public override IUnitBehaviorRuntime CreateRuntime()
        => new ThornRoseshipRuntime(this);
}

public class ThornRoseshipRuntime : IUnitBehaviorRuntime
{
    private readonly ThornRoseship spec;
    private Unit unit;



    public ThornRoseshipRuntime(ThornRoseship spec) => this.spec = spec;

    public void Attach(Unit u)
    {
        unit = u;
        unit.AddEffect(spec.effect.GetEffect(null, u));
    }
    public void Detach()
    {
        if(unit != null)
		{
            unit.RemoveEffect(spec.effect.GetEffect(null, unit).EffectName);
		}
        unit = null;
    }
}
