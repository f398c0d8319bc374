/*
 * Cutscene step that turns a registered NPC toward a chosen direction. It passes the direction as
 * a unit vector to the NPC's Mover and then sets the Magnitude animator parameter to zero, so the
 * NPC faces that way while standing still. A missing NPC or Mover ends the step quietly.
 */
using System.Collections;
using UnityEngine;

[CutsceneStep("NPC rotate")]
[System.Serializable]
public class StepRotateNPCData: CutsceneStepData
{
    public string npcId;
    public CutsceneNPCLookDirection direction;
}

public class StepRotateNPCExecutor: CutsceneStepExecutor<StepRotateNPCData>
{
    protected override IEnumerator ExecuteStep(StepRotateNPCData data)
    {
        Transform npcTransform = SceneObjectRegistry.Get(data.npcId);
        if (npcTransform == null)
            yield break;

        Mover npc = npcTransform.GetComponent<Mover>();
        if (npc == null)
            yield break;

        Vector2 dir = DirectionToVector(data.direction);
        npc.UpdateMovement(dir);

        // Set after UpdateMovement so this zero is the last value written to Magnitude in this
        // step.
        if (npc.animator != null)
            npc.animator.SetFloat("Magnitude", 0f);

        // The step ends one frame after the turn.
        yield return null;
    }

    /// <summary>
    /// Maps each direction to a unit vector; values not listed map to down, the same as Down.
    /// </summary>
    private Vector2 DirectionToVector(CutsceneNPCLookDirection dir)
    {
        switch (dir)
        {
            case CutsceneNPCLookDirection.Up:
                return Vector2.up;
            case CutsceneNPCLookDirection.Down:
                return Vector2.down;
            case CutsceneNPCLookDirection.Left:
                return Vector2.left;
            case CutsceneNPCLookDirection.Right:
                return Vector2.right;
            default:
                return Vector2.down;
        }
    }
}
