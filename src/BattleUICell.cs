using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

/// <summary>
/// References of one battle cell (a unit target panel or a spell cell).
/// </summary>
public class BattleUICell : MonoBehaviour
{
    public SelectableButton Button;
    public Image Image;
    public LocalizeStringEvent LocalString;

    /// <summary>
    /// Shows the spell on the cell: its sprite and its localized name.
    /// </summary>
    public void SetSpellSettings(SpellSO spell)
    {
        Image.sprite = spell.sprite;
        LocalString.StringReference = spell.SpellNameString;
        LocalString.RefreshString();
    }
}
