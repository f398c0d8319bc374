/*
 * Holds references to a button and a localized text event for one UI cell.
 */
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.Localization.Tables;
using UnityEngine.UI;

public class MapCellUI : MonoBehaviour
{
    public Button button;
    public LocalizeStringEvent NameText;
}
