using System;

/// <summary>
/// The equipment a unit made from a UnitData starts with: its base weapon, equipped.
/// </summary>
[Serializable]
public class UnitEquipmentPreset
{
    public WeaponSO BaseWeapon;

    public UnitEquipment CreateEquipment(Unit unit)
    {
        UnitEquipment equipment = new UnitEquipment();
        equipment.BaseWeapon = new WeaponRuntime(BaseWeapon);
        // The base weapon is also the equipped one, so unequipping falls back to this same runtime.
        equipment.EquipWeaponRuntime(equipment.BaseWeapon, unit);
        return equipment;
    }
}
