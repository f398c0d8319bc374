using UnityEngine;

// One action a bot can plan and run in battle.
public interface IBotUnitAction
{
    int AttackCost { get; }
    string AttackName { get; }
    string AttackDescription { get; }
    Sprite AttackSprite { get; }
    WeaponType AttackType { get; }

    void Attack(Unit unitDoingAttack, BattleUnit battleUnitDoingAttack);
}
