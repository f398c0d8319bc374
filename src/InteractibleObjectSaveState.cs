/*
 * Saves and restores an interactible object's EventEnabled flag as JSON.
 */
using UnityEngine;

[RequireComponent(typeof(InteractibleObject))]
public class InteractibleObjectSaveState : StateObject
{
    [SerializeField] private InteractibleObject interractObject;

    public override string GetState()
    {
        InterractibleObjectData data = new InterractibleObjectData(interractObject.EventEnabled);

        return JsonUtility.ToJson(data);
    }

    public override void OnLoadState()
    {
        // Reads this object's entry, keyed by id, from the StateObjectsData that GameData.LoadData
        // assigns, so that load must have happened first.
        InterractibleObjectData data = JsonUtility.FromJson<InterractibleObjectData>(Singleton<SaveManager>.Instance.GetGameData().StateObjectsData.GetStateByID[id]);

        interractObject.EventEnabled = data.eventEnabled;
    }
}
