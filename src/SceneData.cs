using System;

/// <summary>
/// One saved scene in SceneListData: its state objects, and where and on which sorting layer the
/// player stood.
/// </summary>
[Serializable]
public class SceneData
{
    public int SceneID;
    public StateObjectsData ObjectActivateObjects;
    // JsonUtility JSON of the player's MovePoint position (a Vector3).
    public string PlayerPosition;
    public int PlayerSortingLayer;

    public SceneData(int sceneID)
    {
        SceneID = sceneID;
    }
}
