// Older on/off save format (ObjectActiveStateListData).
public interface ISaveState
{
    bool IsObjectActivated { get; }
    int StateInstanceID { get; }

    void SetState(bool state);
}
