/*
 * Adds the one serialized ally unit to the player's ally party, or removes it through the party's
 * leave call.
 */
using UnityEngine;

public class AllySwitcher : MonoBehaviour
{
    [SerializeField] UnitData AllyUnit;

    public void AddAllyToParty()
    {
        Singleton<Player>.Instance.AllyParty.AddUnitToParty(AllyUnit);
    }

    public void LeaveAlly(int AllyName)
    {
        Singleton<Player>.Instance.AllyParty.LeaveAllyFromParty(AllyUnit);
    }
}
