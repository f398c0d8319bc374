/*
 * Cutscene step that tells the cutscene camera manager to reset to the player and finishes in the
 * same frame.
 */
using System.Collections;

[CutsceneStep("CameraReset")]

[System.Serializable]
public class StepResetCameraData: CutsceneStepData
{
}

public class StepResetCameraExecutor: CutsceneStepExecutor<StepResetCameraData>
{
    protected override IEnumerator ExecuteStep(StepResetCameraData data)
    {

        Singleton<CutsceneCameraManager>.Instance.ResetToPlayer();
        yield break;
    }
}
