using System;
using UnityEngine;

/// <summary>
/// A saved map marker: what the map screen needs to draw it for a map that is not loaded, and
/// the flags a MapMarker takes back on load.
/// </summary>
[Serializable]
public class MarkerData
{
    // The StateObject id of the marker.
    public int MarkerID;
    public bool Tracked;
    public bool Actived;

    public float MarkerPositionX;
    public float MarkerPositionY;

    // Name and description are rebuilt as LocalizedString(TableId, Id); MarkerNameId 0 = no info.
    public string MarkerNameTableId = "";
    public long MarkerNameId;
    public string MarkerDescriptionTableId = "";
    public long MarkerDescriptionId;

    public string MarkerSpriteName = "";
    public string RuntimeDescription = "";

    /// <summary>
    /// Copies what a live marker shows: id, flags, position, runtime text, the name and description
    /// references (only for markers with info) and the icon's name in the marker sprite database.
    /// </summary>
    public static MarkerData GetMarker(MapMarker marker)
    {
        MarkerData data = new MarkerData();
        data.MarkerID = marker.ID;
        data.Tracked = marker.Tracked;
        data.Actived = marker.Actived;

        Vector3 position = marker.transform.position;
        data.MarkerPositionX = position.x;
        data.MarkerPositionY = position.y;

        data.RuntimeDescription = marker.RuntimeDescription;

        if (marker.HasInfo)
        {
            data.MarkerNameTableId = marker.MarkerName.TableReference.TableCollectionName;
            data.MarkerNameId = marker.MarkerName.TableEntryReference.KeyId;
            data.MarkerDescriptionTableId = marker.MarkerDescription.TableReference.TableCollectionName;
            data.MarkerDescriptionId = marker.MarkerDescription.TableEntryReference.KeyId;
        }

        data.MarkerSpriteName = MarkerController.Instance.SprtiteDatabasee.GetSpriteName(marker.MarkerIcon);
        return data;
    }
}
