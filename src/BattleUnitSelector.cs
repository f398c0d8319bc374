/*
 * Forwards pointer clicks and pointer hover on this object to the linked battle unit's click and
 * select actions.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BattleUnitSelector : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler
{
    [SerializeField] private BattleUnit battleUnit;

    public void OnPointerClick(PointerEventData eventData)
    {
        battleUnit.BattleUnitClick();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        battleUnit.BattleUnitSelect();
    }
}
