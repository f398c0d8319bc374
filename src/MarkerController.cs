/*
 * Mirrors world-space map markers as UI icons on a full map and on a circular minimap. Markers
 * found in a newly loaded scene, or added later, each get a pair of icons held in a
 * MarkerInstance. Update moves the icons every frame, placing the minimap ones against the UV
 * window that MinimapFollower publishes. When a map loads, the bounds are refreshed before
 * visibility is recomputed. Viewing a map other than the current one builds static icons from that
 * map's saved marker data, and SaveMarkerData writes marker state back into a map's save data.
 */
using System.Collections.Generic;
using TMPro;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MarkerController : Singleton<MarkerController>
{
	[Header("UI")]
	#region UI
	[SerializeField] private RectTransform mapRect;
	[SerializeField] private RectTransform minimapRect;
	[SerializeField] private GameObject markerPrefab;
	[SerializeField] private MinimapFollower minimapFollow;
	[SerializeField] private MarkerSpriteDatabase sprtiteDatabase;

	public MarkerSpriteDatabase SprtiteDatabasee => sprtiteDatabase;
	[Header("Scale")]
	[SerializeField] private float mapMarkerScale = 1f;
	[SerializeField] private float minimapMarkerScale = 4f;
	[SerializeField] private float minimapRadius = 15f;

	#endregion


	/// <summary>
	/// The mapWorld values are the bounds of the map selected for viewing and drive full-map icons.
	/// The minimapWorld values are the bounds of the map the player is on and drive minimap icons.
	/// </summary>
	private Vector2 mapWorldMin, mapWorldMax, mapSize, minimapWorldMin, minimapWorldMax;
	private bool isCurrentMapLoaded;

	/// <summary>
	/// Icons built from saved data for a map that is not current; they have no world object, so
	/// Update never moves them.
	/// </summary>
	private List<GameObject> notCurrentMarkersObjs = new();
	private List<MarkerInstance> markers = new();
	public List<MarkerInstance> Markers => markers;
	private void OnEnable()
	{
		// SetWorldBounds is subscribed first, so bounds and saved icons are ready before
		// OnMapLoadVisibility recomputes visibility.
		MapLoader.Instance.onMapLoad += SetWorldBounds;
		MapLoader.Instance.onMapLoad += OnMapLoadVisibility;
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneSwitch;
	}
	private void OnDisable()
	{
		MapLoader.Instance.onMapLoad -= SetWorldBounds;
		MapLoader.Instance.onMapLoad -= OnMapLoadVisibility;
		UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneSwitch;
	}

	private void OnMapLoadVisibility(bool currentmap)
	{
		UpdateMarkersVisibility();
	}

	private void OnSceneSwitch(Scene scene, LoadSceneMode mode)
	{
		// On a scene load, the old icon pairs are destroyed, every MapMarker in the new scene gets
		// a fresh pair, and then visibility is applied.
		ClearMarkers();
		DetectMarkers();
		UpdateMarkersVisibility();
	}


	private void SetWorldBounds(bool currentmap)
	{
		mapWorldMin = MapLoader.Instance.SelectedMap.worldMin;
		mapWorldMax = MapLoader.Instance.SelectedMap.worldMax;

		mapSize = mapWorldMax - mapWorldMin;

		// With no current map, the minimap bounds keep their previous values.
		if(MapLoader.Instance.CurrentMap != null)
		{
			minimapWorldMin = MapLoader.Instance.CurrentMap.worldMin;
			minimapWorldMax = MapLoader.Instance.CurrentMap.worldMax;
		}

		isCurrentMapLoaded = currentmap;
		// Viewing another map shows its saved markers; returning to the current map removes those
		// static icons.
		if(!currentmap)
		{
			LoadMarkers(MapLoader.Instance.GetDataFromMap(MapLoader.Instance.SelectedMap));
		}
		else
		{
			DeleteMarkers();
		}
		
	}

	private void DetectMarkers()
	{
		foreach(MapMarker marker in FindObjectsOfType<MapMarker>())
		{
			AddMarker(marker);
		}
	}

	private void ClearMarkers()
	{
		foreach(MarkerInstance markInst in markers)
		{
			Destroy(markInst.uiMinimapMarker.gameObject);
			Destroy(markInst.uiMapMarker.gameObject);
		}
		markers.Clear();
	}

	public void AddMarker(MapMarker marker)
	{
		// GetMarkerInstance returns null for an unknown marker and the list holds no nulls, so
		// only an already registered marker returns early.
		if(markers.Contains(GetMarkerInstance(marker)))
		{
			return;
		}

		GameObject uiObj = CreateUIMarker(marker.MarkerIcon, 
			marker.HasInfo, 
			marker.MarkerName, 
			marker.MarkerDescription, 
			marker, 
			marker.Actived, 
			marker.RuntimeDescription);


		// The minimap icon uses the same prefab but never gets the info component; its anchor is
		// set from the tracking state before Update first positions it.
		GameObject uiMinimap = Instantiate(markerPrefab, minimapRect);
		uiMinimap.transform.localScale = new Vector2(minimapMarkerScale, minimapMarkerScale);
		ChangeMinimapTrackAnchor(marker, uiMinimap.GetComponent<RectTransform>());

		uiMinimap.GetComponent<Image>().sprite = marker.MarkerIcon;

		markers.Add(new MarkerInstance
		{
			worldObject = marker.transform,
			marker = marker,
			uiMapMarker = uiObj.GetComponent<RectTransform>(),
			uiMinimapMarker = uiMinimap.GetComponent<RectTransform>()
		});

		// Visibility is checked at once, so a new icon is not shown on the wrong map until the
		// next map load.
		CheckMarkerVisibility(GetMarkerInstance(marker), MapLoader.Instance.SelectedMap, MapLoader.Instance.CurrentMap);
	}

	public void DeleteMarker(MapMarker marker)
	{
		for (int i = 0; i < markers.Count; i++)
		{
			if(markers[i].marker == marker)
			{
				// Icons already destroyed are skipped, and both icons of a matching entry go
				// before the entry is removed.
				if(markers[i].uiMapMarker != null) Destroy(markers[i].uiMapMarker.gameObject);
				if (markers[i].uiMinimapMarker != null) Destroy(markers[i].uiMinimapMarker.gameObject);
				markers.RemoveAt(i);
			}
		}
	}
	
	private void Update()
	{
		foreach (var marker in markers)
		{
			Vector3 pos = marker.worldObject.position;
			SetMapMarkerAnchoredPosition(pos, marker.uiMapMarker);
			// InverseLerp clamps to 0..1, so a marker outside the minimap bounds is held at the
			// bounds' edge.
			float normalizedX = Mathf.InverseLerp(minimapWorldMin.x, minimapWorldMax.x, pos.x);
			float normalizedY = Mathf.InverseLerp(minimapWorldMin.y, minimapWorldMax.y, pos.y);
			Vector2 worldUV = new Vector2(normalizedX, normalizedY);
			// A tracked icon is anchored at the minimap centre and measured from the centre of the
			// UV window, then kept inside the circle. For example, a 200-wide minimap gives
			// mapRadius 100; with minimapRadius 15, any offset longer than 85 is shortened to 85
			// in the same direction, so the icon rides the rim toward its target.
			if (marker.marker.Tracked)
			{
				Vector2 center = new Vector2(
				   minimapFollow.UvRect.x + minimapFollow.UvRect.width * 0.5f,
				   minimapFollow.UvRect.y + minimapFollow.UvRect.height * 0.5f
				   );

				Vector2 offset = worldUV - center;

				Vector2 offsetInMinimap = new Vector2(
				  offset.x / minimapFollow.UvRect.width * minimapRect.rect.width,
				  offset.y / minimapFollow.UvRect.height * minimapRect.rect.height
				  );

				float mapRadius = minimapRect.rect.width / 2f;
				if (offsetInMinimap.magnitude > mapRadius - minimapRadius)
				{
					offsetInMinimap = offsetInMinimap.normalized * (mapRadius - minimapRadius);
				}
				marker.uiMinimapMarker.anchoredPosition = offsetInMinimap;
			}
            else
            {
				// An untracked icon is anchored at the bottom-left, so its position is its UV
				// offset from the window's corner, scaled to the rect. For example, with uvRect x
				// 0.4 and width 0.2, a worldUV x of 0.5 and a rect width of 200, the icon sits at
				// (0.1/0.2)*200 = 100.
				Vector2 worldUVMinusFollow = worldUV - new Vector2(minimapFollow.UvRect.x,minimapFollow.UvRect.y);
				Vector2 markerPos = new Vector2(
				 (worldUVMinusFollow.x / minimapFollow.UvRect.width) * minimapRect.rect.width,
				 (worldUVMinusFollow.y / minimapFollow.UvRect.height) * minimapRect.rect.height
				 );

				marker.uiMinimapMarker.anchoredPosition = markerPos;
			}


		}
	}

	private GameObject CreateUIMarker(Sprite Icon,
		bool HasInfo,
		LocalizedString MarkerName,
		LocalizedString MarkerDescription,
		MapMarker markerObj,
		bool Actived,
		string RuntimeDescription)
	{
		GameObject uiObj = Instantiate(markerPrefab, mapRect);
		// The icon starts active only if the marker is; name, description and world link are
		// attached only when HasInfo is true.
		uiObj.gameObject.SetActive(Actived);
		if (HasInfo)
		{
			UIMapMarker uiMapMarker = uiObj.AddComponent<UIMapMarker>();
			uiMapMarker.markerSprite = Icon;
			uiMapMarker.nameString = MarkerName;
			uiMapMarker.descriptionString = MarkerDescription;
			uiMapMarker.worldMarker = markerObj;
			uiMapMarker.RuntimeDescription = RuntimeDescription;
		}

		uiObj.transform.localScale = new Vector2(mapMarkerScale, mapMarkerScale);

		uiObj.GetComponent<Image>().sprite = Icon;

		return uiObj;
	}

	private void SetMapMarkerAnchoredPosition(Vector3 pos, RectTransform rect)
	{
		// For example, with bounds (-10,-5)..(30,15) and pos (10,5), the normalized point is
		// (0.5,0.5); with mapSize (40,20) this gives anchoredPosition (20,10), the offset from the
		// world minimum, clamped to the bounds.
		float normalizedX = Mathf.InverseLerp(mapWorldMin.x, mapWorldMax.x, pos.x);
		float normalizedY = Mathf.InverseLerp(mapWorldMin.y, mapWorldMax.y, pos.y);

		Vector2 anchoredPosition = new Vector2(normalizedX * mapSize.x, normalizedY * mapSize.y);
		rect.anchoredPosition = anchoredPosition;
	}

	

	public void SaveMarkerData(MapData mapData)
	{
		SaveMapData saveMap = MapLoader.Instance.GetDataFromMap(mapData);
		List<MarkerData> markers = new ();
		foreach (var marker in this.markers)
		{
			// Only markers flagged Saveing are collected, and the resulting list is passed to
			// SetMarkers on the save data fetched for mapData.
			if (marker.marker.Saveing)
			{
				MarkerData markerDat = MarkerData.GetMarker(marker.marker);
				Debug.Log("Saved " + marker.marker.ID + " Tracked:" + marker.marker.Tracked);
				markers.Add(markerDat);
			}
		}
		saveMap.SetMarkers(markers);
	}

	private void LoadMarkers(SaveMapData data)
	{
		foreach (var marker in this.markers)
		{
			// Live markers' full-map icons are hidden while another map is shown;
			// OnMapLoadVisibility runs next and sets them again from the map comparison.
			marker.uiMapMarker.gameObject.SetActive(false);
		}
		DeleteMarkers();
		foreach (var marker in data.Markers)
		{
			GameObject uiObj = CreateUIMarker(sprtiteDatabase.GetSprite(marker.MarkerSpriteName),
				marker.MarkerNameId != 0, 
				new LocalizedString(marker.MarkerNameTableId, marker.MarkerNameId), 
				new LocalizedString(marker.MarkerDescriptionTableId, marker.MarkerDescriptionId),
				null,
				marker.Actived,
				marker.RuntimeDescription);

			Vector3 pos = new Vector3(marker.MarkerPositionX, marker.MarkerPositionY, 0);
			// The icon is positioned once from the saved coordinates, using the selected map's
			// bounds that SetWorldBounds has just set.
			SetMapMarkerAnchoredPosition(pos, uiObj.GetComponent<RectTransform>());

			if (uiObj.TryGetComponent<UIMapMarker>(out UIMapMarker mapMarker))
			{
				mapMarker.markerData = marker;
			}

			notCurrentMarkersObjs.Add(uiObj);
		}
	}

	private void DeleteMarkers()
	{
		foreach (var marker in notCurrentMarkersObjs)
		{
			Destroy(marker);
		}
		notCurrentMarkersObjs.Clear();
	}

	public bool TrackMark(MapMarker marker)
	{
		// Flips the marker's current tracking state.
		return TrackMark(marker, !marker.Tracked);
	}

	public bool TrackMark(MarkerData marker)
	{
		// Saved-data markers have no minimap icon, so only the flag is flipped.
		marker.Tracked =!marker.Tracked;
		return marker.Tracked;
	}

	public bool TrackMark(MapMarker marker,bool Tracked)
	{
		marker.Tracked = Tracked;
		if(GetMarkerInstance(marker) != null)
		{
			// The minimap icon is re-anchored so Update's position math matches the new mode.
			ChangeMinimapTrackAnchor(marker, GetMarkerInstance(marker).uiMinimapMarker);
		}
		return marker.Tracked;
	}

	private void ChangeMinimapTrackAnchor(MapMarker marker, RectTransform rect)
	{
		if (marker.Tracked)
		{
			rect.anchorMax = rect.anchorMin = new Vector2(0.5f, 0.5f);
		}
		else
		{
			rect.anchorMax = rect.anchorMin = new Vector2(0, 0);
		}
	}

	private MarkerInstance GetMarkerInstance(MapMarker marker)
	{
		foreach (var instance in markers)
		{
			if (instance.marker == marker)
			{
				return instance;
			}
		}
		return null;
	}

	private void UpdateMarkersVisibility()
	{
		var selected = MapLoader.Instance.SelectedMap;
		var current = MapLoader.Instance.CurrentMap;

		foreach (var instance in markers)
		{
			CheckMarkerVisibility(instance, selected, current);
		}
	}

	private void CheckMarkerVisibility(MarkerInstance instance, MapData selected, MapData current)
	{
		bool showOnMap = false;
		bool showOnMinimap = false;
		// A quest marker appears only where its MapOnMarker is the selected map or the current
		// map. Other markers show on the full map only while the current map is being viewed, and
		// on the minimap whenever they are active.
		if(instance.marker is QuestMarker marker)
		{
			showOnMap = marker.Actived && marker.MapOnMarker == selected;
			showOnMinimap = marker.Actived && marker.MapOnMarker == current;
			
		}
		else
		{
			showOnMap = instance.marker.Actived && selected == current;
			showOnMinimap = instance.marker.Actived;
		}

		instance.uiMapMarker.gameObject.SetActive(showOnMap);
		instance.uiMinimapMarker.gameObject.SetActive(showOnMinimap);
	}

	/// <summary>
	/// Pairs a world marker and its transform with its full-map and minimap icons.
	/// </summary>
	public class MarkerInstance
	{
		public Transform worldObject;
		public MapMarker marker;
		public RectTransform uiMapMarker;
		public RectTransform uiMinimapMarker;
	}
}
