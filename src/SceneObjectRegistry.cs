/*
 * Global id-to-Transform lookup that CutsceneObjects fill while enabled, so cutscene steps can
 * name scene objects by string. Empty ids are rejected, and a duplicate id overwrites the earlier
 * entry with a warning. Get logs an error and returns null on a miss.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SceneObjectRegistry
{
    private static readonly Dictionary<string, Transform> objects
        = new Dictionary<string, Transform>();

    public static void Register(CutsceneObject obj)
    {
        if (string.IsNullOrEmpty(obj.id))
        {
            Debug.LogError("CutsceneObject has empty id", obj);
            return;
        }

        if (objects.ContainsKey(obj.id))
        {
            Debug.LogWarning($"Duplicate CutsceneObject id: {obj.id}", obj);
        }

        objects[obj.id] = obj.transform;
    }

    public static void Unregister(CutsceneObject obj)
    {
        if (string.IsNullOrEmpty(obj.id))
            return;

        // Removes the entry only if it still holds this transform, so disabling an overwritten
        // duplicate keeps the newer object registered.
        if (objects.TryGetValue(obj.id, out var tr) && tr == obj.transform)
        {
            objects.Remove(obj.id);
        }
    }

    public static Transform Get(string id)
    {
        if (!objects.TryGetValue(id, out var tr))
        {
            Debug.LogError($"Scene object with id '{id}' not found");
            return null;
        }

        return tr;
    }

    public static void Clear()
    {
        objects.Clear();
    }
}
