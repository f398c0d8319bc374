/*
 * Asset-held list of MapData from which MapLoader builds its save records.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewMapDatabase", menuName = "Maps/MapDatabase")]
public class MapDatabase : ScriptableObject
{
    [SerializeField] private MapData[] maps;

    public MapData[] Maps { get => maps; }
}
