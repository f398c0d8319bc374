/*
 * Holds one flag that other components switch with Activate and Deactivate. It is saved as JSON
 * through BoolStateData and restored on load from the saved entry under this object's id.
 */
using UnityEngine;

public class BoolState : StateObject, ISaveStateObject
{

    public bool Bool;

    public void Activate()
    {
        
        Bool = true;
    
    }

    public void Deactivate()
    {
        
        Bool = false;
    
    }

    public override void OnLoadState()
    {

        BoolStateData data = JsonUtility.FromJson<BoolStateData>(Singleton<SaveManager>.Instance.GetGameData().StateObjectsData.GetStateByID[id]);
        Bool = data.Bool;

    }

    public override string GetState()
    {

        return JsonUtility.ToJson(new BoolStateData(Bool));

    }

}

[System.Serializable]
public class BoolStateData
{

    public bool Bool;

    public BoolStateData(bool Bool)
    {

        this.Bool = Bool;

    }

}
