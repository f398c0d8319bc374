/// <summary>
/// The root of the game-root prefab; it is kept across scene loads.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
    }
}
