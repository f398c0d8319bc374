// Damage kind of a weapon or action; each kind has its own point pool.
public enum WeaponType
{
    Physical,
    Magic
}
