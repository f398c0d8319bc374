/*
 * Polls every frame while enabled and completes its sub-step when the named input button is
 * pressed down.
 */
using UnityEngine;

public class PressButtonStep : TutorialSubStep
{
    [SerializeField] private string ButtonName;
    private void Update()
    {
        if (Input.GetButtonDown(ButtonName))
        {
            ButtonPressed();
        }
    }

    private void ButtonPressed()
    {
        FinishStep();
    }
}
