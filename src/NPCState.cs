/// <summary>
/// A mode an NPC can be in: idle, walking or talking.
/// </summary>
public enum NPCState
{
    Idle,
    Walking,
    Talking
}
