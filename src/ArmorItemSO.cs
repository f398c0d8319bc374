using UnityEngine;

/// <summary>
/// Flat stat bonuses that Unit.OnArmorChange adds on equip and removes on unequip.
/// </summary>
[CreateAssetMenu(fileName = "NewArmor", menuName = "Inventory/Armor")]
public class ArmorItemSO : ItemData
{
    public ArmorType Type;

    [Header("Bonuses")]
    public int HP;
    public int stamina;
    public int reaction;
    public int Aura;
    public int discernment;
    public int physicalDefence;
    public int physicalDefencePercent;
    public int magicalDefence;
    public int magicalDefencePercent;
}
