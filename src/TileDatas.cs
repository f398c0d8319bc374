/*
 * Asset grouping tiles with audio clips, a floor type and a minimap colour.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

[CreateAssetMenu(fileName = "NewTileData", menuName = "Tile/TileData")]
public class TileDatas : ScriptableObject
{
    public TileBase[] tiles;
    public AudioClip[] clip;
    public FloorType floorType;
    public Color minimapColor;
}
