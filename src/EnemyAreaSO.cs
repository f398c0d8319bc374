/*
 * Encounter area settings: the starting fight chance, the possible enemy parties and the roll
 * interval in seconds.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyArea", menuName = "Other/EnemyArea")]
public class EnemyAreaSO : ScriptableObject
{
    public int FightChance;
    public EnemyPartySO[] partyTypes;

    public int TimeToTick;
}
