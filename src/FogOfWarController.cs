using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Uncovers the fog of the current map around the player (kept in that map's SaveMapData.FogOfWar)
/// and draws the fog of the map shown on the map screen into a RawImage over the map image.
/// </summary>
public class FogOfWarController : Singleton<FogOfWarController>
{
    // A RawImage over the map screen's map image, stretched to the same rectangle.
    [SerializeField] private RawImage fogImage;
    // Fog cells whose centre is within this world distance of the player are uncovered.
    [SerializeField] private float revealRadius = 6f;
    [SerializeField] private Color fogColor = Color.black;

    private Texture2D fogTexture;

    private void OnEnable()
    {
        MapLoader.Instance.onMapLoad += OnMapLoad;
    }

    private void OnDisable()
    {
        MapLoader.Instance.onMapLoad -= OnMapLoad;
    }

    private void Update()
    {
        // The open map screen follows the fog of the map the player walks on.
        if (RevealAroundPlayer() && fogImage.gameObject.activeInHierarchy
            && MapLoader.Instance.SelectedMap == MapLoader.Instance.CurrentMap)
        {
            SetFog();
        }
    }

    private void OnMapLoad(bool currentMap)
    {
        SetFog();
    }

    // Uncovers the cells around the player on the current map; true if any cell was uncovered.
    // Nothing happens off the map's world rectangle or without a current map.
    private bool RevealAroundPlayer()
    {
        MapData map = MapLoader.Instance.CurrentMap;
        if (map == null)
        {
            return false;
        }

        FogOfWarData fog = MapLoader.Instance.GetDataFromMap(map).FogOfWar;
        Vector2 min = map.worldMin;
        Vector2 max = map.worldMax;
        Vector3 position = PlayerController.Instance.transform.position;
        if (position.x < min.x || position.x > max.x || position.y < min.y || position.y > max.y)
        {
            return false;
        }

        float cellWidth = (max.x - min.x) / fog.width;
        float cellHeight = (max.y - min.y) / fog.height;
        int fromX = Mathf.FloorToInt((position.x - revealRadius - min.x) / cellWidth);
        int toX = Mathf.FloorToInt((position.x + revealRadius - min.x) / cellWidth);
        int fromY = Mathf.FloorToInt((position.y - revealRadius - min.y) / cellHeight);
        int toY = Mathf.FloorToInt((position.y + revealRadius - min.y) / cellHeight);

        bool changed = false;
        for (int x = fromX; x <= toX; x++)
        {
            for (int y = fromY; y <= toY; y++)
            {
                float dx = min.x + (x + 0.5f) * cellWidth - position.x;
                float dy = min.y + (y + 0.5f) * cellHeight - position.y;
                // The player's own cell is always uncovered, even with a small radius.
                bool inside = dx * dx + dy * dy <= revealRadius * revealRadius
                    || (Mathf.Abs(dx) <= cellWidth / 2f && Mathf.Abs(dy) <= cellHeight / 2f);
                // Reveal ignores cells off the grid.
                if (inside && fog.Reveal(x, y))
                {
                    changed = true;
                }
            }
        }
        return changed;
    }

    /// <summary>
    /// Draws the fog of the map shown on the map screen (MapLoader.SelectedMap): one pixel per fog
    /// cell, fogColor where covered and transparent where uncovered.
    /// </summary>
    public void SetFog()
    {
        FogOfWarData fog = MapLoader.Instance.GetDataFromMap(MapLoader.Instance.SelectedMap).FogOfWar;
        if (fogTexture == null || fogTexture.width != fog.width || fogTexture.height != fog.height)
        {
            fogTexture = new Texture2D(fog.width, fog.height, TextureFormat.RGBA32, false);
            fogTexture.filterMode = FilterMode.Point;
            fogTexture.wrapMode = TextureWrapMode.Clamp;
        }

        Color clear = new Color(0f, 0f, 0f, 0f);
        Color[] pixels = new Color[fog.width * fog.height];
        for (int i = 0; i < pixels.Length; i++)
        {
            pixels[i] = fog.IsRevealed(i % fog.width, i / fog.width) ? clear : fogColor;
        }
        fogTexture.SetPixels(pixels);
        fogTexture.Apply();

        fogImage.texture = fogTexture;
    }
}
