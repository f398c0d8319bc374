/// <summary>
/// A quest's stage; a new Quest starts at REQUIREMENT_NOT_MET.
/// </summary>
public enum QuestState
{
    REQUIREMENT_NOT_MET,
    CAN_START,
    IN_PROGRESS,
    CAN_FINISH,
    FINISHED,
    FAILED
}
