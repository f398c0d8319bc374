/*
 * Scrolls a minimap RawImage so its UV window centres on the player and covers mapViewSize world
 * units per axis. The window is exposed as UvRect for placing markers, and the world bounds are
 * re-read from MapLoader on each map load.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinimapFollower : MonoBehaviour
{
	[SerializeField] private RawImage minimapImage;
	[SerializeField] private Transform player;
	[SerializeField] private float mapViewSize = 20f;

	private Vector2 worldMin, worldMax;
	private Vector2 mapWorldSize;
	public Rect UvRect => minimapImage.uvRect;
	private void OnEnable()
	{
		MapLoader.Instance.onMapLoad += SetWorldBounds;
		player = PlayerController.Instance.transform;
	}
	private void OnDisable()
	{
		MapLoader.Instance.onMapLoad -= SetWorldBounds;
	}
	private void SetWorldBounds(bool currentmap)
	{
		worldMin = MapLoader.Instance.WorldMin;
		worldMax = MapLoader.Instance.WorldMax;

	}
	private void FixedUpdate()
	{
		if (minimapImage.texture == null)
		{
			return;
		}
		mapWorldSize = new Vector2(Mathf.Abs(worldMax.x - worldMin.x), Mathf.Abs(worldMax.y - worldMin.y));
		float normalizedX = Mathf.InverseLerp(worldMin.x, worldMax.x, player.position.x);
		float normalizedY = Mathf.InverseLerp(worldMin.y, worldMax.y, player.position.y);
		// For example, with bounds 0..100 on x and a mapViewSize of 20, uvWidth is 0.2. A player
		// at x 50 gives uvX 0.4, while a player at x 5 gives -0.05, which is clamped to 0 so the
		// window stays on the texture.
		float uvWidth = mapViewSize / mapWorldSize.x;
		float uvHeight = mapViewSize / mapWorldSize.y;

		float uvX = normalizedX - uvWidth / 2f;
		float uvY = normalizedY - uvHeight / 2f;

		uvX = Mathf.Clamp(uvX, 0, 1 - uvWidth);
		uvY = Mathf.Clamp(uvY, 0, 1 - uvHeight);

		minimapImage.uvRect = new Rect(uvX, uvY, uvWidth, uvHeight);
	}
}
