using UnityEngine;

/// <summary>
/// Turns a weapon and the two units into the damage of one hit.
/// </summary>
public abstract class WeaponDamageFormulaSO : ScriptableObject
{
    public abstract int CalculateDamage(Unit attacker, Unit target, WeaponSO weaponData);
}
