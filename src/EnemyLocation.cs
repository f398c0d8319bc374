/*
 * Holds serialized enemy party presets, a timeToBattle value and a private defeated flag.
 */
using UnityEngine;

public class EnemyLocation : MonoBehaviour
{
    [SerializeField] EnemyParty[] enemyPresets;
    [SerializeField] int timeToBattle;

    private bool isEnemyDefeated;
}
