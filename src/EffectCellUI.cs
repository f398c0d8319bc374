/*
 * Effect or action cell that shows the shared tooltip for its info while hovered. A flag tracks
 * hover, so SetInfo refreshes an open tooltip when a pooled cell receives new data. The tooltip is
 * hidden on pointer exit, disable and destroy, and each call passes this object as its owner.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EffectCellUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image EffectImage;
    public TextMeshProUGUI DuratationText;

    public IUnitCellInfo cellInfo; 

    private bool isMouseEnter;

    public void OnPointerEnter(PointerEventData eventData)
    {
        Singleton<TooltipUI>.Instance.Show(cellInfo.Name, cellInfo.Description, cellInfo.Sprite, transform.position, gameObject);

        isMouseEnter = true;
    }

    public void SetInfo(IUnitCellInfo cellInfo)
    {
        this.cellInfo = cellInfo;

        if (isMouseEnter)
            Singleton<TooltipUI>.Instance.Show(cellInfo.Name, cellInfo.Description, cellInfo.Sprite, transform.position, gameObject);

    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Singleton<TooltipUI>.Instance.Hide(gameObject);
        isMouseEnter = false;
    }
    private void OnDestroy()
    {
        Singleton<TooltipUI>.Instance.Hide(gameObject);
    }
    private void OnDisable()
    {
        isMouseEnter = false;
        Singleton<TooltipUI>.Instance.Hide(gameObject);
    }
}
