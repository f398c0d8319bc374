/*
 * Tests random encounters. While the player is inside an area, its trigger rolls once a second,
 * and each miss raises the chance by five. Leaving stops the rolls, and encounters resume after a
 * battle ends. Enter sets up the area data, the manager and the trigger, then sends the player's
 * enter message.
 */
using UnityEngine;
using Xunit;

public class EncounterTests : GameTest
{
    private readonly BattleWorld w;
    private GameObject area;

    public EncounterTests() => w = BattleWorld.Build();

    // The manager and an area trigger (one roll a second), entered before the first frame.
    private void Enter(int chance, params EnemyPartySO[] parties)
    {
        EnemyAreaSO so = Asset<EnemyAreaSO>();
        (so.FightChance, so.TimeToTick, so.partyTypes) = (chance, 1, parties);
        EngineLoop.Deferred(() =>
        {
            BattleWorld.Fill(Set(new GameObject("Areas").AddComponent<BattleAreaManager>(), "battleStarter", w.Starter));
            area = new GameObject("Area", typeof(BoxCollider2D));
            Set(area.AddComponent<EnemyAreaTrigger>(), "EnemyArea", so);
        });
        area.SendMessage("OnTriggerEnter2D", w.Player.GetComponent<BoxCollider2D>());
    }

    [Fact]
    public void EachMissedRollRaisesTheChanceByFive()
    {
        Random.InitState(6);
        int misses = 0;
        // Replays the seeded rolls to count misses, with the chance stepping 10, 15, 20 and so on
        // until a roll falls below it.
        for (int chance = 10; Random.Range(0, 100) >= chance; chance += 5)
            misses++;
        Random.InitState(6);
        Enter(10, w.Party(false, new UnitData[] { w.Slime() }));

        // Half a second before the hitting roll, no battle has begun; one second later it has.
        EngineLoop.RunSeconds(misses - 0.5f);
        Assert.False(w.Handler.IsBattle);
        EngineLoop.RunSeconds(1);
        Assert.True(w.Handler.IsBattle);
    }

    [Fact]
    public void LeavingTheAreaStopsTheRolls()
    {
        Enter(100, w.Party(false, new UnitData[] { w.Slime() }));
        // Exiting at once stops the rolls, so even a 100% chance never starts a battle.
        area.SendMessage("OnTriggerExit2D", w.Player.GetComponent<BoxCollider2D>());
        EngineLoop.RunSeconds(12);
        Assert.False(w.Handler.IsBattle);
    }

    [Fact]
    public void AfterABattleEndsEncountersComeAgain()
    {
        Enter(100, w.Party(true, new UnitData[] { w.Slime() }));
        w.RunUntil(BattleState.PLAYERTURN);
        w.Handler.OnEscapeButton();
        w.RunUntil(BattleState.NONE);
        Assert.False(w.Handler.IsBattle);
        // The player is still in the area, so the 100% roll starts another battle.
        Assert.True(EngineLoop.RunUntil(() => w.Handler.IsBattle));
    }
}
