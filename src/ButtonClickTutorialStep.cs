/*
 * Completes its sub-step when the assigned UI button is clicked; the listener is attached on
 * enable and removed on disable, and with no button assigned it only logs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonClickTutorialStep : TutorialSubStep
{
    [SerializeField] private Button targetButton;

    private void OnEnable()
    {
        if (targetButton != null)
        {
            targetButton.onClick.AddListener(ButtonClicked);
        }
        else
        {
            Debug.Log("Button not assigned");
        }
    }

    private void OnDisable()
    {
        if (targetButton != null)
        {
            targetButton.onClick.RemoveListener(ButtonClicked);
        }
        else
        {
            Debug.Log("Button not assigned");
        }
    }

    private void ButtonClicked()
    {
        FinishStep();
    }

    /// <summary>
    /// Listeners are attached in OnEnable, so a newly set button is listened to only from the next
    /// enable.
    /// </summary>
    public void SetTargetButton(Button button)
    {
        targetButton = button;
    }
}
