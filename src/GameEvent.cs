using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An event asset: Raise calls every registered listener. Dialogues find it by eventID.
/// </summary>
[CreateAssetMenu(fileName = "NewGameEvent", menuName = "Events/GameEvent")]
public class GameEvent : ScriptableObject
{
    public string eventID;

    private readonly List<GameEventListener> listeners = new List<GameEventListener>();

    public void Raise()
    {
        // Walked from the end, so a listener may unregister itself while it is called.
        for (int i = listeners.Count - 1; i >= 0; i--)
        {
            listeners[i].OnEventRaised();
        }
    }

    public void RegisterListener(GameEventListener listener)
    {
        listeners.Add(listener);
    }

    public void UnregisterListener(GameEventListener listener)
    {
        listeners.Remove(listener);
    }
}
