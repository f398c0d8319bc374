/*
 * Tracks a unit's spendable upgrade points and, for nine stats, a level plus a fixed per-upgrade
 * increment. UpgradeStat spends one point and adds the chosen stat's increment to the unit's
 * UnitStats. Load restores points and levels into the existing stat objects, and GetLevel maps
 * weapon multiplier types to stat levels.
 */
using System;
using UnityEngine;
[Serializable]
public class UnitUpgrade
{
    public int UpgradePoints;
    public UnitUpgradeStat MaxHP;
    public UnitUpgradeStat MaxStamina;
    public UnitUpgradeStat Reaction;
    public UnitUpgradeStat MaxAura;
    public UnitUpgradeStat Discrisment;
    public UnitUpgradeStat PhysicalDefence;
    public UnitUpgradeStat MagicDefence;
    public UnitUpgradeStat PhysicalDefencePercent;
    public UnitUpgradeStat MagicDefencePercent;

    /// <summary>
    /// Builds new UnitUpgradeStat objects from data's nine stats, so later level changes don't
    /// touch data. UpgradePoints is not copied and starts at 0.
    /// </summary>
    public UnitUpgrade(UnitUpgrade data)
    {
        MaxHP = new(data.MaxHP);
        MaxStamina = new(data.MaxStamina);
        MaxAura = new(data.MaxAura);
        Discrisment = new(data.Discrisment);
        MagicDefence = new(data.MagicDefence);
        PhysicalDefence = new(data.PhysicalDefence);
        Reaction = new(data.Reaction);
        PhysicalDefencePercent = new(data.PhysicalDefencePercent);
        MagicDefencePercent = new(data.MagicDefencePercent);
    }
    /// <summary>
    /// Stat fields start null here. Load and UpgradeStat dereference them, so they must be filled
    /// first, for example by Unity deserialization or by the copy constructor.
    /// </summary>
    public UnitUpgrade()
    {

    }
    /// <summary>
    /// Copies only the points and levels; each existing stat keeps its own ValueToAdd.
    /// </summary>
    public void Load(UnitUpgrade data)
    {
        UpgradePoints = data.UpgradePoints;
        MaxHP.Level = data.MaxHP.Level;
        MaxStamina.Level = data.MaxStamina.Level;
        Reaction.Level = data.Reaction.Level;
        MaxAura.Level = data.MaxAura.Level;
        Discrisment.Level = data.Discrisment.Level;
        PhysicalDefence.Level = data.PhysicalDefence.Level;
        MagicDefence.Level = data.MagicDefence.Level;
        MagicDefencePercent.Level = data.MagicDefencePercent.Level;
        PhysicalDefencePercent.Level = data.PhysicalDefencePercent.Level;
    }
    /// <summary>
    /// Any type other than the four listed returns 1 instead of a stat level.
    /// </summary>
    public int GetLevel(WeaponCharacteristicMultiplyerType type)
    {
        switch (type)
        {
            case WeaponCharacteristicMultiplyerType.Stamina:
                return MaxStamina.Level;
            case WeaponCharacteristicMultiplyerType.Reaction:
                return Reaction.Level;
            case WeaponCharacteristicMultiplyerType.Discernment:
                return Discrisment.Level;
            case WeaponCharacteristicMultiplyerType.Aura:
                return MaxAura.Level;
            default:
                return 1;
        }
    }
    /// <summary>
    /// For example, with 2 points and MaxHealth having ValueToAdd 5, points drop to 1, MaxHP.Level
    /// rises by one and the unit's maxHP rises by 5.
    /// </summary>
    public void UpgradeStat(StatToChange statToChange, Unit unit)
    {
        if (UpgradePoints <= 0)
            return;
        UpgradePoints -= 1;
        switch (statToChange)
        {
            case StatToChange.MaxHealth:
                unit.unitStats.maxHP += MaxHP.Upgrade();
                break;
            case StatToChange.MaxStamina:
                unit.unitStats.maxStamina += MaxStamina.Upgrade();
                break;
            case StatToChange.Reaction:
                unit.unitStats.reaction += Reaction.Upgrade();
                break;
            case StatToChange.MaxAura:
                unit.unitStats.maxAura += MaxAura.Upgrade();
                break;
            case StatToChange.Discernment:
                unit.unitStats.discernment += Discrisment.Upgrade();
                break;
            case StatToChange.PhysicalDefence:
                unit.unitStats.physicalDefence += PhysicalDefence.Upgrade();
                break;
            case StatToChange.MagicalDefence:
                unit.unitStats.magicalDefence += MagicDefence.Upgrade();
                break;
            case StatToChange.PhysicalDefencePercent:
                unit.unitStats.physicalDefencePercent += PhysicalDefencePercent.Upgrade();
                break;
            case StatToChange.MagicalDefencePercent:
                unit.unitStats.magicalDefencePercent += MagicDefencePercent.Upgrade();
                break;
            case StatToChange.Regeneration:
                break;
        }
    }
    /// <summary>
    /// Level counts the upgrades taken. valueToAdd is the fixed gain per upgrade, set only by
    /// serialization or the copy constructor, since ValueToAdd has no setter.
    /// </summary>
    [Serializable]
    public class UnitUpgradeStat
    {
        public int Level;
        [SerializeField]
        private int valueToAdd;
        public int ValueToAdd
        {
            get
            {
                return valueToAdd;
            }
            
        }
        /// <summary>
        /// Bumps Level and hands the increment back for the caller to add; the stat value itself
        /// lives in UnitStats.
        /// </summary>
        public int Upgrade()
        {
            Level++;
            return ValueToAdd;
        }
        public UnitUpgradeStat(UnitUpgradeStat data)
        {
            Level = data.Level;
            valueToAdd = data.ValueToAdd;
        }
    }
}
