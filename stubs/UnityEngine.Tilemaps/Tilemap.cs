// Stand-in for Unity's UnityEngine.Tilemaps (TileBase, Tile, Tilemap, TilemapCollider2D), not the real engine.
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    public abstract class TileBase : ScriptableObject
    {
    }

    public class Tile : TileBase
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    // Real cells; cellBounds is the box around the used cells (as after CompressBounds).
    public sealed class Tilemap : GridLayout
    {
        [SerializeField] private Dictionary<Vector3Int, TileBase> m_Tiles = new Dictionary<Vector3Int, TileBase>();
        private BoundsInt? _bounds;

        public BoundsInt cellBounds
        {
            get
            {
                if (_bounds == null)
                {
                    if (m_Tiles.Count == 0)
                    {
                        _bounds = new BoundsInt(Vector3Int.zero, Vector3Int.zero);
                    }
                    else
                    {
                        Vector3Int min = new Vector3Int(int.MaxValue, int.MaxValue, int.MaxValue);
                        Vector3Int max = new Vector3Int(int.MinValue, int.MinValue, int.MinValue);
                        foreach (Vector3Int p in m_Tiles.Keys)
                        {
                            min = Vector3Int.Min(min, p);
                            max = Vector3Int.Max(max, p);
                        }
                        _bounds = new BoundsInt(min, max - min + Vector3Int.one);
                    }
                }
                return _bounds.Value;
            }
        }

        public Vector3Int origin => cellBounds.position;
        public Vector3Int size => cellBounds.size;

        public TileBase GetTile(Vector3Int position)
        {
            if (m_Tiles.TryGetValue(position, out TileBase tile) && tile != null) return tile;
            return null;
        }

        public T GetTile<T>(Vector3Int position) where T : TileBase => GetTile(position) as T;

        public bool HasTile(Vector3Int position) => GetTile(position) != null;

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null) m_Tiles.Remove(position);
            else m_Tiles[position] = tile;
            _bounds = null;
        }

        public void ClearAllTiles()
        {
            m_Tiles.Clear();
            _bounds = null;
        }

        public void CompressBounds() { }
    }

    public class TilemapCollider2D : Collider2D
    {
    }
}
