// Stand-in for Unity's UnityEngine.Tilemaps (TileBase, Tile, Tilemap, TilemapCollider2D), not the real engine.
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    public abstract class TileBase : ScriptableObject
    {
    }

    public class Tile : TileBase
    {
    }

    // Real cells; cellBounds is the box around the used cells (as after CompressBounds).
    public sealed class Tilemap : GridLayout
    {
        [SerializeField] private Dictionary<Vector3Int, TileBase> m_Tiles = new Dictionary<Vector3Int, TileBase>();

        public BoundsInt cellBounds
        {
            get
            {
                if (m_Tiles.Count == 0) return new BoundsInt(Vector3Int.zero, Vector3Int.zero);
                Vector3Int min = new Vector3Int(int.MaxValue, int.MaxValue, int.MaxValue);
                Vector3Int max = new Vector3Int(int.MinValue, int.MinValue, int.MinValue);
                foreach (Vector3Int p in m_Tiles.Keys)
                {
                    min = Vector3Int.Min(min, p);
                    max = Vector3Int.Max(max, p);
                }
                return new BoundsInt(min, max - min + Vector3Int.one);
            }
        }

        // A destroyed tile asset reads as no tile.
        public TileBase GetTile(Vector3Int position) => m_Tiles.TryGetValue(position, out TileBase tile) && tile != null ? tile : null;

        public bool HasTile(Vector3Int position) => GetTile(position) != null;

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null) m_Tiles.Remove(position);
            else m_Tiles[position] = tile;
        }
    }

    public class TilemapCollider2D : Collider2D
    {
    }
}
