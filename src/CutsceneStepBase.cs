/*
 * Pairs serializable step data with typed executors. Execute casts the incoming data to the
 * executor's own data type, throwing on a mismatch, and returns that step's enumerator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public abstract class CutsceneStepData
{
    public string displayName;
}

public abstract class CutsceneStepExecutor<T> : ICutsceneStepExecutor
    where T : CutsceneStepData
{
    protected abstract IEnumerator ExecuteStep(T data);

    public IEnumerator Execute(CutsceneStepData data)
    {
        return ExecuteStep((T)data);
    }
}
