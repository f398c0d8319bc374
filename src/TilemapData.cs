/*
 * Answers per-cell queries on its own tilemap. A lookup built on Awake maps every tile listed in
 * the assigned TileDatas to its data, and is used to fetch a cell's tile data or a random clip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

[RequireComponent(typeof(Tilemap))]
[RequireComponent(typeof(TilemapCollider2D))]
public class TilemapData : MonoBehaviour
{
	[SerializeField] private List<TileDatas> tileDatas;
    [SerializeField] private int floor;
    private Dictionary<TileBase, TileDatas> dataFromTiles;

	private void Awake()
	{
		UpdateData();
	}
	[ContextMenu("UpdateData")]
	public void UpdateData()
	{
		dataFromTiles = new Dictionary<TileBase, TileDatas>();
		foreach (var item in tileDatas)
		{
			foreach (var tile in item.tiles)
			{
				// Dictionary.Add throws if one tile appears twice across the TileDatas, so each
				// tile must be listed only once.
				dataFromTiles.Add(tile, item);
			}
		}
	}

	public AudioClip GetCurrentFloorClip(Vector2 worldPosition)
	{
		Tilemap tilemap = gameObject.GetComponent<Tilemap>();
		Vector3Int gridPosition = tilemap.WorldToCell(worldPosition);
		TileBase tile = tilemap.GetTile(gridPosition);
		// Random.Range with ints excludes the upper bound, so any index from 0 to Length-1 can be
		// chosen.
		int rand = Random.Range(0, dataFromTiles[tile].clip.Length);
		return dataFromTiles[tile].clip[rand];
	}

	public TileDatas GetTileData(Vector2 worldPosition)
	{
		Tilemap tilemap = gameObject.GetComponent<Tilemap>();
		Vector3Int gridPosition = tilemap.WorldToCell(worldPosition);
		TileBase tile = tilemap.GetTile(gridPosition);
        if (tile == null)
        {
			return null;
        }
		return dataFromTiles[tile];
	}

	public int GetFloor()
	{
		return floor;
	}

}
