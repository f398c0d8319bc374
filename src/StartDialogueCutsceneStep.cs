/*
 * Cutscene step that opens the given dialogue through DialogueManager and finishes one frame later
 * without waiting for the dialogue to end.
 */
using System.Collections;
using UnityEngine;

[CutsceneStep("DiaglogueStart")]

[System.Serializable]
public class StepStartDialogueData : CutsceneStepData
{
    public Dialogue dialogue;
}


public class StepStartDialogueExecutor : CutsceneStepExecutor<StepStartDialogueData>
{
    protected override IEnumerator ExecuteStep(StepStartDialogueData data)
    {
        var dm = Singleton<DialogueManager>.Instance;
        dm.StartDialogue(data.dialogue);
        yield return null;
    }
}
