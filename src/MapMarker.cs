/*
 * Map marker whose tracked and active flags persist through the state-save system as JSON
 * MarkerData, and which registers with MarkerController while it exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Localization;

public class MapMarker : StateObject,ISaveStateObject
{
    public bool Actived = true;
    
    public Sprite MarkerIcon;
    // Description
    public bool HasInfo = false;
    public LocalizedString MarkerName;
    public LocalizedString MarkerDescription;
    public bool Tracked = false;

    public bool Saveing = true;

    [TextArea]
    public string RuntimeDescription = null;

    public void ActivateMarker()
    {
        Actived = true;
    }
    public void DiactivateMarker()
    {
        Actived = false;
    }

    public override void OnLoadState()
    {
        string data = SaveManager.Instance.GetGameData().StateObjectsData.GetStateByID[id];

        MapData mapData = MapLoader.Instance.CurrentMap;
        // Restoring reads from the current map's save record by marker id; with no record, the
        // flags keep their defaults.
        if(MapLoader.Instance.GetDataFromMap(mapData) == null) return;

        if (MapLoader.Instance.GetDataFromMap(mapData).GetMarkerData(id, out MarkerData markerData))
        {
            Debug.Log($"Found {id} Tracked:{markerData.Tracked}");
            // Tracked takes what MarkerController returns for the saved value, rather than the
            // saved value itself.
            Tracked = MarkerController.Instance.TrackMark(this, markerData.Tracked);
            Actived = markerData.Actived;
        }
    }

    protected override void Start()
    {
        base.Start();
        // Registered in Start and removed again in OnDestroy.
        MarkerController.Instance.AddMarker(this);
    }

    public override string GetState()
    {
        // Only Tracked and Actived are saved; OnLoadState reads them back.
        MarkerData data = new MarkerData();
        data.Tracked = Tracked;
        data.Actived = Actived;
        string state = JsonUtility.ToJson(data);
        return state;
    }

    void OnDestroy()
    {
        MarkerController.Instance.DeleteMarker(this);
    }
}
