/// <summary>
/// The direction a cutscene NPC is made to face, one of four.
/// </summary>
public enum CutsceneNPCLookDirection
{
    Down,
    Up,
    Left,
    Right
}
