/*
 * Serializable holder for one flag, written and read as JSON by InteractibleObjectSaveState.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class InterractibleObjectData 
{
    public bool eventEnabled;

    public InterractibleObjectData(bool eventEnabled)
    {
        this.eventEnabled = eventEnabled;
    }
}
