/*
 * Holds a unit's weapon slot and four armor slots. Equipping wraps the item in a new runtime
 * object, unequips the slot's previous occupant from the unit, equips the new one and returns the
 * old one. A cleared weapon slot falls back to the base weapon, while cleared armor slots get an
 * empty ArmorRuntime. EquipWeapon and UnequipWeapon raise a stat-change event, and armor swaps
 * call unit.OnArmorChange.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public class UnitEquipment
{
    //  Оружие
    [SerializeField] private WeaponRuntime baseWeapon; //  Не может сниматься ( Оружие юнита)
    [SerializeField] private WeaponRuntime unitWeapon; //  Может сниматься, заменяя стартовое оружие
    //  Броня
    [SerializeField] private ArmorRuntime unitHat;
    [SerializeField] private ArmorRuntime unitClothes;
    [SerializeField] private ArmorRuntime unitBoots;
    [SerializeField] private ArmorRuntime unitAccessory;

    public WeaponRuntime BaseWeapon { get => baseWeapon; set => baseWeapon = value; }
    public WeaponRuntime UnitWeapon { get => unitWeapon;}
    public ArmorRuntime UnitHat { get => unitHat; }
    public ArmorRuntime UnitClothes { get => unitClothes; }
    public ArmorRuntime UnitBoots { get => unitBoots; }
    public ArmorRuntime UnitAccessory { get => unitAccessory; }

    public UnitEquipment(UnitEquipment data)
    {
        baseWeapon = data.baseWeapon;
        unitWeapon = data.unitWeapon;
        unitHat = data.unitHat;
        unitClothes = data.unitClothes;
        unitBoots = data.unitBoots;
        unitAccessory = data.unitAccessory;
    }
    /// <summary>
    /// Armor slots start as empty runtimes, not null. Both weapon fields stay null until set.
    /// </summary>
    public UnitEquipment()
    {
        unitHat = new ArmorRuntime(null);
        unitClothes = new ArmorRuntime(null);
        unitBoots = new ArmorRuntime(null);
        unitAccessory = new ArmorRuntime(null);
    }
    /// <summary>
    /// Returns null and changes nothing for a null item or for Data that isn't a WeaponSO.
    /// Otherwise it returns the previous occupant, which may be null or the base weapon.
    /// </summary>
    public WeaponRuntime EquipWeapon(ItemRuntime item, Unit unit)
    {
        if (item == null)
            return null;

        var weaponSO = item.Data as WeaponSO;
        if (weaponSO == null)
            return null;

        var runtime = new WeaponRuntime(weaponSO, item);
        var oldWeapon = UnitWeapon;
        UnitWeapon?.Unequip(unit);
        unitWeapon = runtime;
        UnitWeapon.Equip(unit);

        Singleton<GameEventsManager>.Instance.battleEvents.UnitStatChange(unit);
        return oldWeapon;
    }
    /// <summary>
    /// Installs an existing runtime without raising the stat-change event. weapon must be non-null,
    /// since Equip is called on it.
    /// </summary>
    public void EquipWeaponRuntime(WeaponRuntime weapon, Unit unit)
    {
        unitWeapon?.Unequip(unit);
        unitWeapon = weapon;
        UnitWeapon.Equip(unit);
    }
    /// <summary>
    /// Returns baseWeapon, not the removed weapon, so read UnitWeapon first if the removed one is
    /// needed.
    /// </summary>
    public WeaponRuntime UnequipWeapon(Unit unit)
    {
        unitWeapon?.Unequip(unit);
        unitWeapon = baseWeapon;
        Singleton<GameEventsManager>.Instance.battleEvents.UnitStatChange(unit);
        return baseWeapon;
    }

    /// <summary>
    /// An unlisted armor.Type returns null and leaves every slot untouched. For example, with new
    /// boots over old ones, the old pair is unequipped, the new pair equipped, both Data reported
    /// to the unit and the old runtime returned.
    /// </summary>
    public ArmorRuntime EquipArmor(ArmorItemSO armor, ItemRuntime sourceItem, Unit unit)
    {
        var runtime = new ArmorRuntime(armor, sourceItem);

        ArmorRuntime oldArmor;

        switch (armor.Type)
        {
            case ArmorType.Hat:
                oldArmor = unitHat;
                unitHat = runtime;
                break;

            case ArmorType.Clothes:
                oldArmor = unitClothes;
                unitClothes = runtime;
                break;

            case ArmorType.Boots:
                oldArmor = unitBoots;
                unitBoots = runtime;
                break;
            case ArmorType.Accessory:
                oldArmor = unitAccessory;
                unitAccessory = runtime;
                break;
            default:
                return null;
        }

        // старая броня
        oldArmor?.Unequip(unit);

        // новая броня
        runtime.Equip(unit);
        unit.OnArmorChange(runtime.Data, oldArmor?.Data);
        // вернуть старую
        return oldArmor;
    }

    /// <summary>
    /// Only armorItem.Type matters: whatever fills that slot, even a different item, is removed,
    /// replaced by an empty runtime and returned. Unlisted types return null.
    /// </summary>
    public ArmorRuntime UnequipArmor(ArmorItemSO armorItem, Unit unit)
    {
        ArmorRuntime selectedArmor = new(armorItem);
        switch (armorItem.Type)
        {
            case ArmorType.Hat:
                selectedArmor = unitHat;
                unitHat = new ArmorRuntime(null);
                break;
            case ArmorType.Boots:
                selectedArmor = unitBoots;
                unitBoots = new ArmorRuntime(null);
                break;
            case ArmorType.Clothes:
                selectedArmor = unitClothes;
                unitClothes = new ArmorRuntime(null);
                break;
            case ArmorType.Accessory:
                selectedArmor = unitAccessory;
                unitAccessory = new ArmorRuntime(null);
                break;
            default:
                return null;
        }

        selectedArmor.Unequip(unit);
        unit.OnArmorChange(null, selectedArmor.Data);
        return selectedArmor;
    }
    /// <summary>
    /// True when any armor slot's SourceItem equals item. A null slot yields a null SourceItem, so
    /// a null item matches it.
    /// </summary>
    public bool IsArmorEquipped(ItemRuntime item)
    {
        if (unitHat?.SourceItem != item &&
            unitClothes?.SourceItem != item &&
            unitBoots?.SourceItem != item &&
            unitAccessory?.SourceItem != item)
            return false;

        return true;
    }
    public delegate void OnArmorChange();
}
