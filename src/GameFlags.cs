/*
 * Keeps a set of string flags that dialogue conditions check with HasFlag. SetFlag, ClearFlag and
 * ResetAll notify onUpdateFlags with the flag that changed, or with an empty string after a reset.
 * LoadFlags replaces the whole set and sends no notification.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameFlags : Singleton<GameFlags>
{
    HashSet<string> flags = new HashSet<string>();

    public HashSet<string> Flags => flags;

    public event Action<string> onUpdateFlags;
    public bool HasFlag(string flag) => flags.Contains(flag);
    public void SetFlag(string flag)
    {
        // Adding a flag that is already set changes nothing, but listeners are still notified.
        flags.Add(flag);
        UpdateFlags(flag);
    }
    public void ClearFlag(string flag)
    {
        flags.Remove(flag);
        UpdateFlags(flag);
    }


    public void ResetAll()
    {
        flags.Clear();
        UpdateFlags(string.Empty);
    }
    void UpdateFlags(string flag)
    {
        onUpdateFlags?.Invoke(flag);
    }

    public void LoadFlags(List<string> flags)
    {
        // Copies the list into a new set, so later changes to the list do not affect the flags;
        // listeners that hold the old Flags set keep the old contents.
        this.flags = new HashSet<string>(flags);
    }
}
