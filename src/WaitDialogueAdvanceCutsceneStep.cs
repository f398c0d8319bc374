/*
 * Cutscene step that waits for the next advance notification, which DialogueManager sends on each
 * ReadNext, including the read that ends the dialogue. An advance that happened before this step
 * started does not count.
 */
using System.Collections;
using UnityEngine;

[CutsceneStep("DialogueNEXT")]
[System.Serializable]
public class StepWaitDialogueAdvanceData : CutsceneStepData
{
    // Может быть пустой — просто ждать клик игрока
}

public class StepWaitDialogueAdvanceExecutor : CutsceneStepExecutor<StepWaitDialogueAdvanceData>
{
    protected override IEnumerator ExecuteStep(StepWaitDialogueAdvanceData data)
    {
        var gameEvMan = Singleton<GameEventsManager>.Instance;
        bool advanced = false;
        // The lambda sets a local flag, and the loop below checks it once per frame.
        System.Action onAdvanced = () => advanced = true;

        // Подписываемся на событие
        gameEvMan.dialogueEvents.OnDialogueAdvanced += onAdvanced;

        // Ждём пока игрок кликнет
        while (!advanced)
            yield return null;

        // Отписаться
        gameEvMan.dialogueEvents.OnDialogueAdvanced -= onAdvanced;
    }
}
