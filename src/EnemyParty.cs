/*
 * Runs the enemy side of a battle as a sequence of waves over four unit slots. StartBattle resets
 * the counters and refills the slots. InitEnemies spawns the current wave in order while fewer
 * than four enemies live, and UnitLost feeds in the wave's remaining entries as enemies die. Once
 * all are dead and a wave is exhausted, IsAllUnitsLost starts the next wave. Experience from lost
 * units accumulates in GainedExp.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class EnemyParty : Party
{
    [SerializeField] EnemyWave[] Waves;
    [SerializeField] bool canEscape;
    /// <summary>
    /// Only living units; AllUnits returns every slot, dead ones included.
    /// </summary>
    public override List<Unit> Units { get => GetActivedUnits(); }
    public override List<Unit> AllUnits { get => units; }

    public bool CanEscape => canEscape;

    private int GainedExp;
    private int currentWave;
    public int CurrentWave => currentWave;
    public int WavesCount => Waves.Length;
    private bool IsBattle;

     bool isInit;
    public void Init()
    {
        if (units ==null)
            units = new List<Unit>();
        // Four plain Unit objects fill the slots that SpawnNewEnemy later overwrites. Init
        // appends, so StartBattle clears the list before calling it.
        for (int i = 0; i < 4; i++)
        {
            units.Add(new Unit());
        }
        isInit = true;
    }

    [System.Serializable] 
    public class EnemyWave
    {
        public UnitData[] EnemyUnitData;
        public int CurrentSpawnedEnemy;
    }

    private void Start()
    {
        if (!isInit)
        {
            Init();
        }
    }

    public EnemyParty(EnemyPartySO enemyPartySO)
    {
        Waves = enemyPartySO.Waves;
        partyString = enemyPartySO.partyString;
        canEscape = enemyPartySO.CanEscape;
    }
    public void SetData(EnemyPartySO enemyPartySO)
    {
        // Waves is assigned by reference and EnemyWave is a class. The CurrentSpawnedEnemy
        // counters written in battle therefore live on the EnemyPartySO's wave objects until
        // ResetParty zeroes them.
        Waves = enemyPartySO.Waves;
        partyString = enemyPartySO.partyString;
        canEscape = enemyPartySO.CanEscape;
    }

    public void InitEnemies()
    {
        // Each call spawns the entry at CurrentSpawnedEnemy, which advances only on success. With
        // six entries and no living enemies, entries 0 to 3 spawn and the last two calls fail
        // CanSpawn; UnitLost brings in entries 4 and 5 later.
        for (int i = 0; i < Waves[currentWave].EnemyUnitData.Length; i++)
        {      
            SpawnNewEnemy(Waves[currentWave].EnemyUnitData[Waves[currentWave].CurrentSpawnedEnemy]);
        }
        Singleton<BattleHandler>.Instance.ui.UpdateWaveCounter(this);
    }

    public void StartBattle()
    {
        ResetParty();
        ClearUnits();
        Init();
        IsBattle = true;
    }

    public override void UnitLost(int Id)
    {
        GainedExp += units[Id].UnitExp;
        if (Waves[currentWave].CurrentSpawnedEnemy < Waves[currentWave].EnemyUnitData.Length && IsBattle)
        {
            SpawnNewEnemy(Waves[currentWave].EnemyUnitData[Waves[currentWave].CurrentSpawnedEnemy]);
        }
    }

    /// <summary>
    /// Not a pure check: it may start the next wave or reset the party, so each call can change
    /// state.
    /// </summary>
    public override bool IsAllUnitsLost()
    {
        for (int i = 0; i < units.Count; i++)
        {
            if (!units[i].IsDead)
            {
                return false;
            }
        }

        if (Waves[currentWave].CurrentSpawnedEnemy < Waves[currentWave].EnemyUnitData.Length && IsBattle)
        {
            return !CanSpawn();
        }
        else if (Waves[currentWave].CurrentSpawnedEnemy >= Waves[currentWave].EnemyUnitData.Length && currentWave+1 < Waves.Length)
        {
            currentWave++;
            InitEnemies();
            Singleton<BattleHandler>.Instance.ui.UpdateWaveCounter(this);
            return false;
        }
        ResetParty();
        return true;
    }

    public int GetExp()
    {
        return GainedExp;
    }

    void SpawnNewEnemy(UnitData data)
    {
        if (CanSpawn())
        {
            Unit newUnit = new BotUnit(data,this);
            for (int id = 0; id < units.Count; id++)
            {
                if (units[id].IsDead)
                {
                    units[id] = newUnit; break;
                }
            }
            Singleton<BattleHandler>.Instance.CreateBattleUnit(newUnit, false);
            Waves[currentWave].CurrentSpawnedEnemy++;
        }
    }

    bool CanSpawn()
    {
        return this.Units.Count < 4;
    }

    List<Unit> GetActivedUnits()
    {
        List<Unit> result = new List<Unit>();
        foreach (Unit unit in units)
        {
            if (!unit.IsDead)
                result.Add(unit);
        }
        return result;
    }

    void ResetParty()
    {
        currentWave = 0;
        for (int i = 0; i < Waves.Length; i++)
        {
            Waves[i].CurrentSpawnedEnemy = 0;
        }
        IsBattle = false;
    }
}
