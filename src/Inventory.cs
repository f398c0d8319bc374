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

    // The item whose use has begun and waits for a target.
    private ItemRuntime itemInUse;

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
        if (item == null || count <= 0)
            return;

        ItemRuntime runtime = FindItemRuntime(item.Id);
        if (runtime != null)
            runtime.Count += count;
        else
            items.Add(new ItemRuntime(item, count));

        Singleton<GameEventsManager>.Instance.inventoryEvents.ItemTaked(item, count);
    }

    public ItemRuntime FindItemRuntime(int id)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].Data != null && items[i].Data.Id == id)
                return items[i];
        }
        return null;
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
        itemInUse = null;
    }

    /// <summary>
    /// Replaces the contents on load; the runtimes are kept as given, so equipment can point at
    /// them.
    /// </summary>
    public void SetInventory(List<ItemRuntime> loadedItems)
    {
        items = loadedItems != null ? new List<ItemRuntime>(loadedItems) : new List<ItemRuntime>();
        itemInUse = null;
    }

    /// <summary>
    /// The use button was pressed: in a battle this raises onBeginItemUseInBattle. False when the
    /// item cannot be used.
    /// </summary>
    public bool BeginItemUse(ItemRuntime item)
    {
        if (!CanUse(item))
            return false;

        itemInUse = item;
        if (IsBattle())
            Singleton<GameEventsManager>.Instance.inventoryEvents.BeginItemUseInBattle();
        return true;
    }

    /// <summary>
    /// Uses one of the item on the target (the player unit when null): its effect, one taken away,
    /// onItemUse, and in a battle onItemUseInBattle. A use not begun yet is begun here first.
    /// </summary>
    public bool UseItem(ItemRuntime item, Unit target)
    {
        if (!CanUse(item))
            return false;
        if (itemInUse != item)
            BeginItemUse(item);
        itemInUse = null;

        if (target == null)
            target = Singleton<Player>.Instance.AllyParty.PlayerUnit;

        ItemData data = item.Data;
        data.Use(target);
        TakeItem(item, 1);

        Singleton<GameEventsManager>.Instance.inventoryEvents.ItemUse(data);
        if (IsBattle())
            Singleton<GameEventsManager>.Instance.inventoryEvents.ItemUseInBattle();
        return true;
    }

    private bool CanUse(ItemRuntime item)
    {
        return item != null && item.Data != null && item.Data.IsUsable && item.Count > 0 && items.Contains(item);
    }

    // An emptied stack leaves the inventory.
    private void TakeItem(ItemRuntime item, int count)
    {
        item.Count -= count;
        if (item.Count <= 0)
            items.Remove(item);
    }

    private static bool IsBattle()
    {
        return Singleton<BattleHandler>.Instance != null && Singleton<BattleHandler>.Instance.IsBattle;
    }
}
