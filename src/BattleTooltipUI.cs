/*
 * Single-instance tooltip panel that shows a selected object's localized name, plain description
 * and sprite, and hides the panel on deselect.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

public class BattleTooltipUI : Singleton<BattleTooltipUI>
{
    public LocalizeStringEvent ObjectNameText;
    public TextMeshProUGUI ObjectDescriptionText;
    public Image ObjectImage;

    public GameObject TooltipObject;

    public void FillObjectData(LocalizedString NameString, string DescriptionString, Sprite objectSprite)
    {

        TooltipObject.SetActive(true);

        // Assigning the reference and then refreshing it makes the localized name text update
        // right away.
        ObjectNameText.StringReference = NameString;
        NameString.RefreshString();
        ObjectDescriptionText.text = DescriptionString;
        ObjectImage.sprite = objectSprite;
    }

    public void DeselectTooltip()
    {
        TooltipObject.SetActive(false);
    }
}
