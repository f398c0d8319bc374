using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every scene saved so far, by build index, so leaving a scene keeps its states for a later visit.
/// </summary>
[Serializable]
public class SceneListData
{
    public int LastSceneID;
    [SerializeField] private List<SceneData> scenes = new List<SceneData>();

    public bool IsSceneInList(int sceneID)
    {
        return GetSceneData(sceneID) != null;
    }

    // Null for a scene that was never saved.
    public SceneData GetSceneData(int sceneID)
    {
        return scenes.Find(scene => scene.SceneID == sceneID);
    }

    /// <summary>
    /// Adds the scene, or refreshes it if it is already listed: state objects, the player's
    /// position (from MovePoint) and the player's sorting layer.
    /// </summary>
    public void AddScene(int sceneID, ISaveStateObject[] stateObjects, PlayerController player)
    {
        SceneData scene = GetSceneData(sceneID);
        if (scene == null)
        {
            scene = new SceneData(sceneID);
            scenes.Add(scene);
        }

        scene.ObjectActivateObjects = new StateObjectsData(stateObjects);
        scene.PlayerPosition = JsonUtility.ToJson(player.MovePoint.position);
        scene.PlayerSortingLayer = player.GetComponent<SpriteRenderer>().sortingLayerID;
    }
}
