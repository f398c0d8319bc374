/*
 * Relays OnUnitDeadEnd calls to a BattleUnit, taken from the field or else found on this object or
 * its parents.
 */
using UnityEngine;

public class BattleUnitAnimationProxy : MonoBehaviour
{
    public BattleUnit battleUnit;

    private void Awake()
    {
        if (battleUnit == null)
            battleUnit = GetComponentInParent<BattleUnit>();
    }

    public void OnUnitDeadEnd()
    {
        battleUnit?.UnitDeadEnd();
    }
}
