/*
 * Serializable entry pairing an item with a count and a Chance value.
 */
using UnityEngine;
[System.Serializable]
public class UnitDrop
{
    public ItemData item;
    public int count;
    public int Chance;
}
