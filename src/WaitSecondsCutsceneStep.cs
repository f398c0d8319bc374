/*
 * Cutscene step that pauses for the given number of seconds; WaitForSeconds uses scaled time, so
 * Time.timeScale affects the wait.
 */
using System.Collections;
using UnityEngine;

[CutsceneStep("WaitSeconds")]
[System.Serializable]
public class StepWaitSecondsData: CutsceneStepData
{
    public float seconds;
}


public class StepWaitSecondsExecutor: CutsceneStepExecutor<StepWaitSecondsData>
{
    protected override IEnumerator ExecuteStep(StepWaitSecondsData data)
    {
        yield return new WaitForSeconds(data.seconds);
    }
}
