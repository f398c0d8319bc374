// Mode of the player controller; input is read only in Walk.
public enum PlayerControllerState
{
    Walk,
    Dialogue,
    Wait
}
