/*
 * Renders the scene's tilemaps into a minimap texture and records the map's world extents.
 * GenerateMinimap runs from the context menu. It refreshes tilemap data, colors one pixel per
 * overlay cell from the ground tilemaps darkened by floor level, and stamps object sprites on top.
 * It then stores a copy in the MapData asset, writes a PNG under Assets/Resources/Maps and raises
 * onMapGenerated. HeightmapGenerator shares GetTrueBounds, so both textures cover the same cells.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Tilemaps;

public class MapGenerator : Singleton<MapGenerator>
{
    [SerializeField] private MapData mapDataAsset;
    [SerializeField] private SceneMapData sceneMapData;

    public Color backMapColor { get =>  sceneMapData.baseTileData.minimapColor; }
    public event Action<Color> onMapGenerated;
    [ContextMenu("Generate")]
    bool GenerateMinimap()
    {
        // Returns false only when no SceneMapData is assigned; every other path returns true.
        if(sceneMapData == null) return false;

        Tilemap overlayMap = sceneMapData.overlayMap.GetComponent<Tilemap>();

        BoundsInt bounds = GetTrueBounds(overlayMap);
        Texture2D texture = new Texture2D(bounds.size.x, bounds.size.y);

        // update data on tilemaps
        foreach (var groundMap in sceneMapData.groundTilemaps)
        {
            // Refreshed before any GetTileData lookup, so the passes below read current tile data.
            groundMap.UpdateData();
        }
        sceneMapData.overlayMap.UpdateData();

        // Handle the overlay tilemap
        for (int x = bounds.xMin; x < bounds.xMax; x++)
        {
            for (int y = bounds.yMin; y < bounds.yMax; y++)
            {
                Vector3Int tilePos = new Vector3Int(x, y, 0);
                Vector3 tileWorldPos = overlayMap.CellToWorld(tilePos) + overlayMap.cellSize / 2;

                TileDatas overlayTile = null;
                if (sceneMapData.overlayMap.GetTileData(tileWorldPos))
                {
                    overlayTile = sceneMapData.overlayMap.GetTileData(tileWorldPos);
                }

                if(overlayTile != null)
                {
                    texture.SetPixel(x - bounds.xMin, y - bounds.yMin, overlayTile.minimapColor);
                }
            }
        }

        // This pass writes an opaque color to every pixel in the bounds.
        for (int x = bounds.xMin; x < bounds.xMax; x++)
        {
            for (int y = bounds.yMin; y < bounds.yMax; y++)
            {
                Vector3Int tilePos = new Vector3Int(x, y, 0);
                Vector3 tileWorldPos = overlayMap.GetComponent<Tilemap>().CellToWorld(tilePos) + overlayMap.cellSize / 2;

                // Determine the material of the tile
                TileDatas materialName = sceneMapData.baseTileData; // Default material
                int tileFloor = 1 ; // Default floor level

                // Every ground tilemap is checked in array order, and a later match replaces an
                // earlier one, so the last tilemap with data at this point sets both the material
                // and the floor.
                for (int i = 0; i < sceneMapData.groundTilemaps.Length; i++)
                {
                    if (sceneMapData.groundTilemaps[i].GetTileData(tileWorldPos))
                    {
                        materialName = sceneMapData.groundTilemaps[i].GetTileData(tileWorldPos);
                        tileFloor = sceneMapData.groundTilemaps[i].GetFloor();  // Get the floor level
                    }
                }
                // according to the material name to decide the pixel color (depend on the floor level, subtract some pixel colors)
                Color pixelColor = materialName.minimapColor;
                // Floor 1, the default, subtracts about 0.059 per channel, and floor 2 takes a
                // channel of 0.5 to about 0.382. Results below zero clamp to 0, and alpha stays 1.
                float subtraction = 0.0588235294f * tileFloor;  // Calculate subtraction based on the floor level
                Color finalColor = new Color(
                Mathf.Clamp01(pixelColor.r - subtraction), 
                Mathf.Clamp01(pixelColor.g - subtraction), 
                Mathf.Clamp01(pixelColor.b - subtraction), 
                1
                );
                texture.SetPixel(x - bounds.xMin, y - bounds.yMin, finalColor);
            }
        }

        // Collect all objects from child tilemaps and sort by Y position
        List<ObjectTile> children = new List<ObjectTile>();
        for (int i = 0; i < sceneMapData.objectsTilemaps.Length; i++)
        {
            for (int t = 0; t < sceneMapData.objectsTilemaps[i].transform.childCount; t++)
            {
                if (sceneMapData.objectsTilemaps[i].transform.GetChild(t).TryGetComponent<ObjectTile>(out ObjectTile tile))
                {
                    children.Add(tile);
                }
            }
        }
        
        // Sort objects by Y position in descending order (higher Y = further back)
        children = children.OrderByDescending(obj => obj.transform.position.y).ToList();
        
        // Draw sorted objects
        for (int i = 0; i < children.Count; i++)
        {
            // The position is shifted by (-1.5, -0.5) world units before conversion, and the
            // resulting cell is where the sprite's lower-left pixel goes.
            Vector3Int pos = overlayMap.WorldToCell(new Vector3(children[i].transform.position.x - 1.5f, children[i].transform.position.y - 0.5f, 0));
            // Sorting by descending Y draws lower objects last, so where sprites overlap, the one
            // nearer the bottom ends up on top.
            DrawSpriteOnTexture(texture, children[i].SpriteOnMinimap.texture, pos.x - bounds.xMin, pos.y - bounds.yMin);
        }

        texture.filterMode = FilterMode.Point;
        texture.wrapMode = TextureWrapMode.Clamp;
        texture.Apply();

        Vector2 worldMin = overlayMap.CellToWorld(bounds.min);
        Vector2 worldMax = overlayMap.CellToWorld(bounds.max);
        
        // Save map data into data asset
        if (mapDataAsset!= null )
        {
            mapDataAsset.worldMin = worldMin;
            mapDataAsset.worldMax = worldMax;
            mapDataAsset.BackGroundColor = backMapColor;

            // The asset gets a separate RGBA32 copy of the same pixels, while the PNG below is
            // encoded from the working texture.
            Texture2D copy = new Texture2D(texture.width, texture.height, TextureFormat.RGBA32, false);
            copy.SetPixels(texture.GetPixels());
            copy.filterMode = FilterMode.Point;
            copy.wrapMode = TextureWrapMode.Clamp;
            copy.Apply();

            mapDataAsset.mapTexture = copy;

            string folderPath = "Assets/Resources/Maps";

            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            string path = folderPath + "/"+ mapDataAsset.mapName + ".png";
            byte[] bytes = texture.EncodeToPNG();
            File.WriteAllBytes(path, bytes);
            Debug.Log("PNG saved to: " + path);
        }

        // Raised even when no MapData asset is assigned, passing the base tile's minimap color.
        onMapGenerated?.Invoke(sceneMapData.baseTileData.minimapColor);
        return true;
    }

    /// <summary>
    /// Shrinks cellBounds to the cells that hold a tile. Min and max are inclusive positions, hence
    /// the +1: tiles at x = 2 and x = 5 give xMin 2 and size 4. With no tiles, min and max keep
    /// their starting extremes.
    /// </summary>
    public static BoundsInt GetTrueBounds(Tilemap tilemap)
    {
        Vector3Int min = new Vector3Int(int.MaxValue, int.MaxValue, 0);
        Vector3Int max = new Vector3Int(int.MinValue, int.MinValue, 0);

        foreach (var pos in tilemap.cellBounds.allPositionsWithin)
        {
            if (tilemap.HasTile(pos))
            {
                min = Vector3Int.Min(min, pos);
                max = Vector3Int.Max(max, pos);
            }
        }

        return new BoundsInt(min, max - min + Vector3Int.one);
    }

    /// <summary>
    /// Copies the source onto the target with its lower-left at (startX, startY), skipping pixels
    /// with alpha of 0.01 or less. Semi-transparent pixels replace the target pixel rather than
    /// blending with it.
    /// </summary>
    void DrawSpriteOnTexture(Texture2D targetTex, Texture2D sourceTex, int startX, int startY)
    {
        for (int x = 0; x < sourceTex.width; x++)
        {
            for (int y = 0; y < sourceTex.height; y++)
            {
                Color pixel = sourceTex.GetPixel(x, y);
                if (pixel.a > 0.01f) // if not transparent
                {
                    targetTex.SetPixel(startX + x, startY + y, pixel);
                }
            }
        }
    }
}
