using System;
using System.Collections.Generic;

/// <summary>
/// The saved form of MapLoader.MapsData: one entry per map.
/// </summary>
[Serializable]
public class GameMapData
{
    public List<SaveMapData> maps;

    public GameMapData(List<SaveMapData> maps)
    {
        this.maps = new List<SaveMapData>(maps);
    }
}
