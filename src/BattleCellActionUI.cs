/*
 * Holds the label that shows one point value inside an action or mana cell.
 */
using TMPro;
using UnityEngine;

public class BattleCellActionUI : MonoBehaviour
{
    public TextMeshProUGUI pointsText;
}
