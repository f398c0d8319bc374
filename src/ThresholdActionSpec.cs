/*
 * Base asset for actions that behaviour triggers run; each CreateRuntime call yields a runtime to
 * Execute on a unit.
 */
using UnityEngine;

public abstract class ThresholdActionSpec : ScriptableObject
{
    public abstract IThresholdActionRuntime CreateRuntime();
}
