/*
 * Map marker tied to one MapData, with an ID of 1000 set at construction.
 */
using UnityEngine;

public class QuestMarker : MapMarker
{
    public MapData MapOnMarker;
    public QuestMarker()
    {
        ID = 1000;
    }

    public bool IsVisibleOnMap(MapData selectedMap)
    {
        return selectedMap == MapOnMarker;
    }
}
