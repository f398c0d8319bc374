// A battle-wide event; its methods are added to the battle events as method groups.
public interface IBattleEvent
{
    void OnBattleStart();
    void OnBattleEnd();
    void OnNextTurn();
}
