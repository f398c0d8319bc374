/// <summary>
/// Singleton that stays alive across scene loads by calling DontDestroyOnLoad after base
/// initialization.
/// </summary>
public class GameLogic : Singleton<GameLogic>
{
    protected override void Awake()
    {
        base.Awake();

        DontDestroyOnLoad(this);
    }
}
