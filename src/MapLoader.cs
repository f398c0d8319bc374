/*
 * Tracks per-map progress and which map is shown. Awake builds one unvisited save record per
 * database map. On each scene load, the scene's SceneMapData supplies the map to LoadMap, which
 * marks it visited, updates the minimap image and world extents, and raises onMapLoad. Records are
 * matched to MapData assets by map name throughout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapLoader : Singleton<MapLoader>
{
    [Header("Data")]
    [SerializeField] private MapDatabase database;

    [Header("UI")]
    [SerializeField] RawImage mapImage;
    [SerializeField] RawImage minimapImage;

    private SceneMapData sceneMapData;

    public Vector2 WorldMin { get; private set; }
    public Vector2 WorldMax { get; private set; }

    /// <summary>
    /// BackgroundColor and currentMapTexture read selectedMap, so they need a prior LoadMap.
    /// </summary>
    public Color BackgroundColor { get { return selectedMap.BackGroundColor; } }

    public Texture2D currentMapTexture { get { return selectedMap.mapTexture; } }

    private MapData selectedMap;
    private List<SaveMapData> mapsData;

    public MapDatabase Database { get => database; }
    public List<SaveMapData> MapsData { get => mapsData; }

    public MapData SelectedMap { get=> selectedMap; }

    public MapData CurrentMap => sceneMapData != null ? sceneMapData.mapData : null;

    public event Action<bool> onMapLoad;

    protected override void Awake()
    {
        base.Awake();
        mapsData = new List<SaveMapData>();
        foreach (var mapData in database.Maps)
        {
            SaveMapData newMapData = new SaveMapData();
            newMapData.MapName = mapData.mapName;
            newMapData.IsVisited = false;
            // The fog grid is a quarter of the map texture on each axis, using integer division:
            // 130x64 gives 32x16.
            newMapData.FogOfWar = new FogOfWarData(
                width: mapData.mapTexture.width / 4,
                height: mapData.mapTexture.height / 4
            );
            mapsData.Add(newMapData);
        }
        sceneMapData = FindObjectOfType<SceneMapData>();
    }

    private void OnEnable()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneSwitch;
    }
    private void OnDisable()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneSwitch;
    }

    private void OnSceneSwitch(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        sceneMapData = FindObjectOfType<SceneMapData>();
        if(sceneMapData != null)
        {
            LoadMap(sceneMapData.mapData);
        }
    }

    public void LoadMap(MapData data, bool SceneLoad = true)
    {
        selectedMap = data;
        SetVisited(data);
        // With SceneLoad false, the map is still selected and marked visited, but the minimap
        // image and WorldMin/WorldMax keep their previous values.
        if(SceneLoad)
        {
            minimapImage.texture = data.mapTexture;
            WorldMin = data.worldMin;
            WorldMax = data.worldMax;
        }

        // Listeners learn whether the selected map is the one the current scene holds.
        bool isCurrent = selectedMap == CurrentMap;
        onMapLoad?.Invoke(isCurrent);
    }

    void SetVisited(MapData mapData)
    {
        foreach (SaveMapData Data in mapsData)
        {
            if(Data.MapName == mapData.mapName)
            {
                Data.IsVisited = true;
            }
        }
    }

    public void SetUnVisited(MapData data)
    {
        foreach (SaveMapData Data in mapsData)
        {
            if (Data.MapName == data.mapName)
            {
                Data.IsVisited = false;
            }
        }
    }

    public void LoadData(GameMapData data)
    {
        foreach (SaveMapData savedData in data.maps)
        {
            for (int i = 0; i < mapsData.Count; i++)
            {
                if(mapsData[i].MapName == savedData.MapName)
                {
                    // Visited only goes from false to true here, so a map already visited this
                    // session stays visited even if the save says otherwise.
                    if(!mapsData[i].IsVisited) { mapsData[i].IsVisited = savedData.IsVisited; }
                    mapsData[i].SetMarkers(savedData.Markers);
                    // Markers and fog are replaced for each matching record; saved entries whose
                    // name matches no record are ignored.
                    mapsData[i].FogOfWar = savedData.FogOfWar;
                }
            }
        }
        // Needs a SceneMapData found in Awake or at the last scene load.
        LoadMap(sceneMapData.mapData);
    }

    /// <summary>
    /// Returns the first record with the same map name, or null; the overload below does the
    /// reverse lookup in the database.
    /// </summary>
    public SaveMapData GetDataFromMap(MapData mapData)
    {
        foreach (SaveMapData data in MapsData)
        {
            if(data.MapName == mapData.mapName)
            {
                return data;
            }
        }
        return null;
    }
    public MapData GetDataFromMap(SaveMapData Data)
    {
        foreach (MapData data in database.Maps)
        {
            if (data.mapName == Data.MapName)
            {
                return data;
            }
        }
        return null;
    }
}
