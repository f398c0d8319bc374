// NONE: the player stands free; MOVING: walking to the next cell; BUSY: standing blocked
// (dialogue, cutscene, menu...), so no random encounter rolls.
public enum PlayerStates
{
    NONE,
    MOVING,
    BUSY
}
