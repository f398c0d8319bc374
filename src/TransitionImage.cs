using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The full-screen transition. StartAnimation sets a trigger ("BlackTransition", "active") on its
/// animator; the clip's animation event calls InvokeEvent when the screen is covered, which runs
/// the callback given to SetEvent once.
/// </summary>
public class TransitionImage : Singleton<TransitionImage>
{
    // On this object, so the clip's event reaches InvokeEvent.
    [SerializeField] private Animator animator;

    private UnityAction onScreenCovered;

    public void StartAnimation(string trigger)
    {
        animator.SetTrigger(trigger);
    }

    // Keeps one callback; a new one replaces the old.
    public void SetEvent(UnityAction action)
    {
        onScreenCovered = action;
    }

    /// <summary>
    /// Called by the transition animation's event. Cleared before the call, so the callback may
    /// set the next one.
    /// </summary>
    public void InvokeEvent()
    {
        UnityAction action = onScreenCovered;
        onScreenCovered = null;
        action?.Invoke();
    }
}
