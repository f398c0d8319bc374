/*
 * Maps each step data type to the executor that runs it. The static constructor registers the
 * fifteen built-in executors before first use. Registering the same data type again replaces the
 * earlier executor, and GetExecutor returns null for any type without one, including subclasses of
 * registered types.
 */
using System;
using System.Collections.Generic;

public static class CutsceneStepRegistry
{
    private static readonly Dictionary<Type, ICutsceneStepExecutor> executors
        = new Dictionary<Type, ICutsceneStepExecutor>();

    // Регистрация
    static CutsceneStepRegistry()
    {
        Register(new StepMoveNPCExecutor());
        Register(new StepWaitDialogueAdvanceExecutor());
        Register(new StepStartDialogueExecutor());
        Register(new StepWaitDialogueEndExecutor());
        Register(new StepWaitDialogueEventExecutor());
        Register(new StepWaitSecondsExecutor());
        Register(new StepLockPlayerExecutor());
        Register(new StepBindCameraExecutor());
        Register(new StepResetCameraExecutor());
        Register(new StepRotateNPCExecutor());
        Register(new StepParallelExecutor());
        Register(new StepPauseDialogueExecutor());
        Register(new StepPlayAnimationExecutor());
        Register(new StepGameEventInvokeExecutor());
        Register(new StepTeleportObjectExecutor());
    }

    public static void Register(ICutsceneStepExecutor executor)
    {
        // The key comes from the direct base type's first generic argument: StepMoveNPCExecutor
        // gives CutsceneStepExecutor<StepMoveNPCData>, which gives StepMoveNPCData. This requires
        // the executor to derive directly from CutsceneStepExecutor<T>.
        var baseType = executor.GetType().BaseType;
        Type dataType = baseType.GetGenericArguments()[0];
        executors[dataType] = executor;
    }

    public static ICutsceneStepExecutor GetExecutor(Type dataType)
    {
        executors.TryGetValue(dataType, out var executor);
        return executor;
    }
}
