/*
 * Adapts a weapon asset into a bot attack option by wrapping it in its own WeaponRuntime. Name,
 * sprite, cost and type are read from that runtime, and Attack equips this runtime on the
 * attacking unit.
 */
using UnityEngine;
using UnityEngine.Localization;

public class BotWeapon : IBotUnitAction
{
	public WeaponRuntime runtime;
	public ItemRuntime item;

    public Sprite AttackSprite => runtime.Data.AttackListSprite;

    public string AttackName => runtime.Data.NameLocalizedString.GetLocalizedString();

    public string AttackDescription => runtime.Data.GetDescription();

    public int AttackCost => runtime.GetAttackCost();

    public WeaponType AttackType => runtime.Data.WeaponType;

    public BotWeapon(WeaponSO weapon)
    {
        runtime = new WeaponRuntime(weapon);
    }

    public void Attack(Unit unitDoingAttack, BattleUnit battleUnitDoingAttack)
    {
        unitDoingAttack.UnitEquipment.EquipWeaponRuntime(runtime, unitDoingAttack);
    }
}
