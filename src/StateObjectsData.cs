using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The saved states of one scene's state objects: id to GetState() JSON. JsonUtility cannot store
/// a Dictionary, so the pairs are kept as parallel arrays and the lookup is rebuilt after loading.
/// </summary>
[Serializable]
public class StateObjectsData : ISerializationCallbackReceiver
{
    [SerializeField] private int[] ids;
    [SerializeField] private string[] states;

    public Dictionary<int, string> GetStateByID;

    public StateObjectsData(ISaveStateObject[] stateObjects)
    {
        ids = new int[stateObjects.Length];
        states = new string[stateObjects.Length];
        for (int i = 0; i < stateObjects.Length; i++)
        {
            // Every ISaveStateObject is a StateObject, which holds the id.
            ids[i] = ((StateObject)stateObjects[i]).ID;
            states[i] = stateObjects[i].GetState();
        }
        RebuildLookup();
    }

    public void OnBeforeSerialize()
    {
    }

    public void OnAfterDeserialize()
    {
        RebuildLookup();
    }

    private void RebuildLookup()
    {
        GetStateByID = new Dictionary<int, string>();
        for (int i = 0; i < ids.Length; i++)
        {
            // A repeated id (every QuestMarker has 1000) keeps the last state instead of throwing.
            GetStateByID[ids[i]] = states[i];
        }
    }
}
