/*
 * Cutscene step that starts every nested step at once, each as its own coroutine on
 * CutsceneRunner. With WaitAll it holds the outer cutscene until all of them finish. Otherwise it
 * returns immediately and they keep running alongside later steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[CutsceneStep("ParallelStep")]
public class StepParallelData : CutsceneStepData
{
    [SerializeReference]
    public List<CutsceneStepData> steps = new List<CutsceneStepData>();

    public bool WaitAll = true;
}
public class StepParallelExecutor : CutsceneStepExecutor<StepParallelData>
{
    protected override IEnumerator ExecuteStep(StepParallelData data)
    {
        List<Coroutine> coroutines = new List<Coroutine>();

        // 1. Запускаем все шаги параллельно
        foreach (var step in data.steps)
        {
            var executor = CutsceneStepRegistry.GetExecutor(step.GetType());
            coroutines.Add(
                Singleton<CutsceneRunner>.Instance.StartCoroutine(executor.Execute(step))
            );
        }

        // 2. Если нужно - ждём завершения
        if (data.WaitAll)
        {
            // Yielding each coroutine in turn waits only as long as the slowest child, since the
            // others run meanwhile.
            foreach (var c in coroutines)
                yield return c;
        }
    }
}
