/*
 * Base tutorial step: OnStepStart fires its configured event, and FinishStep advances the owning
 * tutorial once.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class TutorialStep : MonoBehaviour
{
    [SerializeField] private Tutorial tutorial;
    [SerializeField] private UnityEvent onStepStart;
    private bool IsFinish;

    public virtual void FinishStep()
    {
        if (tutorial != null && !IsFinish)
        {
            // The next step is shown before this one is hidden; IsFinish blocks a second advance,
            // and with no tutorial assigned nothing happens.
            tutorial.GoToNextStep();
            IsFinish = true;
            gameObject.SetActive(false);
        }       
    }

    public void OnStepStart()
    {
        onStepStart?.Invoke();
    }
}
