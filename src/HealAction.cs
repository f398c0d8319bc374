/*
 * Action that heals the acting unit by HealPoints with green text and plays its shine animation.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewAction", menuName = "Combat/Action/Heal")]
public class HealAction : UnitAction
{
    public int HealPoints;

    public override void UseAction(Unit unitDoingAction)
    {
        unitDoingAction.OnHealthChange(HealPoints,Color.green);
        unitDoingAction.BattleUnit.PlayShineAnim();
    }
}
