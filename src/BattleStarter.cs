/*
 * Starts a battle against a configured enemy party and ties per-battle event objects to the global
 * battle events while it runs. StartBattle hands the party to the battle handler and fires the
 * start hook. It then creates a runtime object from each event asset and subscribes it to battle
 * start, battle end and enemy turn end. It also subscribes BattleEnd, which unsubscribes itself
 * and every runtime object, clears the list and fires the end hook, so each battle's event objects
 * are detached once it ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BattleStarter : MonoBehaviour
{
    [SerializeField] private EnemyParty selectedParty;
    [SerializeField] private BattleEventData[] battleEvents;
    [SerializeField] private UnityEvent onBattleStart;
    [SerializeField] private UnityEvent onBattleEnd;

    List<IBattleEvent> activedEvents = new List<IBattleEvent>();

    public void StartBattle()
    {
        Singleton<BattleHandler>.Instance.StartBattle(selectedParty);
        selectedParty.StartBattle();

        onBattleStart.Invoke();

        foreach (var events in battleEvents)
        {
            var battleEvent = events.CreateRuntime();

            activedEvents.Add(battleEvent);

            Singleton<GameEventsManager>.Instance.battleEvents.onBattleStarted += battleEvent.OnBattleStart;
            Singleton<GameEventsManager>.Instance.battleEvents.onBattleEnd += battleEvent.OnBattleEnd;
            Singleton<GameEventsManager>.Instance.battleEvents.onEnemyTurnEnd += battleEvent.OnNextTurn;
        }

        Singleton<GameEventsManager>.Instance.battleEvents.onBattleEnd += BattleEnd;
    }

    public void BattleEnd()
    {
        Singleton<GameEventsManager>.Instance.battleEvents.onBattleEnd -= BattleEnd;

        foreach (var events in activedEvents)
        {
            Singleton<GameEventsManager>.Instance.battleEvents.onBattleStarted -= events.OnBattleStart;
            Singleton<GameEventsManager>.Instance.battleEvents.onBattleEnd -= events.OnBattleEnd;
            Singleton<GameEventsManager>.Instance.battleEvents.onEnemyTurnEnd -= events.OnNextTurn;
        }
        activedEvents.Clear();
        onBattleEnd.Invoke();
    }

    public void SetParty(EnemyParty party)
    {
        selectedParty = party;
    }

    /// <summary>
    /// Removes only the BattleEnd subscription when disabled, so a later end event no longer
    /// reaches this object.
    /// </summary>
    private void OnDisable()
    {
        Singleton<GameEventsManager>.Instance.battleEvents.onBattleEnd -= BattleEnd;
    }
}
