/*
 * Asset that holds a stun effect; CreateRuntime passes this asset to a new
 * AllEnemyStunBattleEventExecutor.
 */
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(menuName = "Combat/BattleEffects/AllEnemyStun")]
public class AllEnemyStunBattleEventData : BattleEventData
{
    public UnitEffectSO StunEffect;

    public override IBattleEvent CreateRuntime()
    {
        return new AllEnemyStunBattleEventExecutor(this);
    }
}
