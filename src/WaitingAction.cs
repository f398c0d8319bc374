/*
 * Action whose UseAction has no effect; only its configured name, cost and sprite apply.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewAction", menuName = "Combat/Action/Waiting")]
public class WaitingAction : UnitAction
{
    public override void UseAction(Unit unitDoingAction)
    {
    }
}
