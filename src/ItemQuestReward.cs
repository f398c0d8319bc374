/*
 * Serializable pairing of an item with how many units a quest grants.
 */
using System;
[Serializable]
public class ItemQuestReward {
    public ItemData item;
    public int Count;
}
