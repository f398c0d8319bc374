/*
 * Tests status effects in battle: per-turn ticks and durations, passive stat changes, one death
 * from two lethal ticks, a damage-taken hook, non-stacking repeats, clearing at battle end,
 * reflected spike damage, removal and cleansing, and a battle-start stun. Fight starts a battle
 * against one default slime, and Skip passes the hero's turn and runs to the next player turn, so
 * the slime acts and its effects tick once. Effects come from Fx, built from a name and a field
 * string, or from BattleWorld.Effect.
 */
using System.Linq;
using Xunit;
using static UnitWorld;

public class EffectTests : GameTest
{
    private readonly BattleWorld w;

    public EffectTests() => w = BattleWorld.Build();

    private Unit Slime => w.Enemy(0);

    private void Fight() => w.StartBattle(w.Party(true, new UnitData[] { w.Slime() }));

    private void Skip()
    {
        w.Handler.OnSkipButton();
        w.RunUntil(BattleState.PLAYERTURN);
    }

    [Fact]
    public void EffectsTickOnTheUnitsTurnAndEndAfterTheirDuration()
    {
        Fight();
        Slime.Put(Fx("Poison", "Duratation:2,stat:[{stat:'Health',amountToChangeStat:-3}]"));
        // Guard's magical entry is not passive: never applied, so never taken off.
        Slime.Put(Fx("Guard", "Duratation:2,stat:[{stat:'PhysicalDefence',amountToChangeStat:3,PassiveEffect:true},{stat:'MagicalDefence',amountToChangeStat:5}]"));
        Slime.Put(Fx("Mark", "Endless:true,Duratation:1,stat:[{stat:'MagicalDefence',amountToChangeStat:1,PassiveEffect:true}]"));
        // The slime's base physical defence is 2, plus Guard's passive 3.
        Assert.Equal(5, Slime.PhysicalDefence);

        Skip();
        // Poison takes 3 (20 -> 17); the limited effects drop from 2 to 1, and endless Mark stays
        // at 1.
        Assert.Equal(17, Slime.CurrentHP);
        Assert.Equal(new[] { 1, 1, 1 }, Slime.UnitActivedEffects.Select(e => e.Duratation));

        // Both run out now: one ending must not cost the next its turn.
        Skip();
        Assert.Equal(14, Slime.CurrentHP);
        // Guard's passive 3 is taken off (5 -> 2); Mark's passive magical point remains.
        Assert.Equal((2, 1), (Slime.PhysicalDefence, Slime.MagicalDefence));
        Assert.Equal("Mark", Assert.Single(Slime.UnitActivedEffects).EffectName);
    }

    [Fact]
    public void TwoEffectsThatKillAtOnceKillTheUnitOnce()
    {
        Fight();
        Slime.Put(Fx("Burn", "Duratation:2,stat:[{stat:'Health',amountToChangeStat:-5}]"));
        Slime.Put(Fx("Poison", "Duratation:2,stat:[{stat:'Health',amountToChangeStat:-20}]"));
        w.Handler.OnSkipButton();
        w.RunUntil(BattleState.WON);
        // The hero gets 20 exp, not twice that, so the slime died only once.
        Assert.Equal(20, w.Hero.UnitExp);
    }

    [Fact]
    public void ADamageTakenListenerChangesTheDamageBeforeHealthDrops()
    {
        Fight();
        w.Hero.OnDamageTaken += (Unit attacker, Unit target, ref int damage) => damage /= 2;
        Skip();
        // The slime's hit is halved to 2, so the hero goes from 30 to 28.
        Assert.Equal(28, w.Hero.CurrentHP);
    }

    [Fact]
    public void ARepeatedEffectKeepsTheLongestDurationAndDoesNotStack()
    {
        Fight();
        foreach (int turns in new[] { 2, 5, 3 })
            Slime.Put(BattleWorld.Effect("Guard", turns, StatToChange.PhysicalDefence, 3));
        // Lengths 2, 5 and 3 leave one Guard lasting 5, and defence rises by 3 only once (2 + 3).
        Assert.Equal(5, Assert.Single(Slime.UnitActivedEffects).Duratation);
        Assert.Equal(5, Slime.PhysicalDefence);
    }

    [Fact]
    public void EveryEffectEndsWhenTheBattleEnds()
    {
        Fight();
        w.Hero.Put(BattleWorld.Effect("Guard", 5, StatToChange.PhysicalDefence, 3));
        w.Hero.Put(BattleWorld.Effect("Focus", 5, StatToChange.Reaction, 1));
        w.Handler.OnEscapeButton();
        Assert.Empty(w.Hero.UnitActivedEffects);
        // Both passive bonuses are removed, so the hero is back at its base defence 0 and reaction
        // 2.
        Assert.Equal((0, 2), (w.Hero.PhysicalDefence, w.Hero.Reaction));
    }

    // The slime hits the hero; the spikes hit back through the slime's flat then percent defence.
    [Theory]
    [InlineData(false, 16)] // physical 10: (10 - 2) * 50%
    [InlineData(true, 5)]   // magic 2 + 4 * level 7 (chance 110%): 30 * (100% - 50% ward)
    public void AuraSpikesReflectDamageOnceADurationPoint(bool reaction, int slimeHp)
    {
        Fight();
        if (reaction)
        {
            Slime.Put(BattleWorld.Effect("Ward", 5, StatToChange.MagicalDefencePercent, 50));
            w.Hero.Put(Fx<ReactionAuraSpikesSO>("Spikes", "Duratation:1,Damage:2,AttackType:'Magic',EffectLVL:7"));
        }
        else
            w.Hero.Put(Fx<AuraSpikesSO>("Spikes", "Duratation:1,Damage:10"));
        Skip();
        Assert.Equal(slimeHp, Slime.CurrentHP);
        // The spikes' single duration point is used up on the first reflection, and the effect is
        // removed.
        Assert.Empty(w.Hero.UnitActivedEffects);
        Skip();
        // With the spikes gone, the next slime attack is not reflected.
        Assert.Equal(slimeHp, Slime.CurrentHP);
    }

    [Fact]
    public void RemoveEffectAndCleansingTakeEffectsOff()
    {
        Fight();
        Slime.Put(Fx("Guard", "Duratation:5,PositiveEffect:true"));
        Slime.Put(Fx("Poison", "Duratation:5"));
        Slime.Put(Fx("Weak", "Duratation:5,stat:[{stat:'Reaction',amountToChangeStat:-1,PassiveEffect:true}]"));
        Slime.Put(Fx("Curse", "Duratation:5"));
        Slime.Put(Fx("Slow", "Duratation:5"));
        Slime.Put(Fx("Shield", "Duratation:5,EffectLVL:2"));
        RemoveEffectEffectSO remove = Fx<RemoveEffectEffectSO>("Dispel", "Duratation:1,OneTimeUse:true,EffectLVL:1");
        foreach (string name in new[] { "Guard", "Shield" })
        {
            remove.EffectName = name;
            Slime.Put(remove);
        }
        // Dispel at level 1 removed Guard but not Shield at level 2, and the one-time dispel
        // itself is not kept.
        Assert.Equal(new[] { "Poison", "Weak", "Curse", "Slow", "Shield" }, Slime.UnitActivedEffects.Select(e => e.EffectName));

        // Cleansing takes off every negative effect of its level or lower, then each one added later.
        Slime.Put(Fx<CleansingEffectSO>("Cleanse", "Duratation:5,PositiveEffect:true,EffectLVL:1"));
        // Poison, Weak, Curse and Slow are removed; Shield stays because its level is above the
        // cleanse.
        Assert.Equal(new[] { "Shield", "Cleanse" }, Slime.UnitActivedEffects.Select(e => e.EffectName));
        // Removing Weak gives back its -1 reaction.
        Assert.Equal(1, Slime.Reaction);
        Slime.Put(Fx("Blind", "Duratation:5"));
        // Blind is cleansed on arrival, so the count stays at 2.
        Assert.Equal(2, Slime.UnitActivedEffects.Count);
    }

    [Fact]
    public void TheAllEnemyStunEventStunsEveryEnemyAtBattleStart()
    {
        AllEnemyStunBattleEventData stun = Asset<AllEnemyStunBattleEventData>();
        stun.StunEffect = BattleWorld.Effect("Stun", 2, StatToChange.Reaction, -1);
        // The starter's battle events are set before the battle starts, so the stun is applied at
        // the start.
        Set(w.Starter, "battleEvents", new BattleEventData[] { stun });
        Fight();
        Assert.Equal("Stun", Assert.Single(Slime.UnitActivedEffects).EffectName);
        Skip();
        // The stunned slime does not attack, so the hero keeps its 30 HP.
        Assert.Equal(30, w.Hero.CurrentHP);
    }
}
