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

    public SceneListData()
    {
    }

    public bool IsSceneInList(int sceneID)
    {
        return GetSceneData(sceneID) != null;
    }

    /// <summary>
    /// Returns null for a scene that was never saved.
    /// </summary>
    public SceneData GetSceneData(int sceneID)
    {
        if (scenes == null)
        {
            return null;
        }

        foreach (SceneData scene in scenes)
        {
            if (scene != null && scene.SceneID == sceneID)
            {
                return scene;
            }
        }
        return null;
    }

    /// <summary>
    /// Adds the scene, or refreshes it if it is already listed: state objects, the player's
    /// position (from MovePoint) and the player's sorting layer.
    /// </summary>
    public void AddScene(int sceneID, ISaveStateObject[] stateObjects, PlayerController player)
    {
        if (scenes == null)
        {
            scenes = new List<SceneData>();
        }

        SceneData scene = GetSceneData(sceneID);
        if (scene == null)
        {
            scene = new SceneData(sceneID);
            scenes.Add(scene);
        }

        scene.ObjectActivateObjects = new StateObjectsData(stateObjects);

        if (player != null)
        {
            Vector3 position = player.MovePoint != null ? player.MovePoint.transform.position : player.transform.position;
            scene.PlayerPosition = JsonUtility.ToJson(position);

            SpriteRenderer spriteRenderer = player.GetComponent<SpriteRenderer>();
            if (spriteRenderer != null)
            {
                scene.PlayerSortingLayer = spriteRenderer.sortingLayerID;
            }
        }
    }
}
