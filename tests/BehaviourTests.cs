/*
 * Tests that behaviours on an enemy slime react during battle. An HP-threshold trigger fires once
 * when the slime drops below half: it adds a wolf to the player's party and transforms the slime
 * in place. A death trigger runs its actions, and an attached effect lasts only while the unit
 * lives. Each test gets a fresh battle world from the constructor, fills spec assets, and drives
 * turns with the world's attack helper.
 */
using System.Collections.Generic;
using Xunit;

public class BehaviourTests : GameTest
{
    private readonly BattleWorld w;

    public BehaviourTests() => w = BattleWorld.Build();

    /// <summary>
    /// Creates a threshold-action asset of type T and stores the unit in the named field; the
    /// chained Set call returns the asset.
    /// </summary>
    private T Action<T>(string field, UnitData unit) where T : ThresholdActionSpec => Set(Asset<T>(), field, unit);

    /// <summary>
    /// Starts a battle against one slime with the given HP whose behaviour list is replaced by the
    /// given specs, and returns that enemy.
    /// </summary>
    private Unit Fight(int hp, params BehaviorSpec[] behaviors)
    {
        BotUnitData slime = w.Slime(hp);
        slime.behaviors = new List<BehaviorSpec>(behaviors);
        w.StartBattle(w.Party(false, new UnitData[] { slime }));
        return w.Enemy(0);
    }

    [Fact]
    public void AtHalfHealthTheSlimeCallsAWolfToThePlayerAndTransforms()
    {
        HpThresholdTriggerSpec half = Asset<HpThresholdTriggerSpec>();
        half.actions = new List<ThresholdActionSpec>
        {
            Action<AddAllyInPartySpec>("AddUnit", w.Bot("Wolf", 20, w.Claw)),
            Action<TransformationSpec>("TransformeUnit", w.Bot("Ooze", 6, w.Claw))
        };
        Unit slime = Fight(9, half);

        // Sword: 9 -> 5 stays above half; the next hit crosses it.
        w.Attack();
        // At 5 of 9 HP the slime is still above half, so only the hero is in the ally party.
        Assert.Single(w.Player.AllyParty.AllUnits);
        w.Attack();
        Unit wolf = w.Player.AllyParty.Units[1];
        Assert.Equal("Wolf", wolf.UnitName);
        // The wolf takes ally slot 1 and is parented to the matching ally station.
        Assert.Same(w.AllyStations[1], wolf.BattleUnit.transform.parent);
        Assert.Equal(("Ooze", 6), (slime.UnitName, slime.CurrentHP));
        Assert.Same(w.EnemyStations[0], slime.BattleUnit.transform.parent);
        // A child count of 1 shows the transformation swapped the slime's battle object instead of
        // adding a second one.
        Assert.Equal(1, w.EnemyStations[0].childCount);

        // It fires once: 6 -> 2.
        w.Attack();
        Assert.Equal(2, w.Player.AllyParty.AllUnits.Count);
    }

    [Fact]
    public void TheRoseshipEffectLastsWhileAttachedAndDeathRunsItsTrigger()
    {
        ThornRoseship roses = Asset<ThornRoseship>();
        roses.effect = UnitWorld.Fx("Roses", "Endless:true,Duratation:1");
        UnitDeadSpec dead = Asset<UnitDeadSpec>();
        dead.actions = new List<ThresholdActionSpec> { Action<AddAllyInPartySpec>("AddUnit", w.Bot("Wolf", 20, w.Claw)) };
        Unit slime = Fight(4, roses, dead);
        Assert.Equal("Roses", Assert.Single(slime.UnitActivedEffects).EffectName);

        // The sword's 4 damage (9 -> 5 above) equals the slime's 4 HP, so this attack kills it.
        // Its effects are cleared, and the death trigger has added the wolf.
        w.Attack(0, BattleState.NONE);
        Assert.Empty(slime.UnitActivedEffects);
        Assert.Equal("Wolf", w.Player.AllyParty.AllUnits[1].UnitName);
    }
}
