/*
 * Holds references to a spell cell's image, name text, localized name and button.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

public class SpellCellUI : MonoBehaviour
{
    public Image cellImage;
    public TextMeshProUGUI cellNameText;
    public LocalizeStringEvent cellNameStringEvent;

    public SelectableButton cellButton; 
}
