/*
 * Holds UI references for showing one reward item's image, localized name and count.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.UI;


public class QuestItemRewardUI : MonoBehaviour
{
    public Image ItemImage;
    public LocalizeStringEvent ItemLocalString; 
    public TextMeshProUGUI CountText;
}
