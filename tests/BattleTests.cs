/*
 * Drives whole battles through BattleWorld. Each test builds the scene and starts a battle against
 * an EnemyPartySO made in place. It then presses the buttons a player would, lets the engine loop
 * run to a battle state, and asserts. HP, points and damage come from BattleWorld's defaults, so
 * changing those numbers there shifts the expected values here. RunUntil throws when a state is
 * never reached, so reaching a state is a check of its own.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
    [Fact]
    public void UnitsTakeTheirStationsAndTradeHits()
    {
        BattleWorld w = BattleWorld.Build();
        w.StartBattle(w.Party(false, new UnitData[] { w.Slime() }));
        // Enemy(0) is typed Unit, so the cast to BotUnit is needed to read its AttackList.
        BotUnit slime = (BotUnit)w.Enemy(0);
        // Each side's first unit is parented to the first station of its side.
        Assert.Same(w.AllyStations[0], w.Hero.BattleUnit.transform.parent);
        Assert.Same(w.EnemyStations[0], slime.BattleUnit.transform.parent);
        // A bot's stamina equals its weapon's cost, so the slime plans exactly one claw attack per
        // turn.
        Assert.Equal(new IBotUnitAction[] { slime.AttackList[0] }, slime.AttackList);

        // Sword 8: 2 ignore armour, (6 - flat 2) * 50% = 2 more.
        w.Attack();
        Assert.Equal(16, slime.CurrentHP);
        // The hero's 10 stamina sits in two slots of 5, and the sword's cost of 5 empties the
        // first.
        Assert.Equal(new[] { 0, 5 }, w.Hero.AvaiableUnitPoints);

        w.Handler.OnSkipButton();
        // Skipping lets the slime act, and the loop then runs back to the player's turn.
        w.RunUntil(BattleState.PLAYERTURN);
        // The hero has no defence, so the claw's 4 damage lands in full: 30 - 4 = 26.
        Assert.Equal(26, w.Hero.CurrentHP);
        // Both point slots are full again at the start of the next player turn.
        Assert.Equal(new[] { 5, 5 }, w.Hero.AvaiableUnitPoints);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void EscapeOnlyWhereThePartyAllowsIt(bool canEscape)
    {
        BattleWorld w = BattleWorld.Build();
        w.StartBattle(w.Party(canEscape, new UnitData[] { w.Slime() }));
        w.Handler.OnEscapeButton();
        // The loop runs a fixed time instead of to a state, because a successful escape ends at
        // NONE while a refused one stays at PLAYERTURN.
        EngineLoop.RunSeconds(2);

        // A successful escape ends the battle, empties the enemy's station and frees the player
        // controller. A refused one leaves the player's turn, the enemy and the BUSY player state
        // in place.
        Assert.Equal(canEscape ? BattleState.NONE : BattleState.PLAYERTURN, w.State);
        Assert.Equal(!canEscape, w.Handler.IsBattle);
        Assert.Equal(canEscape ? 0 : 1, w.EnemyStations[0].childCount);
        Assert.Equal(canEscape ? PlayerStates.NONE : PlayerStates.BUSY, PlayerController.Instance.State);
        if (!canEscape)
            return;
        // The same scene party fought again starts afresh.
        w.Starter.StartBattle();
        w.RunUntil(BattleState.PLAYERTURN);
        // Assert.Single demands exactly one unit, so nothing from the first fight is carried into
        // the second.
        Assert.Same(w.EnemyStations[0], Assert.Single(w.Handler.EnemyParty.Units).BattleUnit.transform.parent);
    }

    [Fact]
    public void SkipPassesTheTurnToAlliesThenEnemies()
    {
        BattleWorld w = BattleWorld.Build();
        // The wolf joins the hero's party, so the allies have a second unit to act after the skip.
        w.Player.AllyParty.AddUnitToParty(w.Bot("Wolf", 20, w.Claw));
        w.StartBattle(w.Party(false, new UnitData[] { w.Slime() }));
        var attackers = new List<string>();
        // Only the wolf and the slime are watched, since the hero skips its turn.
        foreach (Unit u in new[] { w.Player.AllyParty.Units[1], w.Enemy(0) })
            u.OnAttack += (attacker, target) => attackers.Add(attacker.UnitName);

        w.Handler.OnSkipButton();
        w.RunUntil(BattleState.PLAYERTURN);
        // The ally acts before the enemy within the same round.
        Assert.Equal(new[] { "Wolf", "Slime" }, attackers);
    }

    [Fact]
    public void TooFewPointsShowsTheMessageAndGivesTheTurnBack()
    {
        // Four stamina can't pay the sword's cost of 5.
        BattleWorld w = BattleWorld.Build(b => b.Unit<UnitData>("Hero", 30, 4, 1, b.Sword));
        w.StartBattle(w.Party(false, new UnitData[] { w.Slime() }));
        w.UI.OnAttackButton();
        // Clicking the first enemy panel picks the target, which is when the points are checked.
        BattleWorld.Click(w.EnemyPanels, 0);

        // The refused attack leaves the state at WAIT with the message as text. The turn then
        // returns with the slime still at its full 20 HP.
        Assert.Equal(BattleState.WAIT, w.State);
        Assert.Equal("NotEnoughActionPoints", w.Info.text);
        w.RunUntil(BattleState.PLAYERTURN);
        Assert.Equal(20, w.Enemy(0).CurrentHP);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void LosingCallsGameover(bool benchedAlly)
    {
        BattleWorld w = BattleWorld.Build();
        // The hero's death loses the battle even with a living (benched) ally.
        if (benchedAlly)
        {
            w.Player.AllyParty.AddUnitToParty(w.Slime());
            w.Player.AllyParty.ActivateAllyUnit(w.Player.AllyParty.AllUnits[1]);
        }
        // A club of 100 damage kills the 30-HP hero with its first hit.
        w.StartBattle(w.Party(false, new UnitData[] { w.Bot("Ogre", 50, w.Weapon("Club", 100, 3)) }));
        w.Handler.OnSkipButton();
        w.RunUntil(BattleState.LOST);

        Assert.True(w.GameoverPanel.activeSelf);
        // The loss must show the gameover panel and set Time.timeScale to 0.
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void KilledEnemiesPayOutTheNextWaveComesAndTheLastWins()
    {
        BattleWorld w = BattleWorld.Build();
        WeaponSO loot = w.Weapon("Fang", 1, 1);
        // With Chance 100 the test expects the drop every time: two fangs.
        UnitDrop[] drops = { new UnitDrop { item = loot, count = 2, Chance = 100 } };
        bool won = false;
        GameEventsManager.Instance.battleEvents.onBattleWin += () => won = true;
        // Two waves, each a single 4-HP slime that one sword blow kills.
        w.StartBattle(w.Party(false, new UnitData[] { w.Slime(4, drops) }, new UnitData[] { w.Slime(4) }));

        w.Attack();
        // One second of loop time lets the kill, the payout and the next wave's arrival finish.
        EngineLoop.RunSeconds(1);
        // The slime's 20 experience goes to the hero, who started at 0.
        Assert.Equal(20, w.Hero.UnitExp);
        Assert.Equal(2, w.Inventory.GetItemCount(loot.Id));
        // CurrentWave is 1 once the first wave has fallen.
        Assert.Equal(1, w.Handler.EnemyParty.CurrentWave);
        Assert.Same(w.EnemyStations[0], w.Enemy(0).BattleUnit.transform.parent);
        // The battle isn't won while a wave remains.
        Assert.False(won);

        int attacks = 0;
        // Counting starts here, so only the second attack is seen.
        GameEventsManager.Instance.battleEvents.onPlayerAttackEnd += () => attacks++;
        // The last kill ends the battle, so this runs to NONE instead of the player's turn.
        w.Attack(0, BattleState.NONE);
        EngineLoop.RunSeconds(3);
        // The end-of-attack event fires once for the final blow even though the battle ends, and
        // the state is still NONE after 3 more seconds.
        Assert.Equal((1, BattleState.NONE), (attacks, w.State));
        Assert.True(won);
        // Each slime pays 20 experience: 20 + 20 = 40.
        Assert.Equal(40, w.Hero.UnitExp);
    }

    [Theory]
    [InlineData(WeaponType.Physical)]
    [InlineData(WeaponType.Magic)]
    public void AUnitWithJustTheCostOfItsWeaponInItsPoolCanAttack(WeaponType type)
    {
        // Physical weapons are paid from stamina and magic ones from aura. Each case puts exactly
        // 5 points in the pool the weapon uses and none in the other.
        int physical = type == WeaponType.Physical ? 5 : 0;
        BattleWorld w = BattleWorld.Build(b => b.Unit<UnitData>("Hero", 30, physical, 1, b.Weapon("Staff", 4, 5, type), 5 - physical, 1));
        Assert.True(w.Hero.CanAttack());
    }

    [Fact]
    public void ABotsPlanShowsEveryRunWhileDeselected()
    {
        BattleWorld w = BattleWorld.Build();
        // The row prefab is made as an asset, with its fields filled as a scene would fill them.
        GameObject row = EngineLoop.Asset(() => BattleWorld.Fill(Add<BotAttackUI>("Row")).gameObject);
        BotBattleUnit bot = BattleWorld.Fill(Set(Add<BotBattleUnit>("Bot"), "attackUIPrefab", row));
        // GetComponentsInChildren(true) below also finds inactive rows, so the count holds while
        // the bot is deselected.
        bot.Deselect();
        BotWeapon claw = new BotWeapon(w.Claw), sword = new BotWeapon(w.Sword);
        // The same claw object twice, then the sword, give one row per action with counts 2 and 1.
        bot.UpdateAttackList(new List<IBotUnitAction> { claw, claw, sword });
        Assert.Equal(new[] { "2", "1" }, bot.GetComponentsInChildren<BotAttackUI>(true).Select(r => r.AttackCountText.text));
    }

    [Fact]
    public void AfterAKillTheNextAttackHitsALivingEnemy()
    {
        BattleWorld w = BattleWorld.Build();
        // Two 4-HP slimes, and the first blow kills enemy 0.
        w.StartBattle(w.Party(false, new UnitData[] { w.Slime(4), w.Slime(4) }));
        w.Attack();
        // No assertion follows because RunUntil throws unless NONE is reached. So the second click
        // on panel 0 must hit the surviving slime and end the battle.
        w.Attack(0, BattleState.NONE);
    }
}
