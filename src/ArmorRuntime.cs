using System;

/// <summary>
/// An armor slot: the armor asset (null for an empty slot) and the inventory item it came from.
/// </summary>
[Serializable]
public class ArmorRuntime
{
    public ArmorItemSO Data;
    public ItemRuntime SourceItem;

    public ArmorRuntime(ArmorItemSO data, ItemRuntime sourceItem = null)
    {
        Data = data;
        SourceItem = sourceItem;
    }

    // The armor's stats are moved by Unit.OnArmorChange, which UnitEquipment calls right after
    // these, so equipping adds nothing more.
    public void Equip(Unit unit)
    {
    }

    public void Unequip(Unit unit)
    {
    }
}
