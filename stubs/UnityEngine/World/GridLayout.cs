// Stand-in for Unity's UnityEngine.GridLayout (rectangle layout only), not the real engine.
namespace UnityEngine
{
    public class GridLayout : Behaviour
    {
        [SerializeField] private Vector3 m_CellSize = new Vector3(1f, 1f, 0f);

        public Vector3 cellSize => m_CellSize;

        // Lower-left corner of the cell, offset by the object's world position.
        public Vector3 CellToWorld(Vector3Int cellPosition)
        {
            Vector3 s = cellSize;
            return transform.position + new Vector3(cellPosition.x * s.x, cellPosition.y * s.y, cellPosition.z * s.z);
        }

        public Vector3Int WorldToCell(Vector3 worldPosition)
        {
            Vector3 s = cellSize;
            Vector3 local = worldPosition - transform.position;
            int Cell(float v, float size) => size == 0f ? 0 : Mathf.FloorToInt(v / size);
            return new Vector3Int(Cell(local.x, s.x), Cell(local.y, s.y), Cell(local.z, s.z));
        }
    }
}
