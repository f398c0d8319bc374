using System;

// Dialogue events; the types are exactly Action and Action<string>, as the cutscene steps use them.
public class DialogueEvents
{
    public event Action onDialogueStart;

    public void DialogueStart()
    {
        onDialogueStart?.Invoke();
    }

    public event Action onDialogueEnd;

    public void DialogueEnd()
    {
        onDialogueEnd?.Invoke();
    }

    public event Action OnDialogueAdvanced;

    public void DialogueAdvance()
    {
        OnDialogueAdvanced?.Invoke();
    }

    public event Action<string> onDialogueEventRaised;

    public void DialogueEventRaised(string eventID)
    {
        onDialogueEventRaised?.Invoke(eventID);
    }
}
