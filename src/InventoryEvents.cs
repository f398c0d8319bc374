/*
 * Holds the inventory's events, each raised through its matching method. Raising an event with no
 * subscriber does nothing.
 */
using System;

// Item events, raised by the inventory.
public class InventoryEvents
{
    /// <summary>
    /// Carries the item taken and the count that was added.
    /// </summary>
    public event Action<ItemData, int> onItemTaked;

    public void ItemTaked(ItemData item, int count)
    {
        onItemTaked?.Invoke(item, count);
    }

    public event Action<ItemData> onItemUse;

    public void ItemUse(ItemData item)
    {
        onItemUse?.Invoke(item);
    }

    public event Action onBeginItemUseInBattle;

    public void BeginItemUseInBattle()
    {
        onBeginItemUseInBattle?.Invoke();
    }

    public event Action onItemUseInBattle;

    public void ItemUseInBattle()
    {
        onItemUseInBattle?.Invoke();
    }
}
