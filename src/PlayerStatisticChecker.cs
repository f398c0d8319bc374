/*
 * Activates a BoolState only when the player unit's upgrade levels meet every requirement; the
 * loop stops at the first failing requirement.
 */
using UnityEngine;

public class PlayerStatisticChecker : MonoBehaviour
{
    [SerializeField] StatisticToCheck[] Requirements;

    public void SetBool(BoolState boolState)
    {
        Unit unit = Singleton<Player>.Instance.AllyParty.PlayerUnit;
        bool result = false;
        // An empty Requirements array leaves result false, so nothing activates; a StatToCheck
        // other than the three listed also fails.
        for (int i = 0; i < Requirements.Length; i++)
        {
            result = false;
            switch (Requirements[i].StatToCheck)
            {
                case StatToChange.Discernment:
                    // Requirements pass at equal level: NeedLVL 3 is met by level 3.
                    if (unit.unitUpgrade.Discrisment.Level >= Requirements[i].NeedLVL)
                    {
                        result = true;
                    }
                    break;
                case StatToChange.Reaction:
                    if (unit.unitUpgrade.Reaction.Level >= Requirements[i].NeedLVL)
                    {
                        result = true;
                    }
                    break;
                case StatToChange.MaxStamina:
                    if (unit.unitUpgrade.MaxStamina.Level >= Requirements[i].NeedLVL)
                    {
                        result = true;
                    }
                    break;
            }

            if (!result)
            {
                break;
            }
        }

        // result holds the last checked requirement, which is true only if the loop never broke.
        if (result)
        {
            boolState.Activate();
        }
    }
}

[System.Serializable]
public class StatisticToCheck
{
    public StatToChange StatToCheck;
    public int NeedLVL;
}
