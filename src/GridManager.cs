using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// The scene's walking grid for NPCs, read from the scene's tilemaps each time it is asked, so
/// tiles changed at run time count at once. A cell is walkable when a ground tilemap has a tile
/// there and no objects tilemap has one. Cells are those of the first ground tilemap.
/// </summary>
public class GridManager : MonoBehaviour
{
    // Falls back to the scene's SceneMapData.
    [SerializeField] private SceneMapData sceneMapData;

    private static readonly Vector3Int[] Directions =
    {
        new Vector3Int(1, 0, 0),
        new Vector3Int(-1, 0, 0),
        new Vector3Int(0, 1, 0),
        new Vector3Int(0, -1, 0)
    };

    public Vector3Int WorldToCell(Vector3 worldPosition)
    {
        Tilemap grid = GetReferenceTilemap();
        if (grid == null)
        {
            return new Vector3Int((int)System.Math.Floor(worldPosition.x), (int)System.Math.Floor(worldPosition.y), 0);
        }
        return grid.WorldToCell(worldPosition);
    }

    /// <summary>
    /// The world position of the centre of a cell.
    /// </summary>
    public Vector3 CellToWorld(Vector3Int cell)
    {
        Tilemap grid = GetReferenceTilemap();
        if (grid == null)
        {
            return new Vector3(cell.x + 0.5f, cell.y + 0.5f, 0f);
        }
        return grid.CellToWorld(cell) + grid.cellSize / 2f;
    }

    public bool IsWalkable(Vector3Int cell)
    {
        SceneMapData data = GetSceneMapData();
        if (data == null)
        {
            return false;
        }

        Vector3 center = CellToWorld(cell);

        bool hasGround = false;
        if (data.groundTilemaps != null)
        {
            foreach (TilemapData ground in data.groundTilemaps)
            {
                if (HasTileAt(ground != null ? ground.GetComponent<Tilemap>() : null, center))
                {
                    hasGround = true;
                    break;
                }
            }
        }
        if (!hasGround)
        {
            return false;
        }

        if (data.objectsTilemaps != null)
        {
            foreach (Tilemap objects in data.objectsTilemaps)
            {
                if (HasTileAt(objects, center))
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// A fresh node for the cell, with its walkable flag.
    /// </summary>
    public Node GetNode(Vector3Int cell)
    {
        return new Node { position = cell, walkable = IsWalkable(cell) };
    }

    public Node GetNode(Vector3 worldPosition)
    {
        return GetNode(WorldToCell(worldPosition));
    }

    /// <summary>
    /// The four cells next to a cell (no diagonals, as the player walks).
    /// </summary>
    public List<Vector3Int> GetNeighbourCells(Vector3Int cell)
    {
        List<Vector3Int> cells = new List<Vector3Int>(Directions.Length);
        foreach (Vector3Int direction in Directions)
        {
            cells.Add(new Vector3Int(cell.x + direction.x, cell.y + direction.y, 0));
        }
        return cells;
    }

    private bool HasTileAt(Tilemap tilemap, Vector3 worldPosition)
    {
        if (tilemap == null)
        {
            return false;
        }
        return tilemap.HasTile(tilemap.WorldToCell(worldPosition));
    }

    private Tilemap GetReferenceTilemap()
    {
        SceneMapData data = GetSceneMapData();
        if (data == null || data.groundTilemaps == null)
        {
            return null;
        }

        foreach (TilemapData ground in data.groundTilemaps)
        {
            if (ground != null)
            {
                Tilemap tilemap = ground.GetComponent<Tilemap>();
                if (tilemap != null)
                {
                    return tilemap;
                }
            }
        }
        return null;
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
