/*
 * Copies every non-empty tile of a template tilemap onto a target tilemap at the same cells and
 * remembers those cells. RemoveCopiedTiles can later clear exactly that footprint from the target.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using System;
using System.Collections.Generic;

[Serializable]
public class TilemapCopier
{
    [Header("Tilemaps")]
    public Tilemap templateMap;
    public Tilemap targetMap;

    private List<Vector3Int> copiedPositions = new List<Vector3Int>();
    public int copiedCount => copiedPositions.Count;

    public void CopyTiles()
    {
        if (templateMap == null || targetMap == null)
        {
            Debug.LogWarning("TilemapCopier: не назначены тайлмапы!");
            return;
        }

        // Each copy forgets the earlier positions, so only the latest copy's footprint can be
        // removed.
        copiedPositions.Clear();

        foreach (var pos in templateMap.cellBounds.allPositionsWithin)
        {
            TileBase tile = templateMap.GetTile(pos);
            if (tile != null)
            {
                targetMap.SetTile(pos, tile);
                copiedPositions.Add(pos);
            }
        }

        Debug.Log($"TilemapCopier: скопировано {copiedPositions.Count} тайлов из шаблона.");
    }

    public void RemoveCopiedTiles()
    {
        if (targetMap == null)
        {
            Debug.LogWarning("TilemapCopier: не назначен целевой тайлмап!");
            return;
        }

        int removed = 0;

        // Only cells that still hold a tile are counted, and the list is cleared afterwards, so a
        // second call removes nothing.
        foreach (var pos in copiedPositions)
        {
            if (targetMap.GetTile(pos) != null)
            {
                targetMap.SetTile(pos, null);
                removed++;
            }
        }

        copiedPositions.Clear();

        Debug.Log($"TilemapCopier: удалено {removed} тайлов, скопированных из шаблона.");
    }
}
