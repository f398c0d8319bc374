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

    public Dictionary<int, string> GetStateByID = new Dictionary<int, string>();

    public StateObjectsData(ISaveStateObject[] stateObjects)
    {
        List<int> idList = new List<int>();
        List<string> stateList = new List<string>();

        if (stateObjects != null)
        {
            foreach (ISaveStateObject stateObject in stateObjects)
            {
                // The id lives on StateObject; other implementers have no key and are skipped.
                if (stateObject is StateObject saveable && saveable != null)
                {
                    idList.Add(saveable.ID);
                    stateList.Add(saveable.GetState());
                }
            }
        }

        ids = idList.ToArray();
        states = stateList.ToArray();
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
        if (ids == null || states == null)
        {
            return;
        }

        int count = Math.Min(ids.Length, states.Length);
        for (int i = 0; i < count; i++)
        {
            // A repeated id (every QuestMarker has 1000) keeps the last state instead of throwing.
            GetStateByID[ids[i]] = states[i];
        }
    }
}
