/*
 * Lets the player pan a UI map by dragging. The press records the pointer's position in the rect's
 * own local space, and each drag step shifts the rect by how far the pointer moved in that space.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DraggableMap : MonoBehaviour, IPointerDownHandler, IDragHandler
{
    [SerializeField] private RectTransform rectTransform;
    [Header("Ограничение перемещения карты")]
    public float maxOffsetMultiplier = 2f;

    private Vector2 lastMousePosition;

    public void OnPointerDown(PointerEventData eventData)
    {
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position, eventData.pressEventCamera, out lastMousePosition);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 mousePos;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position, eventData.pressEventCamera, out mousePos))
        {
            Vector2 delta = mousePos - lastMousePosition;
            // Moving the rect by the delta puts the grabbed point back under the pointer, so the
            // press point stays valid without being updated.
            rectTransform.localPosition += (Vector3)delta;
        }
    }
}
