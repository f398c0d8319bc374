/*
 * Starts the assigned dialogue through DialogueManager and passes its start and end notifications
 * on to UnityEvents set in the inspector. Each handler removes itself after firing, so one
 * StartDialogue call gives one start and one end invocation.
 */
using UnityEngine;
using UnityEngine.Events;

public class DialogueInvokerWithEvent : MonoBehaviour
{
    [SerializeField] UnityEvent dialogueStartEvent;
    [SerializeField] UnityEvent dialogueEndEvent;
    [SerializeField] Dialogue dialogue;
    
    public void StartDialogue()
    {
        Singleton<GameEventsManager>.Instance.dialogueEvents.onDialogueEnd += OnDialogueEnded;
        // Must be subscribed before the next line, because DialogueManager.StartDialogue raises
        // the start event inside that call.
        Singleton<GameEventsManager>.Instance.dialogueEvents.onDialogueStart += OnDialogueStarted;
        Singleton<DialogueManager>.Instance.StartDialogue(dialogue);
    }

    private void OnDialogueEnded()
    {
        dialogueEndEvent.Invoke();
        Singleton<GameEventsManager>.Instance.dialogueEvents.onDialogueEnd -= OnDialogueEnded;
    }

    private void OnDialogueStarted()
    {
        dialogueStartEvent.Invoke();
        Singleton<GameEventsManager>.Instance.dialogueEvents.onDialogueStart -= OnDialogueStarted;
    }
}
