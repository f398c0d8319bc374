/*
 * Exercises the map screen and its markers across scene loads: a root kept across scenes holds the
 * map panel, loader, minimap, fog and marker controller, and each test registers scenes that
 * create a scene map and markers. Tests switch maps through listed cells, click marker cards and
 * the track button, check where markers land on map and minimap and how the minimap window follows
 * the player, and drag and zoom the map.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MapTests : GameTest
{
    private readonly Sprite icon = Sprite.Create(null, default, default);
    private RectTransform mapRect, cells;
    private RawImage mapImage, minimap, fog;
    private GameObject panel, info;
    private TextMeshProUGUI description;
    private Button track;
    private LocalizeStringEvent trackText;
    private Transform player;

    /// <summary>
    /// World bounds run from the given minimum to size wide and twice size tall, so Home at (100,
    /// 200) with size 40 spans to (140, 280).
    /// </summary>
    private static MapData Map(string name, float minX, float minY, float size)
    {
        MapData map = Asset<MapData>();
        map.mapName = name;
        map.mapNamelocalstring = new LocalizedString("Maps", name);
        map.mapTexture = new Texture2D(8, 8);
        map.worldMin = new Vector2(minX, minY);
        map.worldMax = new Vector2(minX + size, minY + 2 * size);
        return map;
    }

    private static RectTransform Node(Transform parent) => Ui<RectTransform>(parent);

    private static T Ui<T>(Transform parent) where T : Component => Add<T>("UI", parent, typeof(RectTransform));

    // The game root's map part (kept across scenes), the player and the closed map screen.
    private void Build(params MapData[] maps)
    {
        MapDatabase database = Set(Asset<MapDatabase>(), "maps", maps);
        MarkerSpriteDatabase sprites = Asset<MarkerSpriteDatabase>();
        Set(sprites, "sprites", new[] { icon }, "spriteNames", new[] { "shop" });
        GameObject markerPrefab = EngineLoop.Asset(() => new GameObject("Marker", typeof(Image)));
        GameObject cellPrefab = EngineLoop.Asset(() =>
        {
            GameObject cell = new GameObject("Cell", typeof(RectTransform), typeof(Button), typeof(LocalizeStringEvent));
            MapCellUI ui = cell.AddComponent<MapCellUI>();
            ui.button = cell.GetComponent<Button>();
            ui.NameText = cell.GetComponent<LocalizeStringEvent>();
            return cell;
        });
        EngineLoop.Deferred(() =>
        {
            player = Add<PlayerController>("Player").transform;
            GameObject root = new GameObject("GameRoot", typeof(RectTransform), typeof(FogOfWarController));
            UnityEngine.Object.DontDestroyOnLoad(root);
            // Root and player are both kept across scenes, so the same map UI and player survive
            // every Load.
            UnityEngine.Object.DontDestroyOnLoad(player.gameObject);
            panel = Node(root.transform).gameObject;
            // The map panel starts closed; tests open it by activating it.
            panel.SetActive(false);
            MapUI mapUI = panel.AddComponent<MapUI>();
            mapImage = Ui<RawImage>(panel.transform);
            fog = Ui<RawImage>(panel.transform);
            Set(root.GetComponent<FogOfWarController>(), "fogImage", fog);
            mapImage.gameObject.AddComponent<MapSelectControl>();
            mapRect = Node(mapImage.transform);
            minimap = MapWorld.AddMaps(root, database, mapRect, markerPrefab);
            // Replaces the empty sprite database AddMaps gave the controller with one naming the
            // icon "shop".
            Set(root.GetComponent<MarkerController>(), "sprtiteDatabase", sprites);
            cells = Node(panel.transform);
            info = Node(panel.transform).gameObject;
            description = Ui<TextMeshProUGUI>(info.transform);
            track = Ui<Button>(info.transform);
            trackText = track.gameObject.AddComponent<LocalizeStringEvent>();
            track.onClick.AddListener(mapUI.TrackMark);
            Set(mapUI, "fillAreaImage", Ui<Image>(panel.transform), "mapImage", mapImage, "mapsParent", cells,
                "mapCellPrefab", cellPrefab, "markerInfoObj", info, "markerImage", Ui<Image>(info.transform), "trackButton", track,
                "markerNameText", Ui<LocalizeStringEvent>(info.transform), "markerDescriptionText", description, "trackButtonText", trackText);
        });
    }

    /// <summary>
    /// Registers a scene under the map's name in build order; loading it creates a scene map for
    /// that map, then runs each extra builder.
    /// </summary>
    private static void Scene(MapData map, params System.Action[] objects) => SceneManager.AddToBuildList(map.mapName, () =>
    {
        Add<SceneMapData>("SceneMap").mapData = map;
        foreach (System.Action build in objects)
            build();
    });

    private static T Marker<T>(float x, float y) where T : MapMarker
    {
        T marker = Add<T>("Marker");
        marker.transform.position = new Vector3(x, y);
        return marker;
    }

    /// <summary>
    /// Runs two frames after each load before any assertion reads the scene.
    /// </summary>
    private static void Load(int scene)
    {
        SceneManager.LoadScene(scene);
        EngineLoop.RunFrames(2);
    }

    /// <summary>
    /// Matches the exact marker type, so a QuestMarker never counts as a plain MapMarker.
    /// </summary>
    private static MarkerController.MarkerInstance Instance<T>() => MarkerController.Instance.Markers.Single(m => m.marker.GetType() == typeof(T));

    [Fact]
    public void VisitedMapsAreListedAndAnotherMapShowsItsTextureAndSavedMarkers()
    {
        MapData home = Map("Home", 0, 0, 50), port = Map("Port", 0, 0, 50), far = Map("Far", 0, 0, 50);
        LocalizationSettings.AddStringTable("Markers", new Dictionary<string, string> { ["2"] = "Fish and nets" });
        Build(home, port, far);
        Scene(home, () => Marker<MapMarker>(25, 50).HasInfo = true);
        Scene(port, () =>
        {
            MapMarker shop = Marker<MapMarker>(25, 10);
            shop.id = 5;
            shop.HasInfo = true;
            shop.MarkerIcon = icon;
            shop.MarkerName = new LocalizedString("Markers", 1L);
            shop.MarkerDescription = new LocalizedString("Markers", 2L);
        });
        SceneManager.AddToBuildList("Hall", () => { });
        // Build order is Home 0, Port 1, Hall 2; Port's markers are saved while it is loaded,
        // before the test returns to Home.
        Load(1);
        MarkerController.Instance.SaveMarkerData(port);
        Load(0);

        panel.SetActive(true);
        // Only the two maps loaded so far are listed; Far was never visited.
        MapCellUI[] listed = cells.GetComponentsInChildren<MapCellUI>();
        Assert.Equal(new[] { "Home", "Port" }, listed.Select(c => c.NameText.StringReference.TableEntryReference.Key));
        Assert.Same(home.mapTexture, mapImage.texture);
        // The fog is uncovered around the player (at the map's corner) and drawn over the map.
        Assert.Equal(0f, ((Texture2D)fog.texture).GetPixel(0, 0).a);
        Assert.Equal(1f, ((Texture2D)fog.texture).GetPixel(1, 1).a);

        listed[1].button.onClick.Invoke();
        Assert.Same(port.mapTexture, mapImage.texture);
        // On Port the live Home marker's card is hidden and Port's saved shop appears as a card at
        // its world position, Port's bounds starting at the origin.
        Assert.False(Instance<MapMarker>().uiMapMarker.gameObject.activeSelf);
        UIMapMarker saved = Assert.Single(mapRect.GetComponentsInChildren<UIMapMarker>());
        Assert.Equal(new Vector2(25, 10), ((RectTransform)saved.transform).anchoredPosition);

        // Pressing the card opens the info panel filled from the saved marker: the description
        // from the Markers table and the icon.
        saved.OnPointerDown(new PointerEventData(null));
        Assert.True(info.activeSelf);
        Assert.Equal("Fish and nets", description.text);
        Assert.Same(icon, info.GetComponentsInChildren<Image>()[0].sprite);
        track.onClick.Invoke();
        Assert.True(saved.markerData.Tracked);
        // Tracking sets the saved data's Tracked flag and relabels the button with the
        // StopTracking key; a click on the bare map closes the info panel.
        Assert.Equal("StopTracking", trackText.StringReference.TableEntryReference.Key);
        mapImage.GetComponent<MapSelectControl>().OnPointerClick(new PointerEventData(null));
        Assert.False(info.activeSelf);

        // Back on Home, the live marker's card shows again after one frame.
        listed[0].button.onClick.Invoke();
        EngineLoop.RunFrames(1);
        Assert.True(Instance<MapMarker>().uiMapMarker.gameObject.activeSelf);
        // Only the live marker's card is left; its button tracks the live marker.
        Assert.Single(mapRect.GetComponentsInChildren<UIMapMarker>(true)).OnPointerDown(null);
        track.onClick.Invoke();
        Assert.True(Instance<MapMarker>().marker.Tracked);

        // A scene without a scene map still lets the player pick a map.
        Load(2);
        listed[1].button.onClick.Invoke();
        Assert.Same(port.mapTexture, mapImage.texture);
    }

    [Fact]
    public void MarkersLandOnMapAndMinimapOfAMapOffTheOriginAndTheMinimapFollowsThePlayer()
    {
        MapData home = Map("Home", 100, 200, 40), port = Map("Port", 0, 0, 50);
        Build(home, port);
        // The quest marker sits in Home's scene but names Port as its map.
        Scene(home, () => Marker<MapMarker>(110, 220), () => Marker<QuestMarker>(10, 10).MapOnMarker = port);
        player.position = new Vector3(120, 240);
        Load(0);

        MarkerController.MarkerInstance plain = Instance<MapMarker>(), quest = Instance<QuestMarker>();
        // Worked: the player at (120, 240) is halfway across Home's 40 by 80 span, so a 20-unit
        // window is 0.5 wide and 0.25 tall, starting at 0.5 - 0.25 and 0.5 - 0.125.
        Assert.Equal(new Rect(0.25f, 0.375f, 0.5f, 0.25f), minimap.uvRect);
        // The span is max - min; the sum of absolute bounds would put it at (60, 120).
        Assert.Equal(new Vector2(10, 20), plain.uiMapMarker.anchoredPosition);
        Assert.Equal(new Vector2(0, -50), plain.uiMinimapMarker.anchoredPosition);
        // The quest marker is hidden on both map and minimap while Home is shown.
        Assert.False(quest.uiMapMarker.gameObject.activeSelf || quest.uiMinimapMarker.gameObject.activeSelf);

        // After the loader switches to Port, the Home marker hides and the quest marker shows at
        // its world position on Port.
        MapLoader.Instance.LoadMap(port, false);
        EngineLoop.RunFrames(1);
        Assert.False(plain.uiMapMarker.gameObject.activeSelf);
        Assert.True(quest.uiMapMarker.gameObject.activeSelf);
        Assert.Equal(new Vector2(10, 10), quest.uiMapMarker.anchoredPosition);

        // At the map's corner the window stops at the edge; a tracked marker is measured from the
        // centre and kept inside the rim (radius 50 - 15).
        player.position = new Vector3(100, 200);
        MarkerController.Instance.TrackMark(plain.marker);
        EngineLoop.RunFrames(1);
        Assert.Equal(new Rect(0, 0, 0.5f, 0.25f), minimap.uvRect);
        Assert.Equal(new Vector2(0, 35), plain.uiMinimapMarker.anchoredPosition);
    }

    [Fact]
    public void DragMovesTheMapWithThePointerAndScrollZoomsWithinLimits()
    {
        RectTransform map = null;
        DraggableMap drag = null;
        MapZoom zoom = null;
        EngineLoop.Deferred(() =>
        {
            map = Node(null);
            drag = Set(map.gameObject.AddComponent<DraggableMap>(), "rectTransform", map);
            zoom = Set(map.gameObject.AddComponent<MapZoom>(), "rectTransform", map);
        });
        // Each event sets the position and uses x as the vertical scroll amount, so At(scroll, 0)
        // scrolls by scroll.
        PointerEventData At(float x, float y) => new PointerEventData(null) { position = new Vector2(x, y), scrollDelta = new Vector2(0, x) };

        drag.OnPointerDown(At(10, 10));
        // The map moves by the pointer's change since the last event, (5, 20); dragging again to
        // the same point moves it no further.
        drag.OnDrag(At(15, 30));
        Assert.Equal(new Vector3(5, 20, 0), map.localPosition);
        drag.OnDrag(At(15, 30));
        Assert.Equal(new Vector3(5, 20, 0), map.localPosition);

        // Scroll 1 zooms from 1 to 1.1, scroll 20 stops at the upper limit 2, and scroll -30 stops
        // at the lower limit 0.5.
        foreach ((float scroll, float scale) in new[] { (1f, 1.1f), (20f, 2f), (-30f, 0.5f) })
        {
            zoom.OnScroll(At(scroll, 0));
            Assert.Equal(scale, map.localScale.x, 4);
        }
    }
}
