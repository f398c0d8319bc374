/*
 * Map marker UI element that shows its details in the MapUI info panel when pressed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization;

public class UIMapMarker : MonoBehaviour, IPointerDownHandler
{
    public Sprite markerSprite;

    public LocalizedString nameString;
    public LocalizedString descriptionString;
    public string RuntimeDescription;
    public MapMarker worldMarker;

    /// <summary>
    /// Not serialized, so it is set only at runtime; MapUI checks it before worldMarker.
    /// </summary>
    [System.NonSerialized] public MarkerData markerData;

    public void OnPointerDown(PointerEventData eventData)
    {
        MapUI.Instance.UpdateMarkerInfo(this);
    }
}
