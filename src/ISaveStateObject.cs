// A scene object whose state is saved as a JSON string.
public interface ISaveStateObject
{
    string GetState();
    void OnLoadState();
}
