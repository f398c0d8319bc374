/*
 * Cutscene step that raises its assigned GameEvent, does nothing when none is set, and completes
 * within the same frame.
 */
using System.Collections;
using Cinemachine;
using UnityEngine;

[System.Serializable]
[CutsceneStep("InvokeGameEvent")]
public class StepGameEventInvokeData : CutsceneStepData
{
    public GameEvent gameEvent;
}

public class StepGameEventInvokeExecutor : CutsceneStepExecutor<StepGameEventInvokeData>
{
    protected override IEnumerator ExecuteStep(StepGameEventInvokeData data)
    {
        if (data.gameEvent != null)
            data.gameEvent.Raise();
        yield break;
    }
}
