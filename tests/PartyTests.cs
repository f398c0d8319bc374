/*
 * Checks how allies join and leave the player's AllyParty through an AllySwitcher, both in battle
 * and out of it. Each test gets a fresh BattleWorld and wolf switcher from the constructor.
 */
using System.Linq;
using Xunit;

public class PartyTests : GameTest
{
    private readonly BattleWorld w;
    private readonly AllySwitcher wolf;

    // A scene switcher that brings the wolf (claw 4 for 3 points).
    public PartyTests()
    {
        w = BattleWorld.Build();
        wolf = Set(Add<AllySwitcher>("WolfSwitch"), "AllyUnit", w.Bot("Wolf", 20, w.Claw));
    }

    private AllyParty Party => w.Player.AllyParty;

    [Fact]
    public void AnAllyJoiningInBattleStandsUpTakesTurnsAndLeaves()
    {
        w.StartBattle(w.Party(false, new UnitData[] { w.Slime() }));
        wolf.AddAllyToParty();
        // The joined wolf is the second unit after the hero, and it stands at the matching ally
        // station.
        Unit ally = Party.Units[1];
        Assert.Same(w.AllyStations[1], ally.BattleUnit.transform.parent);

        // Claw 4 against the slime: (4 - 2) * 50%.
        w.Handler.OnSkipButton();
        w.RunUntil(BattleState.PLAYERTURN);
        Assert.Equal(19, w.Enemy(0).CurrentHP);

        wolf.LeaveAlly(0);
        Assert.Same(w.Hero, Assert.Single(Party.AllUnits));
    }

    [Fact]
    public void AtMostFourAreActiveAndTheHeroStays()
    {
        // The hero plus four wolves makes five units, and only the first four are active.
        for (int i = 0; i < 4; i++)
            wolf.AddAllyToParty();
        Unit[] all = Party.AllUnits.ToArray();
        Assert.Equal(all.Take(4), Party.Units);

        // With four already active, a fifth is refused and the hero stays put; activating an
        // active ally takes it out, which frees a place for all[4] at the end.
        Party.ActivateAllyUnit(all[4]);
        Party.ActivateAllyUnit(all[0]);
        Assert.Equal(all.Take(4), Party.Units);

        Party.ActivateAllyUnit(all[1]);
        Party.ActivateAllyUnit(all[4]);
        Assert.Equal(new[] { all[0], all[2], all[3], all[4] }, Party.Units);

        // Leaving takes every unit of that name (walked from the end).
        wolf.LeaveAlly(0);
        Assert.Same(w.Hero, Assert.Single(Party.AllUnits));
    }
}
