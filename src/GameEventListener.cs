using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Runs Response when its GameEvent is raised, while this object is enabled.
/// </summary>
public class GameEventListener : MonoBehaviour
{
    public GameEvent Event;
    public UnityEvent Response = new UnityEvent();

    // A listener without an event asset is only called directly (as BoolStateEvent does).
    private void OnEnable()
    {
        if (Event != null)
            Event.RegisterListener(this);
    }

    private void OnDisable()
    {
        if (Event != null)
            Event.UnregisterListener(this);
    }

    public void OnEventRaised()
    {
        Response.Invoke();
    }
}
