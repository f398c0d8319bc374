/*
 * Copies the flag set into a list, which JsonUtility can serialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class GameFlagsData
{
    public List<string> Flags;

    public GameFlagsData(HashSet<string> flags)
    {
        Flags = flags.ToList();
    }
}
