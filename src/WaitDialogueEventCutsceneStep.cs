/*
 * Cutscene step that waits until a dialogue raises the game event with the given ID, which happens
 * when the player moves on from the line that carries it. Events raised before the step subscribes
 * are missed.
 */
using System.Collections;
using UnityEngine;

[CutsceneStep("DialogueEventStep")]
[System.Serializable]
public class StepWaitDialogueEventData: CutsceneStepData
{
    /// <summary>
    /// Compared by exact string equality with the line's EventID.
    /// </summary>
    public string eventId;
}


public class StepWaitDialogueEventExecutor : CutsceneStepExecutor<StepWaitDialogueEventData>
{
    protected override IEnumerator ExecuteStep(StepWaitDialogueEventData data)
    {
        var gameEvMan = Singleton<GameEventsManager>.Instance;
        bool triggered = false;

        System.Action<string> onEvent = (id) =>
        {
            // Other event IDs are ignored, so the step keeps waiting through them.
            if (id == data.eventId)
                triggered = true;
        };

        // Подписываемся
        gameEvMan.dialogueEvents.onDialogueEventRaised += onEvent;

        // Ждём пока событие не произойдёт
        yield return new WaitUntil(() => triggered);

        // Отписаться
        gameEvMan.dialogueEvents.onDialogueEventRaised -= onEvent;
    }
}
