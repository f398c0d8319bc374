/*
 * Enemy party asset with a localized name, enemy waves, and an escape permission exposed read-only
 * through CanEscape.
 */
using UnityEngine.Localization;
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyParty", menuName = "Other/EnemyParty")]
public class EnemyPartySO : ScriptableObject
{
    public LocalizedString partyString;
    public EnemyParty.EnemyWave[] Waves;
    [SerializeField] bool canEscape;
    public bool CanEscape { get { return canEscape; } }
}
