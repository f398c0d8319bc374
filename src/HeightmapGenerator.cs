/*
 * Builds a grayscale water heightmap from a water tilemap for a water material. Generation samples
 * one pixel per cell across the overlay tilemap's occupied bounds and box-blurs the result into a
 * new texture. It also writes the map's world origin and size into the material so the shader can
 * map world positions onto the texture.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class HeightmapGenerator : MonoBehaviour
{
    public Tilemap heightTilemap;
    public Tilemap overlayTilemap;
    public MapData MapData;
    public Material waterMaterial;
    private SceneMapData sceneMapData;
    public string outputFileName = "WaterHeightmap.png";

    /// <summary>
    /// Nothing happens without a SceneMapData. A stored HeightMapTexture is reused on the scene's
    /// waterMaterial. Otherwise a heightmap is generated onto this component's waterMaterial, and
    /// only that path also sets the origin and size vectors.
    /// </summary>
    void Start()
    {
        sceneMapData = GameObject.FindObjectOfType<SceneMapData>();
        if (sceneMapData != null)
        {
            if (sceneMapData.mapData.HeightMapTexture == null)
            {
                waterMaterial.SetTexture("_HeightMap", GenerateHeightmapWithOffset(heightTilemap, overlayTilemap));
            }
            else
            {
                sceneMapData.waterMaterial.SetTexture("_HeightMap", sceneMapData.mapData.HeightMapTexture);
            }
        }
    }
    public Texture2D GenerateHeightmapWithOffset(Tilemap waterTilemap, Tilemap OverlayTilemap)
    {
        // Bounds come from the overlay tilemap, so pixel (0,0) is the overlay's lowest occupied
        // cell, and water cells outside those bounds are never sampled.
        BoundsInt bounds = MapGenerator.GetTrueBounds(OverlayTilemap);

        int width = bounds.size.x;
        int height = bounds.size.y;

        // Create a texture with proper dimensions (NO padding)
        Texture2D heightmap = new Texture2D(width, height, TextureFormat.RGBAHalf, false);
        heightmap.filterMode = FilterMode.Bilinear; // Smooth interpolation
        heightmap.wrapMode = TextureWrapMode.Clamp;

        for (int x = bounds.xMin; x < bounds.xMax; x++)
        {
            for (int y = bounds.yMin; y < bounds.yMax; y++)
            {
                Vector3Int tilePos = new Vector3Int(x, y, 0);
                TileBase tile = waterTilemap.GetTile(tilePos);

                float heightValue = 0.15f; // Default height for non-water tiles
                WaterTile waterTile;

                // Depth 0.3 gives 0.7, while empty cells and non-water tiles keep 0.15; all four
                // channels hold the same value.
                if (tile is WaterTile)
                {
                    waterTile = (WaterTile)tile;
                    // Reverse the value: less depth = higher value, etc.
                    heightValue = 1 - waterTile.depth;
                }

                // Cell (xMin, yMin) lands on pixel (0,0); with xMin = -5, cell x = -3 writes to
                // column 2.
                int texX = x - bounds.xMin;
                int texY = y - bounds.yMin;

                // Set the pixel with calculated height
                heightmap.SetPixel(texX, texY, new Color(heightValue, heightValue, heightValue, heightValue));
            }
        }

        heightmap.Apply();
        Texture2D unblurred = heightmap;
        heightmap = BlurTexture(heightmap);
        // The blur returns a new texture, so the unblurred one is released here.
        Destroy(unblurred);
        // Pass the height data to the material
        Vector2 worldPosition = OverlayTilemap.CellToWorld(bounds.min);
        // This spans from the min corner to bounds.max, the corner past the last cell. With unit
        // cells at origin (0,0) and size (10,8), the vector is (10,8).
        Vector2 mapSize = (Vector2)OverlayTilemap.CellToWorld(bounds.max) - worldPosition;

        waterMaterial.SetVector("_HeightMapOrigin", worldPosition);
        waterMaterial.SetVector("_HeightMapSize", mapSize);

        return heightmap;
    }
    public Texture2D GenerateHeightmap()
    {
        return GenerateHeightmapWithOffset(heightTilemap, overlayTilemap);
    }
    /// <summary>
    /// Box blur into a new texture of the same size and format: each pixel becomes the mean of a
    /// (2·radius+1)² window, which is 25 samples at the default radius.
    /// </summary>
    private Texture2D BlurTexture(Texture2D source, int radius = 2)
    {
        int w = source.width, h = source.height;
        Texture2D result = new Texture2D(w, h, source.format, false);

        for (int x = 0; x < w; x++)
        {
            for (int y = 0; y < h; y++)
            {
                Color sum = Color.black;
                int count = 0;
                for (int dx = -radius; dx <= radius; dx++)
                {
                    for (int dy = -radius; dy <= radius; dy++)
                    {
                        // Edge clamping keeps count at 25 and weights border pixels more: at
                        // corner (0,0), that pixel is counted 9 times.
                        int ix = Mathf.Clamp(x + dx, 0, w - 1);
                        int iy = Mathf.Clamp(y + dy, 0, h - 1);
                        sum += source.GetPixel(ix, iy);
                        count++;
                    }
                }
                result.SetPixel(x, y, sum / count);
            }
        }
        result.filterMode = FilterMode.Bilinear;
        result.wrapMode = TextureWrapMode.Clamp;
        result.Apply();
        return result;
    }
}
