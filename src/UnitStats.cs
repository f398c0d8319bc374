/*
 * Serializable set of a unit's base stat values, grouped under Inspector headers.
 * UnitUpgrade.UpgradeStat adds increments to these fields directly, and the copy constructor
 * duplicates every field.
 */
using System;
using UnityEngine;

[Serializable]
public class UnitStats
{
    [Header("Unit HP")]
    public int maxHP;
    [Header("Unit Stamina")]
    public int maxStamina;
    public int reaction;
    [Header("Unit Mana")]
    public int maxAura;
    public int discernment;
    [Header("Unit Base stats")]
    public int physicalDefencePercent;
    public int physicalDefence;
    public int magicalDefencePercent;
    public int magicalDefence;

    public UnitStats(UnitStats other)
    {
        // A null source is accepted and leaves every field at zero instead of throwing.
        if (other == null)
            return;

        maxHP = other.maxHP;
        maxStamina = other.maxStamina;
        reaction = other.reaction;
        discernment = other.discernment;
        maxAura = other.maxAura;

        physicalDefencePercent = other.physicalDefencePercent;
        physicalDefence = other.physicalDefence;
        magicalDefencePercent = other.magicalDefencePercent;
        magicalDefence = other.magicalDefence;
    }
}
