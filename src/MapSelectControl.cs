/*
 * Clicking this UI element clears MapUI's marker selection when a marker is selected.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MapSelectControl : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        if (MapUI.Instance.IsMarkerSelected())
        {
            MapUI.Instance.ClearMarker();
        }
    }

}
