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
    // Falls back to the PlayerController's transform.
    [SerializeField] private Transform player;
    // Fog cells whose centre is within this world distance of the player are uncovered.
    [SerializeField] private float revealRadius = 6f;
    [SerializeField] private Color fogColor = Color.black;

    private Texture2D fogTexture;
    private bool fogChanged;

    private MapLoader subscribedLoader;

    private void OnEnable()
    {
        Subscribe();
    }

    private void Start()
    {
        // MapLoader may come up after this object was enabled.
        Subscribe();
    }

    private void OnDisable()
    {
        if (subscribedLoader != null)
        {
            subscribedLoader.onMapLoad -= OnMapLoad;
        }
        subscribedLoader = null;
    }

    private void Subscribe()
    {
        if (subscribedLoader != null || MapLoader.Instance == null)
        {
            return;
        }
        subscribedLoader = MapLoader.Instance;
        subscribedLoader.onMapLoad += OnMapLoad;
    }

    private void Update()
    {
        if (RevealAroundPlayer())
        {
            fogChanged = true;
        }

        // The open map screen follows the fog of the map the player walks on.
        if (fogChanged && fogImage != null && fogImage.gameObject.activeInHierarchy && MapLoader.Instance != null
            && MapLoader.Instance.SelectedMap == MapLoader.Instance.CurrentMap)
        {
            SetFog();
        }
    }

    private void OnMapLoad(bool currentMap)
    {
        SetFog();
    }

    /// <summary>
    /// Uncovers the cells around the player on the current map; true if any cell was uncovered.
    /// Nothing happens off the map's world rectangle or without a current map.
    /// </summary>
    public bool RevealAroundPlayer()
    {
        Transform target = GetPlayer();
        MapLoader loader = MapLoader.Instance;
        if (target == null || loader == null || loader.CurrentMap == null)
        {
            return false;
        }

        MapData map = loader.CurrentMap;
        FogOfWarData fog = GetFog(map);
        if (fog == null || fog.width <= 0 || fog.height <= 0)
        {
            return false;
        }

        Vector2 min = map.worldMin;
        Vector2 max = map.worldMax;
        Vector3 position = target.position;
        if (position.x < min.x || position.x > max.x || position.y < min.y || position.y > max.y)
        {
            return false;
        }

        float cellWidth = (max.x - min.x) / fog.width;
        float cellHeight = (max.y - min.y) / fog.height;
        if (cellWidth <= 0f || cellHeight <= 0f)
        {
            return false;
        }

        int fromX = (int)System.Math.Floor((position.x - revealRadius - min.x) / cellWidth);
        int toX = (int)System.Math.Floor((position.x + revealRadius - min.x) / cellWidth);
        int fromY = (int)System.Math.Floor((position.y - revealRadius - min.y) / cellHeight);
        int toY = (int)System.Math.Floor((position.y + revealRadius - min.y) / cellHeight);

        bool changed = false;
        for (int x = System.Math.Max(fromX, 0); x <= System.Math.Min(toX, fog.width - 1); x++)
        {
            for (int y = System.Math.Max(fromY, 0); y <= System.Math.Min(toY, fog.height - 1); y++)
            {
                float centerX = min.x + (x + 0.5f) * cellWidth;
                float centerY = min.y + (y + 0.5f) * cellHeight;
                float dx = centerX - position.x;
                float dy = centerY - position.y;
                // The player's own cell is always uncovered, even with a small radius.
                bool inside = dx * dx + dy * dy <= revealRadius * revealRadius
                    || (System.Math.Abs(dx) <= cellWidth / 2f && System.Math.Abs(dy) <= cellHeight / 2f);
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
        fogChanged = false;
        if (fogImage == null)
        {
            return;
        }

        MapLoader loader = MapLoader.Instance;
        MapData map = loader != null ? loader.SelectedMap : null;
        FogOfWarData fog = map != null ? GetFog(map) : null;
        if (fog == null || fog.width <= 0 || fog.height <= 0)
        {
            fogImage.texture = null;
            return;
        }

        if (fogTexture == null || fogTexture.width != fog.width || fogTexture.height != fog.height)
        {
            fogTexture = new Texture2D(fog.width, fog.height, TextureFormat.RGBA32, false);
            fogTexture.filterMode = FilterMode.Point;
            fogTexture.wrapMode = TextureWrapMode.Clamp;
        }

        Color clear = new Color(0f, 0f, 0f, 0f);
        Color[] pixels = new Color[fog.width * fog.height];
        for (int y = 0; y < fog.height; y++)
        {
            for (int x = 0; x < fog.width; x++)
            {
                pixels[y * fog.width + x] = fog.IsRevealed(x, y) ? clear : fogColor;
            }
        }
        fogTexture.SetPixels(pixels);
        fogTexture.Apply();

        fogImage.texture = fogTexture;
    }

    // The map's fog; a map saved without one gets a covered grid of a quarter of its texture size.
    private FogOfWarData GetFog(MapData map)
    {
        SaveMapData data = MapLoader.Instance.GetDataFromMap(map);
        if (data == null)
        {
            return null;
        }

        if (data.FogOfWar == null && map.mapTexture != null)
        {
            data.FogOfWar = new FogOfWarData(width: map.mapTexture.width / 4, height: map.mapTexture.height / 4);
        }
        return data.FogOfWar;
    }

    private Transform GetPlayer()
    {
        if (player == null && PlayerController.Instance != null)
        {
            player = PlayerController.Instance.transform;
        }
        return player;
    }
}
