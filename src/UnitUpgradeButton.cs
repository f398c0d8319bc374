/*
 * Marks a Button with the stat it raises; UnitMenuUI reads statToUpgrade when wiring its click.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class UnitUpgradeButton : MonoBehaviour
{
    public StatToChange statToUpgrade;
}
