/*
 * Drives the map screen. On enable it shows the current map texture and background color from
 * MapLoader, rebuilds buttons for visited maps, and reapplies fog. Clicking a map cell asks
 * MapLoader to load that map, and the onMapLoad event then redraws the picture. Clicking a marker
 * fills an info panel and stores that marker as selected; the track button uses the selected
 * marker to toggle tracking through MarkerController and refresh its label.
 */
using Cinemachine;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

public class MapUI : Singleton<MapUI>
{
    [Header("MapUI")]
    [SerializeField] private Image fillAreaImage;
    [SerializeField] private RawImage mapImage;

    [Header("MapSelectorUI")]
    [SerializeField] private Transform mapsParent;
    [SerializeField] private GameObject mapCellPrefab;

    [Header("MarkerInfo")]
    [SerializeField] private GameObject markerInfoObj;
    [SerializeField] private Image markerImage;
    [SerializeField] private Button trackButton;
    [SerializeField] private LocalizeStringEvent markerNameText;
    [SerializeField] private TextMeshProUGUI markerDescriptionText;
    [SerializeField] private LocalizeStringEvent trackButtonText;

    private UIMapMarker selectedMarker;

    private void OnEnable()
    {
        MapLoader.Instance.onMapLoad += LoadMap;
        LoadMap(false);
        UpdateAvaiableMaps();
        FogOfWarController.Instance.SetFog();
    }

    private void OnDisable()
    {
        MapLoader.Instance.onMapLoad -= LoadMap;
    }

    public bool IsMarkerSelected()
    {
        return selectedMarker != null;
    }

    private void LoadMap(bool currentmap)
    {
        fillAreaImage.color = MapLoader.Instance.BackgroundColor;
        mapImage.texture = MapLoader.Instance.currentMapTexture;
        // SetNativeSize resizes the image to the texture's pixel size, so each map is shown at its
        // own dimensions.
        mapImage.SetNativeSize();
    }

    private void UpdateAvaiableMaps()
    {
        // Destroy is deferred to the end of the frame, so childCount stays fixed while this loop
        // runs and every old cell is removed.
        for (int i = 0; i < mapsParent.childCount; i++)
        {
            Destroy(mapsParent.GetChild(i).gameObject);
        }

        List<SaveMapData> Maps = MapLoader.Instance.MapsData;
        MapDatabase database = MapLoader.Instance.Database;
        // A saved map gets a cell only if it was visited, and only for database entries whose name
        // matches it; two entries with the same name would produce two cells.
        foreach (SaveMapData data in Maps)
        {
            if (data.IsVisited)
            {
                for (int i = 0; i < database.Maps.Length; i++)
                {
                    if (database.Maps[i].mapName == data.MapName)
                    {
                        CreateMapCell(database.Maps[i]);
                    }
                }
            }
        }
    }

    private void CreateMapCell(MapData data)
    {
        var mapCell = Instantiate(mapCellPrefab, mapsParent).GetComponent<MapCellUI>();
        mapCell.NameText.StringReference = data.mapNamelocalstring;
        // The lambda captures data, so each cell loads the map it was built for.
        mapCell.button.onClick.AddListener(() =>
        {
            MapLoader.Instance.LoadMap(data, false);
        });
    }

    public void UpdateMarkerInfo(UIMapMarker marker)
    {
        markerInfoObj.SetActive(true);
        selectedMarker = marker;

        markerImage.sprite = marker.markerSprite;
        markerNameText.StringReference = marker.nameString;
        // The runtime description wins when it is non-empty, taken from the world marker if there
        // is one and otherwise from this UI marker. Failing that, the localized description is
        // used, and with neither the previous text stays.
        if (marker.worldMarker != null)
        {
            if (!string.IsNullOrEmpty(marker.worldMarker.RuntimeDescription))
            {
                markerDescriptionText.text = marker.worldMarker.RuntimeDescription;
            }
            else if (marker.descriptionString != null)
            {
                markerDescriptionText.text = marker.descriptionString.GetLocalizedString();
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(marker.RuntimeDescription))
            {
                markerDescriptionText.text = marker.RuntimeDescription;
            }
            else if (marker.descriptionString != null)
            {
                markerDescriptionText.text = marker.descriptionString.GetLocalizedString();
            }
        }


        UpdateTrackButtonText();
    }

    public void ClearMarker()
    {
        markerInfoObj.SetActive(false);
        selectedMarker = null;
    }

    /// <summary>
    /// Tracks through markerData when it is set, otherwise through worldMarker, then refreshes the
    /// label to match the new state; a selected marker is required.
    /// </summary>
    public void TrackMark()
    {
        if (selectedMarker.markerData != null)
        {
            MarkerController.Instance.TrackMark(selectedMarker.markerData);
        }
        else if (selectedMarker.worldMarker != null)
        {
            MarkerController.Instance.TrackMark(selectedMarker.worldMarker);
        }

        UpdateTrackButtonText();
    }

    /// <summary>
    /// Shows the StopTracking entry of the GameMenuUI table when the selected marker is tracked and
    /// TrackMarker otherwise; a marker with neither data source counts as untracked.
    /// </summary>
    private void UpdateTrackButtonText()
    {
        bool state = false;
        if (selectedMarker.markerData != null)
        {
            state = selectedMarker.markerData.Tracked;
        }
        else if (selectedMarker.worldMarker != null)
        {
            state = selectedMarker.worldMarker.Tracked;
        }

        if (state)
        {
            trackButtonText.StringReference = new UnityEngine.Localization.LocalizedString(
                "GameMenuUI", // Table name
                "StopTracking" // Entry key
            );
        }
        else
        {
            trackButtonText.StringReference = new UnityEngine.Localization.LocalizedString(
                "GameMenuUI", // Table name
                "TrackMarker" // Entry key
            );

        }
    }
}
