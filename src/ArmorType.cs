// Equipment slot of an armor item; None fits no slot.
public enum ArmorType
{
    None,
    Hat,
    Clothes,
    Boots,
    Accessory
}
