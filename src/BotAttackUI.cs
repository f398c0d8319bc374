/*
 * Bot attack cell with an icon and count text, whose name label is shown only while the pointer is
 * over the cell.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BotAttackUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image AttackImage;
    public TextMeshProUGUI AttackCountText;

    public GameObject AttackNameObject;
    public TextMeshProUGUI AttackNameText;

    public void OnPointerEnter(PointerEventData eventData)
    {
        AttackNameObject.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        AttackNameObject.SetActive(false);
    }
}
