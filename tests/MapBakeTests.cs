/*
 * Checks map baking from tilemaps: the generator's context-menu command renders overlay, ground
 * and object layers into a minimap texture on the map asset and writes it as a PNG, while the
 * heightmap generator turns water tile depths into a blurred height texture bound to the water
 * material, or binds a texture the map already stores.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

public class MapBakeTests : GameTest
{
    private static TileDatas Data(Color color, params TileBase[] tiles)
    {
        TileDatas data = Asset<TileDatas>();
        data.minimapColor = color;
        data.tiles = tiles;
        return data;
    }

    private static TilemapData Layer(string name) =>
        new GameObject(name, typeof(Tilemap), typeof(TilemapCollider2D), typeof(TilemapData)).GetComponent<TilemapData>();

    private static void Near(Color expected, Color actual) => Assert.True(expected == actual, $"{expected} != {actual}");

    [Fact]
    public void GenerateBakesTheTilemapsIntoTheMapAssetAndAPng()
    {
        Tile floor = Asset<Tile>(), grass = Asset<Tile>();
        Color sea = new Color(0.2f, 0.4f, 0.6f), meadow = new Color(0.5f, 0.5f, 0.5f);
        TileDatas seaData = Data(sea);
        MapData map = Asset<MapData>();
        map.mapName = "Isle";
        Texture2D rock = new Texture2D(2, 1);
        rock.SetPixel(0, 0, Color.red);
        MapGenerator generator = null;
        EngineLoop.Deferred(() =>
        {
            TilemapData overlay = Layer("Overlay"), ground = Layer("Ground");
            Set(overlay, "tileDatas", new List<TileDatas> { Data(Color.white, floor) });
            // Only the ground layer sets floor 2, which decides how far its colour is darkened
            // below.
            Set(ground, "tileDatas", new List<TileDatas> { Data(meadow, grass) }, "floor", 2);
            for (int x = 0; x < 4; x++)
                for (int y = 0; y < 3; y++)
                    overlay.GetComponent<Tilemap>().SetTile(new Vector3Int(x, y, 0), floor);
            ground.GetComponent<Tilemap>().SetTile(new Vector3Int(1, 1, 0), grass);
            Tilemap objects = Add<Tilemap>("Objects");
            ObjectTile stone = Add<ObjectTile>("Rock");
            stone.transform.SetParent(objects.transform);
            // The rock sits at x 3.5 with a 2 by 1 sprite whose left pixel is red and whose right
            // pixel is left unset.
            stone.transform.position = new Vector3(3.5f, 1.5f);
            stone.SpriteOnMinimap = Sprite.Create(rock, new Rect(0, 0, 2, 1), Vector2.zero);
            SceneMapData scene = Add<SceneMapData>("SceneMap");
            scene.overlayMap = overlay;
            scene.groundTilemaps = new[] { ground };
            scene.objectsTilemaps = new[] { objects };
            scene.baseTileData = seaData;
            generator = Add<MapGenerator>("Generator");
            Set(generator, "mapDataAsset", map, "sceneMapData", scene);
        });

        // The editor's working folder is the project; the PNG goes under its Assets/Resources/Maps.
        string project = Application.persistentDataPath, cwd = Directory.GetCurrentDirectory();
        // Switching the working folder to the test's temporary data folder makes the relative PNG
        // path land there, deleted on Dispose; finally puts the old folder back even if generation
        // throws.
        Directory.SetCurrentDirectory(project);
        try { MapWorld.Menu(generator, "Generate"); }
        finally { Directory.SetCurrentDirectory(cwd); }

        Texture2D texture = map.mapTexture;
        // The texture takes the overlay's 4 by 3 cells, one pixel per cell.
        Assert.Equal((4, 3), (texture.width, texture.height));
        float step = 1f / 17f;
        // Colours are darkened by 1/17 per step: the sea fills the empty corner one step down, and
        // the meadow cell on floor 2 two steps down.
        Near(new Color(0.2f - step, 0.4f - step, 0.6f - step), texture.GetPixel(0, 0));
        Near(new Color(0.5f - 2 * step, 0.5f - 2 * step, 0.5f - 2 * step), texture.GetPixel(1, 1));
        // The rock's red left pixel lands on cell (2, 1), while (3, 1) comes out the same as the
        // sea corner.
        Near(Color.red, texture.GetPixel(2, 1));
        Near(texture.GetPixel(0, 0), texture.GetPixel(3, 1));
        Assert.Equal(Vector2.zero, map.worldMin);
        Assert.Equal(new Vector2(4, 3), map.worldMax);
        Assert.Equal(sea, map.BackGroundColor);

        byte[] png = File.ReadAllBytes(Path.Combine(project, "Assets/Resources/Maps/Isle.png"));
        // PNG layout: the 8-byte signature, the first chunk type IHDR at offset 12 with big-endian
        // width and height ending at bytes 19 and 23, and the last chunk type IEND sitting 8 bytes
        // from the end, before its CRC.
        Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10 }, png.Take(8));
        Assert.Equal("IHDR", Encoding.ASCII.GetString(png, 12, 4));
        Assert.Equal((4, 3), (png[19], png[23]));
        Assert.Equal("IEND", Encoding.ASCII.GetString(png, png.Length - 8, 4));
    }

    /// <summary>
    /// Lays a 5-cell land overlay at (10, 20) and a height tilemap with deep water of depth 0.2 at
    /// x 0 and land at x 1, then runs one frame for the generator to act.
    /// </summary>
    private static Material Water(MapData map)
    {
        Material water = new Material();
        WaterTile deep = Asset<WaterTile>();
        deep.depth = 0.2f;
        Tile land = Asset<Tile>();
        EngineLoop.Deferred(() =>
        {
            Tilemap overlay = Add<Tilemap>("Overlay"), height = Add<Tilemap>("Water");
            overlay.transform.position = new Vector3(10, 20);
            for (int x = 0; x < 5; x++)
                overlay.SetTile(new Vector3Int(x, 0, 0), land);
            height.SetTile(Vector3Int.zero, deep);
            height.SetTile(new Vector3Int(1, 0, 0), land);
            SceneMapData scene = Add<SceneMapData>("SceneMap");
            scene.mapData = map;
            scene.waterMaterial = water;
            HeightmapGenerator generator = Add<HeightmapGenerator>("Heightmap");
            generator.heightTilemap = height;
            generator.overlayTilemap = overlay;
            generator.waterMaterial = water;
        });
        EngineLoop.RunFrames(1);
        return water;
    }

    [Fact]
    public void StartBakesWaterDepthBlursItAndSetsTheMaterial()
    {
        Material water = Water(Asset<MapData>());

        // Water reads 1 - depth, the rest 0.15, each pixel the mean of a 5x5 box clamped at the edges.
        Texture2D baked = Assert.IsType<Texture2D>(water.GetTexture("_HeightMap"));
        // Worked: water is 0.8 and land 0.15; x 0 averages clamped columns 0, 0, 0, 1, 2 to (3 ×
        // 0.8 + 2 × 0.15) / 5 = 0.54, x 2 spans 0 to 4 for 1.4 / 5 = 0.28, and x 4 sees only land.
        Assert.Equal(new[] { 0.54, 0.28, 0.15 }, new[] { 0, 2, 4 }.Select(x => System.Math.Round(baked.GetPixel(x, 0).r, 4)));
        Assert.Equal(TextureFormat.RGBAHalf, baked.format);
        // The origin comes from the overlay's position and the size from its 5 by 1 cells.
        Assert.Equal(new Vector4(10, 20, 0, 0), water.GetVector("_HeightMapOrigin"));
        Assert.Equal(new Vector4(5, 1, 0, 0), water.GetVector("_HeightMapSize"));
    }

    [Fact]
    public void AStoredHeightMapIsBoundWithoutBaking()
    {
        MapData map = Asset<MapData>();
        map.HeightMapTexture = new Texture2D(1, 1);
        Material water = Water(map);

        // A texture already on the map asset is bound as it is, and no origin is written.
        Assert.Same(map.HeightMapTexture, water.GetTexture("_HeightMap"));
        Assert.False(water.HasProperty("_HeightMapOrigin"));
    }
}
