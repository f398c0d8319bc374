/*
 * A cutscene step finds a registered scene object and starts an animation on its Animator, either
 * by trigger or by playing a state. If waitForFinish is set, it waits until the named state has
 * played once and no transition is running. With no state name, it waits fallbackDuration instead.
 * A missing object or Animator logs an error and ends the step at once.
 */
using System.Collections;
using UnityEngine;

[CutsceneStep("PlayAnimation")]
[System.Serializable]
public class StepPlayAnimationData : CutsceneStepData
{
    public string objectId;

    public bool useTrigger;
    public string triggerName;

    /// <summary>
    /// Also used as the state to wait for when useTrigger is set; if left empty, the step waits by
    /// fallbackDuration.
    /// </summary>
    public string stateName;
    public int layer;

    public bool waitForFinish = true;
    public float fallbackDuration = 1f;
}

public class StepPlayAnimationExecutor : CutsceneStepExecutor<StepPlayAnimationData>
{
    protected override IEnumerator ExecuteStep(StepPlayAnimationData data)
    {
        Transform obj = SceneObjectRegistry.Get(data.objectId);
        if (obj == null)
        {
            Debug.LogError("PlayAnimation: object not found");
            yield break;
        }

        Animator animator = obj.GetComponent<Animator>();
        if (animator == null)
        {
            Debug.LogError("PlayAnimation: Animator not found");
            yield break;
        }

        // --- Trigger ---
        if (data.useTrigger)
        {
            animator.SetTrigger(data.triggerName);
        }
        else
        {
            // Restarts the state from normalized time 0, even if it is already playing.
            animator.Play(data.stateName, data.layer, 0f);
        }

        if (!data.waitForFinish)
            yield break;

        // ждём 1 кадр — важное отличие
        yield return null;

        // если нет стейта — используем fallback
        if (string.IsNullOrEmpty(data.stateName))
        {
            yield return new WaitForSeconds(data.fallbackDuration);
            yield break;
        }

        // ждём ДОСТИЖЕНИЯ стейта
        yield return new WaitUntil(() =>
        {
            // A destroyed Animator compares equal to null in Unity, so the wait ends instead of
            // reading from it.
            if (animator == null)
                return true;

            AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(data.layer);

            // All three checks must hold: right state, at least one full play (normalizedTime 1 or
            // more), and no transition on the layer.
            return state.IsName(data.stateName) &&
                   state.normalizedTime >= 1f &&
                   !animator.IsInTransition(data.layer);
        });
    }
}
