/*
 * Cutscene step that moves one registered object to another's position in the same frame; if
 * either ID is not registered, nothing moves.
 */
using System.Collections;
using UnityEngine;

[CutsceneStep("Teleport")]
[System.Serializable]
public class StepTeleportObjectData: CutsceneStepData
{
    public string objectId;
    public string targetId;
}


public class StepTeleportObjectExecutor : CutsceneStepExecutor<StepTeleportObjectData>
{
    protected override IEnumerator ExecuteStep(StepTeleportObjectData data)
    {
        Transform obj = SceneObjectRegistry.Get(data.objectId);
        Transform target = SceneObjectRegistry.Get(data.targetId);

        if (obj == null || target == null)
            yield break;

        // Only the position is copied; rotation and scale stay as they were.
        obj.position = target.position;
        yield break;
    }
}
