using System;

/// <summary>
/// Saved form of an ItemRuntime: the item id and the count.
/// </summary>
[Serializable]
public class ItemSaveData
{
    public int id;
    public int count;

    public ItemSaveData(ItemRuntime item)
    {
        id = item.Data.Id;
        count = item.Count;
    }

    // The runtime is already built from the database entry at id; only the count is copied in.
    public void LoadData(ref ItemRuntime runtime)
    {
        runtime.Count = count;
    }
}
