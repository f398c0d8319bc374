/*
 * Saves the inventory as an array of item save records and rebuilds runtime items from those
 * records against an item database.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class InventoryData
{
    public ItemSaveData[] items;

    public InventoryData(Inventory inventory)
    {
        items = new ItemSaveData[inventory.GetItemRuntimes().Count];
        
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = inventory.GetItemRuntimes()[i].SaveItem();
        }
    }
    public List<ItemRuntime> LoadItems(ItemDatabase database)
    {
        
        
        List<ItemRuntime> loadedItems = new List<ItemRuntime>();
        for (int i = 0; i < items.Length; i++)
        {
            Debug.Log(items[i].id);
            
            // The saved id indexes database.items directly; the new runtime is created with a
            // second argument of 0 and is then passed by ref to LoadData.
            ItemRuntime itemRuntime = new ItemRuntime(database.items[items[i].id], 0);
            items[i].LoadData(ref itemRuntime);
            
            loadedItems.Add(itemRuntime);
        }

        return loadedItems;
    }
}
