/*
 * Plays a Cutscene's steps in order inside one coroutine. Each executor is looked up by the step's
 * runtime type, and its enumerator is yielded, so each step waits for the previous one to finish.
 * Null steps and steps without an executor are skipped. isPlaying blocks a second Play until the
 * run ends or Stop is called.
 */
using System.Collections;
using UnityEngine;

public class CutsceneRunner : Singleton<CutsceneRunner>
{
    private Coroutine currentRoutine;
    private bool isPlaying;
    public void Play(Cutscene cutscene)
    {
        if (isPlaying)
        {
            Debug.LogWarning("Cutscene already playing");
            return;
        }

        // StartCoroutine runs Run up to its first yield at once, so isPlaying is already set when
        // Play returns.
        currentRoutine = StartCoroutine(Run(cutscene));
    }
    private IEnumerator Run(Cutscene cutscene)
    {
        if (cutscene == null)
        {
            Debug.LogError("Cutscene is null");
            yield break;
        }

        isPlaying = true;

        foreach (var step in cutscene.steps)
        {
            if (step == null)
                continue;

            var stepType = step.GetType();
            var executor = CutsceneStepRegistry.GetExecutor(stepType);

            if (executor == null)
            {
                Debug.LogError($"No executor registered for step type: {stepType}");
                continue;
            }

            yield return executor.Execute(step);
        }

        isPlaying = false;
        currentRoutine = null;
    }

    public void Stop()
    {
        if (!isPlaying)
            return;
        StopCoroutine(currentRoutine);
        currentRoutine = null;
        isPlaying = false;
    }

}
