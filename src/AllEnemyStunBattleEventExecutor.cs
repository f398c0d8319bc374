/*
 * Applies the configured stun effect to each enemy unit when a battle starts, reading the battle
 * through the shared BattleHandler.Instance; turn and end events do nothing.
 */
using UnityEngine;

public class AllEnemyStunBattleEventExecutor : IBattleEvent
{
    private AllEnemyStunBattleEventData data;

    public AllEnemyStunBattleEventExecutor(AllEnemyStunBattleEventData data)
    {
        this.data = data;
    }

    public void OnBattleEnd()
    {
        
    }

    public void OnBattleStart()
    {
        // A missing handler or party is logged and skipped rather than thrown.
        if (BattleHandler.Instance == null)
        {
            Debug.LogError("Battle Handler not exists");
            return;
        }
        if (BattleHandler.Instance.EnemyParty == null)
        {
            Debug.LogError("EnemyParty not exists");
            return;
        }
        for (int i = 0; i < BattleHandler.Instance.EnemyParty.AllUnits.Count; i++)
        {
            // A separate effect is built for each unit, with null as the first argument and that
            // unit as the second.
            BattleHandler.Instance.EnemyParty.AllUnits[i].AddEffect(data.StunEffect.GetEffect(null, BattleHandler.Instance.EnemyParty.AllUnits[i]));
        }
    }

    public void OnNextTurn()
    {
        
    }
}
