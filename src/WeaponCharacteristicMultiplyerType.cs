// Stat whose level multiplies a weapon's damage; None multiplies by 1.
public enum WeaponCharacteristicMultiplyerType
{
    None,
    Stamina,
    Reaction,
    Discernment,
    Aura
}
