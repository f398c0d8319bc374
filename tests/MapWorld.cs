using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using static GameTest;

public static class MapWorld
{
    // Runs a [ContextMenu] item as the editor does, private or not.
    public static void Menu(object target, string item) =>
        target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Single(m => m.GetCustomAttributesData().Any(a => a.AttributeType == typeof(ContextMenu) && (string)a.ConstructorArguments[0].Value == item))
            .Invoke(target, null);

    /// <summary>The game root's map part: the loader, the minimap with its follower and the marker controller.</summary>
    public static RawImage AddMaps(GameObject root, MapDatabase maps, Transform mapRect, GameObject markerPrefab)
    {
        RawImage minimap = Add<RawImage>("Minimap", root.transform);
        MinimapFollower follower = Set(minimap.gameObject.AddComponent<MinimapFollower>(), "minimapImage", minimap);
        Set(root.AddComponent<MapLoader>(), "database", maps, "minimapImage", minimap);
        Set(root.AddComponent<MarkerController>(), "mapRect", mapRect, "minimapRect", minimap.rectTransform, "markerPrefab", markerPrefab, "minimapFollow", follower, "sprtiteDatabase", Asset<MarkerSpriteDatabase>());
        return minimap;
    }

    /// <summary>
    /// A scene map of 5 x 4 ground cells whose objects wall off (2, 0) and (2, 1), and close (4, 3)
    /// in with (3, 3) and (4, 2).
    /// </summary>
    public static void Grid()
    {
        Tile tile = Asset<Tile>();
        EngineLoop.Deferred(() =>
        {
            Tilemap ground = Add<Tilemap>("Ground"), objects = Add<Tilemap>("Objects");
            for (int i = 0; i < 20; i++)
                ground.SetTile(new Vector3Int(i % 5, i / 5, 0), tile);
            foreach (var (x, y) in new[] { (2, 0), (2, 1), (3, 3), (4, 2) })
                objects.SetTile(new Vector3Int(x, y, 0), tile);
            SceneMapData map = Add<SceneMapData>("Map");
            map.groundTilemaps = new[] { ground.gameObject.AddComponent<TilemapData>() };
            map.objectsTilemaps = new[] { objects };
            map.gridManager = Add<GridManager>("Grid");
        });
    }
}
