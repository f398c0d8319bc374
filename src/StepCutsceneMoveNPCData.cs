/*
 * Cutscene step that walks a registered NPC through registered waypoints in order using its
 * NPCPathfinderMover, starting each leg only after the mover reports IsWait. A missing NPC, mover
 * or waypoint logs an error and ends the step.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
[CutsceneStep("NPCMove")]
public class StepMoveNPCData : CutsceneStepData
{
    public string npcId;
    public string[] targetIds;
    public float npcSpeed = 1.0f;

}
public class StepMoveNPCExecutor : CutsceneStepExecutor<StepMoveNPCData>
{
    protected override IEnumerator ExecuteStep(StepMoveNPCData data)
    {
        Transform npcTransform = SceneObjectRegistry.Get(data.npcId);
        if (npcTransform == null)
        {
            Debug.LogError("MoveNPC: NPC not found");
            yield break;
        }

        NPCPathfinderMover mover = npcTransform.GetComponent<NPCPathfinderMover>();
        if (mover == null)
        {
            Debug.LogError("MoveNPC: NPC has no NPCPathfinderMover");
            yield break;
        }

        // Speed is set before the targets are checked, so it stays changed even when a failed
        // lookup ends the step.
        mover.Speed = data.npcSpeed;

        // Разрешаем targets ОДИН РАЗ
        Transform[] targetTransforms = new Transform[data.targetIds.Length];
        // Every id is resolved before any movement starts, so one bad id leaves the NPC where it
        // was. An empty list ends the step at once.
        for (int i = 0; i < targetTransforms.Length; i++)
        {
            targetTransforms[i] = SceneObjectRegistry.Get(data.targetIds[i]);
            if (targetTransforms[i] == null)
            {
                Debug.LogError($"MoveNPC: Target {data.targetIds[i]} not found");
                yield break;
            }
        }

        // Последовательное движение
        foreach (Transform target in targetTransforms)
        {
            mover.GoTo(target.position);
            yield return new WaitUntil(()=>mover.IsWait);
        }
    }
}
