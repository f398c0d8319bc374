// NONE means no battle is running (random encounters roll only then).
public enum BattleState
{
    NONE,
    START,
    PLAYERTURN,
    ALLYTURN,
    ENEMYTURN,
    WAIT,
    WON,
    LOST,
    ESCAPE
}
