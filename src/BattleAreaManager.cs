/*
 * Rolls random encounters while the player is inside enemy areas. Area triggers push their
 * EnemyAreaSO onto a list, and the last one added supplies the tick interval and the party
 * choices. A coroutine rolls once per tick outside battle: a miss raises the chance by 5, and a
 * hit builds an EnemyParty component, starts the battle through BattleStarter and resets the
 * chance to the area's base.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleAreaManager : Singleton<BattleAreaManager>
{
    
    [SerializeField] List<EnemyAreaSO> selectedArea;
    [SerializeField] BattleStarter battleStarter;

    private int baseTick = 5;

    private EnemyParty battleInParty;

    private int fightChance;

    private EnemyAreaSO selectedAreaSO
    {
        get { return selectedArea[selectedArea.Count - 1]; }
    }

    private void Start()
    {
        StartCoroutine(TickUpdate());
    }
    
    public void AddArea(EnemyAreaSO area)
    {
        selectedArea.Add(area);
        // Entering an area sets the chance to that area's base; leaving one keeps the current
        // chance.
        fightChance = area.FightChance;
    }

    public void DeselectArea(EnemyAreaSO area)
    {
        selectedArea.Remove(area);
    }

    IEnumerator TickUpdate()
    {
        while (true)
        {
            if (selectedArea.Count != 0 && Singleton<BattleHandler>.Instance.state == BattleState.NONE)
            {
                OnTickEnd();
                yield return new WaitForSeconds(selectedAreaSO.TimeToTick);
            }
            else
            {
                // With no area, or while a battle runs, the loop only polls every baseTick
                // seconds.
                yield return new WaitForSeconds(baseTick);
            }
        }
    }

    private void OnTickEnd()
    {
        if(Singleton<PlayerController>.Instance.State != PlayerStates.NONE)
            return;
        // Random.Range(0, 100) gives 0 to 99, so a chance of 30 hits on 30 of 100 values, and 100
        // or more always hits.
        if (Random.Range(0, 100) < fightChance)
        {
            if (battleInParty != null)
                Destroy(battleInParty);
            int id = Random.Range(0, selectedAreaSO.partyTypes.Length);

            battleInParty = gameObject.AddComponent<EnemyParty>();
            battleInParty.Init();
            battleInParty.SetData(selectedAreaSO.partyTypes[id]);
            battleStarter.SetParty(battleInParty);
            battleStarter.StartBattle();
            fightChance = selectedAreaSO.FightChance;
            return;
        }
        else
        {
            fightChance += 5;
        }
    }
}
