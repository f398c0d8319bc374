using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's items as stacks (ItemRuntime), found by item id. Adding raises onItemTaked;
/// using takes one away and raises the item-use events.
/// </summary>
public class Inventory : Singleton<Inventory>
{
    public InventoryUI InventoryUI;

    [SerializeField] private ItemDatabase database;
    [SerializeField] private List<ItemRuntime> items = new List<ItemRuntime>();

    public ItemDatabase GetDatabase()
    {
        return database;
    }

    public List<ItemRuntime> GetItemRuntimes()
    {
        return items;
    }

    /// <summary>
    /// Adds to the stack of the same id, or starts a new one.
    /// </summary>
    public void AddItem(ItemData item, int count)
    {
        ItemRuntime runtime = FindItemRuntime(item.Id);
        if (runtime != null)
            runtime.Count += count;
        else
            items.Add(new ItemRuntime(item, count));

        Singleton<GameEventsManager>.Instance.inventoryEvents.ItemTaked(item, count);
    }

    public ItemRuntime FindItemRuntime(int id)
    {
        return items.Find(item => item.Data.Id == id);
    }

    public int GetItemCount(int id)
    {
        ItemRuntime runtime = FindItemRuntime(id);
        return runtime != null ? runtime.Count : 0;
    }

    public bool HasItem(int id, int count)
    {
        return GetItemCount(id) >= count;
    }

    public void ClearInventory()
    {
        items.Clear();
    }

    /// <summary>
    /// Replaces the contents on load; the runtimes are kept as given, so equipment can point at
    /// them.
    /// </summary>
    public void SetInventory(List<ItemRuntime> loadedItems)
    {
        items = new List<ItemRuntime>(loadedItems);
    }

    /// <summary>
    /// The use button was pressed: in a battle this raises onBeginItemUseInBattle. False when the
    /// item cannot be used.
    /// </summary>
    public bool BeginItemUse(ItemRuntime item)
    {
        if (item == null || !item.Data.IsUsable)
            return false;

        if (IsBattle())
            Singleton<GameEventsManager>.Instance.inventoryEvents.BeginItemUseInBattle();
        return true;
    }

    /// <summary>
    /// Uses one of an item whose use has begun on the target (null for items that choose their
    /// own): its effect, one taken away (an emptied stack leaves), onItemUse, and in a battle
    /// onItemUseInBattle.
    /// </summary>
    public void UseItem(ItemRuntime item, Unit target)
    {
        item.Data.Use(target);
        item.Count--;
        if (item.Count == 0)
            items.Remove(item);

        Singleton<GameEventsManager>.Instance.inventoryEvents.ItemUse(item.Data);
        if (IsBattle())
            Singleton<GameEventsManager>.Instance.inventoryEvents.ItemUseInBattle();
    }

    private static bool IsBattle()
    {
        return Singleton<BattleHandler>.Instance != null && Singleton<BattleHandler>.Instance.IsBattle;
    }
}
