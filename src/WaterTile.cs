/*
 * Tilemap tile asset carrying a water depth from 0 to 1, defaulting to 1.
 */
using UnityEngine;

[CreateAssetMenu]
public class WaterTile : UnityEngine.Tilemaps.Tile
{
    [Range(0f, 1f)] public float depth = 1f;
}
