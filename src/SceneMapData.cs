/*
 * Inspector-filled bundle of a scene's map asset, tilemaps, base tile data, camera bounds
 * collider, grid manager, volume profile, battle background and water material.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Tilemaps;

public class SceneMapData : MonoBehaviour
{
    [Header("Main")]
    public MapData mapData;

    [Header("Map")]
    public TilemapData[] groundTilemaps;
    public Tilemap[] objectsTilemaps;
    public TilemapData overlayMap;

    public TileDatas baseTileData;
    public PolygonCollider2D cameraCollider;
    public GridManager gridManager;
    public VolumeProfile SceneVolume;

    public Sprite battleBackgroundSprite;


    [Header("Water")]
    public Material waterMaterial;
}
