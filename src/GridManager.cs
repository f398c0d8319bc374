using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// The scene's walking grid for NPCs, read from the scene's tilemaps each time it is asked, so
/// tiles changed at run time count at once. A cell is walkable when a ground tilemap has a tile
/// there and no objects tilemap has one. Cells are those of the first ground tilemap.
/// </summary>
public class GridManager : MonoBehaviour
{
    private static readonly Vector3Int[] Directions =
    {
        new Vector3Int(1, 0, 0),
        new Vector3Int(-1, 0, 0),
        new Vector3Int(0, 1, 0),
        new Vector3Int(0, -1, 0)
    };

    private SceneMapData sceneMapData;

    private Vector3Int WorldToCell(Vector3 worldPosition)
    {
        return GetReferenceTilemap().WorldToCell(worldPosition);
    }

    // The world position of the centre of a cell.
    public Vector3 CellToWorld(Vector3Int cell)
    {
        Tilemap grid = GetReferenceTilemap();
        return grid.CellToWorld(cell) + grid.cellSize / 2f;
    }

    // A fresh node for the cell, with its walkable flag.
    public Node GetNode(Vector3Int cell)
    {
        return new Node { position = cell, walkable = IsWalkable(cell) };
    }

    public Node GetNode(Vector3 worldPosition)
    {
        return GetNode(WorldToCell(worldPosition));
    }

    // The four cells next to a cell (no diagonals, as the player walks).
    public IEnumerable<Vector3Int> GetNeighbourCells(Vector3Int cell)
    {
        return Directions.Select(direction => cell + direction);
    }

    private bool IsWalkable(Vector3Int cell)
    {
        Vector3 center = CellToWorld(cell);
        SceneMapData data = GetSceneMapData();
        return data.groundTilemaps.Any(ground => HasTileAt(ground.GetComponent<Tilemap>(), center))
            && !data.objectsTilemaps.Any(objects => HasTileAt(objects, center));
    }

    private static bool HasTileAt(Tilemap tilemap, Vector3 worldPosition)
    {
        return tilemap.HasTile(tilemap.WorldToCell(worldPosition));
    }

    private Tilemap GetReferenceTilemap()
    {
        return GetSceneMapData().groundTilemaps[0].GetComponent<Tilemap>();
    }

    private SceneMapData GetSceneMapData()
    {
        if (sceneMapData == null)
        {
            sceneMapData = FindObjectOfType<SceneMapData>();
        }
        return sceneMapData;
    }
}
