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

    public SaveMapData()
    {
    }

    /// <summary>
    /// Finds the saved marker with the given state object id.
    /// </summary>
    public bool GetMarkerData(int id, out MarkerData data)
    {
        if (Markers != null)
        {
            foreach (MarkerData marker in Markers)
            {
                if (marker != null && marker.MarkerID == id)
                {
                    data = marker;
                    return true;
                }
            }
        }

        data = null;
        return false;
    }

    /// <summary>
    /// Replaces the saved markers; null leaves the map without markers.
    /// </summary>
    public void SetMarkers(List<MarkerData> markers)
    {
        Markers = markers != null ? new List<MarkerData>(markers) : new List<MarkerData>();
    }
}
