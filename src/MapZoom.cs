/*
 * Zooms a UI element evenly with the mouse wheel, keeping its scale between minScale and maxScale.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MapZoom : MonoBehaviour, IScrollHandler
{
    [SerializeField]
    private RectTransform rectTransform;

    [SerializeField]
    private float zoomSpeed = 0.1f;

    [SerializeField]
    private float minScale = 0.5f;

    [SerializeField]
    private float maxScale = 2f;

    void Awake()
    {   
    }

    public void OnScroll(PointerEventData eventData)
    {
        float scrollValue = eventData.scrollDelta.y;
        // With zoomSpeed 0.1 and a current scale of 1.95, one wheel step up gives 2.05, which is
        // clamped to 2.
        float scale = Mathf.Clamp(rectTransform.localScale.x + (scrollValue * zoomSpeed), minScale, maxScale);
        rectTransform.localScale = new Vector3(scale, scale, 1);
    }
}
