/*
 * Cutscene step that, through DialogueManager, pauses dialogue for the cutscene when Pause is set
 * or resumes it otherwise. It completes within the same frame.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
[CutsceneStep("PauseDialogue")]
public class StepPauseDialogueData : CutsceneStepData
{
    public bool Pause;
}

public class StepPauseDialogueExecutor : CutsceneStepExecutor<StepPauseDialogueData>
{
    protected override IEnumerator ExecuteStep(StepPauseDialogueData data)
    {
        if (data.Pause)
            Singleton<DialogueManager>.Instance.PauseDialogueForCutscene();
        else
            Singleton<DialogueManager>.Instance.ResumeDialogueAfterCutscene();

        yield break;
    }
}
