using System.Collections;

// Runs one cutscene step; the runner yields on the returned coroutine.
public interface ICutsceneStepExecutor
{
    IEnumerator Execute(CutsceneStepData data);
}
