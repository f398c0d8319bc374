using UnityEngine;
using UnityEngine.Localization;

/// <summary>
/// Base of every item asset. Id is the item's index in ItemDatabase.items.
/// </summary>
public abstract class ItemData : ScriptableObject
{
    public int Id;
    public LocalizedString NameLocalizedString = new LocalizedString();
    public Sprite Sprite;

    // Only consumables can be used from the inventory; weapons and armor are equipped instead.
    public virtual bool IsUsable => false;

    public virtual void Use(Unit target)
    {
    }
}
