/*
 * ScriptableObject list of UnitData assets, with Inspector context-menu tools that load every
 * UnitData from the Resources "units" folder and renumber UnitIDs. GetData finds a unit by ID with
 * a linear scan and returns null on a miss.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
[CreateAssetMenu(fileName = "NewDatabase", menuName = "Unit/UnitDatabase")]
public class UnitsDatabase : ScriptableObject
{
    public List<UnitData> Units;

    [ContextMenu("AddNew")]
    public void AddItems()
    {
        UnitData[] items = Resources.LoadAll<UnitData>("units");
        
        for (int i = 0; i < items.Length; i++)
        {
            if (!Units.Contains(items[i]))
            {
                // For example, with existing IDs {0, 2} and one new unit, it starts at the count
                // 2, which is taken, so it gets 3.
                items[i].UnitID = Units.Count;
                // Skips the ids that units already hold, since removals leave gaps.
                while (GetData(items[i].UnitID) != null) items[i].UnitID++;
                Units.Add(items[i]);
            }
        }
    }

    [ContextMenu("ResetItems")]
    public void ResetItems()
    {
        Units.Clear();

        UnitData[] items = Resources.LoadAll<UnitData>("units");

        for (int i = 0; i < items.Length; i++)
        {
            Units.Add(items[i]);
        }
    }

    /// <summary>
    /// Keeps each unit's ID unless an earlier unit in the list already claimed it, in which case
    /// the ID is bumped to the next free value. For example, IDs {0, 0, 1} become {0, 1, 2}.
    /// </summary>
    [ContextMenu("RefreshIDs")]
    public void RefreshIDs()
    {
        HashSet<int> usedIDs = new HashSet<int>();

        foreach (var unit in Units)
        {
            int newID = GetFreeID(unit, usedIDs);
            unit.UnitID = newID;

            Debug.Log($"{newID} {unit.UnitNameString}");

            usedIDs.Add(newID);
        }
    }
    public UnitData GetData(int UnitId)
    {
        for (int i = 0; i < Units.Count; i++)
        {
            if (Units[i].UnitID == UnitId)
                return Units[i];
        }
        return null;
    }

    public int GetFreeID(UnitData unit, HashSet<int> usedIDs)
    {
        int id = unit.UnitID;

        while (usedIDs.Contains(id))
        {
            id++;
        }

        return id;
    }
}
