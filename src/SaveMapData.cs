using System;
using System.Collections.Generic;

/// <summary>
/// What is kept of one map: visited flag, fog of war and the saved markers. Matched by MapName.
/// </summary>
[Serializable]
public class SaveMapData
{
    public string MapName;
    public bool IsVisited;
    public FogOfWarData FogOfWar;
    public List<MarkerData> Markers = new List<MarkerData>();

    /// <summary>
    /// Finds the saved marker with the given state object id.
    /// </summary>
    public bool GetMarkerData(int id, out MarkerData data)
    {
        data = Markers.Find(marker => marker.MarkerID == id);
        return data != null;
    }

    // Replaces the saved markers.
    public void SetMarkers(List<MarkerData> markers)
    {
        Markers = new List<MarkerData>(markers);
    }
}
