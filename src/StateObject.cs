using UnityEngine;

/// <summary>
/// Base of every saveable scene object. SaveManager stores GetState() under id for the active
/// scene and calls OnLoadState() on each object whose id is in the loaded save.
/// </summary>
public abstract class StateObject : MonoBehaviour, ISaveStateObject
{
    // The save key; it must be unique among the state objects of one scene.
    public int id;

    // Read by subclasses that keep their inspector state when saving is turned off.
    public bool SaveState = true;

    public int ID { get => id; set => id = value; }

    protected virtual void Start()
    {
    }

    public abstract string GetState();

    public abstract void OnLoadState();
}
