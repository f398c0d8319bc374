/*
 * Asset data for a bot unit, adding weapons, extra actions and drops to UnitData. BotUnit assigns
 * these arrays directly, so units share the asset's array instances.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewBotUnitData", menuName = "Combat/Unit/BotUnit")]
public class BotUnitData : UnitData
{
    [Header("Equipment")]
    [SerializeField] WeaponSO[] availableWeapon;
    [SerializeField] UnitAction[] availableActions;

    [Header("Drop")]
    [SerializeField] UnitDrop[] drop;

    public WeaponSO[] AvailableWeapon => availableWeapon;
    public UnitAction[] AvailableActions => availableActions; 
    public UnitDrop[] Drop => drop; 
}
