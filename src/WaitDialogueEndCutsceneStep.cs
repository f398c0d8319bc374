/*
 * Cutscene step that waits until a dialogue end notification arrives after the step has started,
 * then removes its handler.
 */
using System.Collections;
using UnityEngine;

[CutsceneStep("DialogueEnd")]
[System.Serializable]
public class StepWaitDialogueEndData : CutsceneStepData
{
}

public class StepWaitDialogueEndExecutor : CutsceneStepExecutor<StepWaitDialogueEndData>
{
    protected override IEnumerator ExecuteStep(StepWaitDialogueEndData data)
    {
        var gameEvMan = Singleton<GameEventsManager>.Instance;
        bool ended = false;
        // Captured by the handler, so the end event, which is raised inside EndDialogue, is seen
        // on the next frame's check.
        System.Action onEnded = () => ended = true;

        gameEvMan.dialogueEvents.onDialogueEnd += onEnded;

        // Ждём окончания диалога
        while (!ended)
            yield return null;

        gameEvMan.dialogueEvents.onDialogueEnd -= onEnded;
    }
}
