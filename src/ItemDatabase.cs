using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every item asset; an item's Id is its index here.
/// </summary>
[CreateAssetMenu(fileName = "NewDatabase", menuName = "Inventory/ItemDatabase")]
public class ItemDatabase : ScriptableObject
{
    public List<ItemData> items = new List<ItemData>();

    [ContextMenu("RefreshIDs")]
    public void RefreshIDs()
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].Id = i;
        }
    }
}
