/*
 * Damage formula asset that splits weapon damage into a share that bypasses defence and a share
 * that meets defence, then adds the bypassing share back after defence.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BaseFormula", menuName = "Combat/Damage Formulas/Base")]
public class BaseDamageFormulaSO : WeaponDamageFormulaSO
{
    public override int CalculateDamage(Unit attacker, Unit target, WeaponSO weaponData)
    {
        WeaponType type = weaponData.WeaponType;

        int enemyDefence = target.PhysicalDefence;
        int enemyDefenceProcent = target.PhysicalDefencePercent;
        int enemyDefenceMagical = target.MagicalDefence;
        int enemyDefenceProcentMagical = target.MagicalDefencePercent;
        int enemyArmorIgnore = weaponData.ArmorIgnore;
        int damageResult = 0;

        // With Damage 100 and ArmorIgnoreProcent 30, this share is 30 and the armored share below
        // is 70.
        int damageImmotality = (int)(weaponData.Damage * (weaponData.ArmorIgnoreProcent / 100f));
        int damageArmore = weaponData.Damage - damageImmotality;
        // Only the armored share scales with the attacker's upgrade level.
        damageArmore += weaponData.DamageStatMultiplayer * attacker.unitUpgrade.GetLevel(weaponData.CharacteristicMultiplyerType);

        if (type == WeaponType.Physical)
        {
            int deff = enemyDefence - enemyArmorIgnore;
            if (deff < 0)
                deff = 0;
            // Flat defence, lowered by ArmorIgnore but never below zero, is subtracted before the
            // percent; for example, 70 armored damage against defence 10 and 20 percent gives
            // (70-10)*0.8 = 48, and adding 30 gives 78.
            damageResult = (int)((damageArmore - deff) * (1 - enemyDefenceProcent / 100f));
        }
        else if (type == WeaponType.Magic)
        {
            int deff = enemyDefenceMagical - enemyArmorIgnore;
            if (deff < 0)
                deff = 0;
            damageResult = (int)((damageArmore - deff) * (1 - enemyDefenceProcentMagical / 100f));
        }

        // The clamp keeps high defence from eating into the bypassing share; weapon types other
        // than Physical and Magic deal only that share.
        if (damageResult < 0)
            damageResult = 0;
        damageResult += damageImmotality;

        return damageResult;
    }
}
