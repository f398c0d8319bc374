using System;

/// <summary>
/// A held stack of one item: its asset and how many.
/// </summary>
[Serializable]
public class ItemRuntime
{
    public ItemData Data;
    public int Count;

    public ItemRuntime(ItemData data, int count)
    {
        Data = data;
        Count = count;
    }

    public ItemSaveData SaveItem()
    {
        return new ItemSaveData(this);
    }
}
