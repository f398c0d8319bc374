/*
 * An equipment cell's icon paired with its localized label, and a unit panel holding the unit's
 * name label and its selectable button.
 */
using UnityEngine;
using UnityEngine.Localization.Components;

[System.Serializable]
public class UnitEquipedCellUI
{
    public UnityEngine.UI.Image ItemImage;
    public LocalizeStringEvent LocalizedString;
}

public class UnitPanelUI : MonoBehaviour
{
    public LocalizeStringEvent UnitNameStringEvent;
    public SelectableButton SelectableButton;
}
