using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Something the player uses: standing in its trigger and pressing the interact button (or a
/// call to Interact) fires its event while EventEnabled. Single-use objects turn EventEnabled off,
/// which InteractibleObjectSaveState saves.
/// </summary>
public class InteractibleObject : MonoBehaviour
{
    public bool EventEnabled = true;

    [SerializeField] private UnityEvent onInteract;
    [SerializeField] private bool singleUse;
    [SerializeField] private string interactButton = "Interact";

    private bool playerInRange;
    private bool inDialogue;
    private bool subscribed;

    private void OnEnable()
    {
        Subscribe();
    }

    private void Start()
    {
        Subscribe();
    }

    private void OnDisable()
    {
        if (subscribed && GameEventsManager.Instance != null)
        {
            GameEventsManager.Instance.dialogueEvents.onDialogueStart -= OnDialogueStart;
            GameEventsManager.Instance.dialogueEvents.onDialogueEnd -= OnDialogueEnd;
        }
        subscribed = false;
        playerInRange = false;
    }

    private void Update()
    {
        // The same press that advances a running dialogue must not start this object again.
        if (playerInRange && !inDialogue && Input.GetButtonDown(interactButton))
        {
            Interact();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            playerInRange = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            playerInRange = false;
        }
    }

    /// <summary>
    /// Fires the event if EventEnabled; returns whether it fired.
    /// </summary>
    public bool Interact()
    {
        if (!EventEnabled)
        {
            return false;
        }

        if (singleUse)
        {
            EventEnabled = false;
        }
        if (onInteract != null)
        {
            onInteract.Invoke();
        }
        return true;
    }

    private void Subscribe()
    {
        if (subscribed || GameEventsManager.Instance == null)
        {
            return;
        }

        GameEventsManager.Instance.dialogueEvents.onDialogueStart += OnDialogueStart;
        GameEventsManager.Instance.dialogueEvents.onDialogueEnd += OnDialogueEnd;
        subscribed = true;
    }

    private void OnDialogueStart()
    {
        inDialogue = true;
    }

    private void OnDialogueEnd()
    {
        inDialogue = false;
    }
}
