using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Something the player uses: standing in its trigger and pressing the interact button fires its
/// event while EventEnabled. Single-use objects turn EventEnabled off, which
/// InteractibleObjectSaveState saves.
/// </summary>
public class InteractibleObject : MonoBehaviour
{
    public bool EventEnabled = true;

    [SerializeField] private UnityEvent onInteract;
    [SerializeField] private bool singleUse;
    [SerializeField] private string interactButton = "Interact";

    private bool playerInRange;

    private void Update()
    {
        if (playerInRange && Input.GetButtonDown(interactButton))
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

    private void Interact()
    {
        if (!EventEnabled)
        {
            return;
        }

        if (singleUse)
        {
            EventEnabled = false;
        }
        onInteract?.Invoke();
    }
}
