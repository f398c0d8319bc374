/*
 * Pairs each event with a method that raises it; with no subscriber, the ?. call makes raising do
 * nothing.
 */
using System;

// Tutorial events.
public class TutorialEvents
{
    public event Action<SelectableButton> onFinishButtonCreated;

    public void RaiseFinishButtonCreated(SelectableButton button)
    {
        onFinishButtonCreated?.Invoke(button);
    }

    public event Action<Tutorial> onTutorialEnd;

    public void TutorialEnd(Tutorial tutorial)
    {
        onTutorialEnd?.Invoke(tutorial);
    }
}
