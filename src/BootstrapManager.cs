/*
 * Instantiates the game root prefab on Awake, but only when no GameManager singleton instance
 * exists yet.
 */
using UnityEngine;

public class BootstrapManager : MonoBehaviour
{
    [SerializeField] private GameObject gameRootPrefab;

    private void Awake()
    {
        // Защита от дублирования
        if (Singleton<GameManager>.Instance == null)
        {
            Instantiate(gameRootPrefab);
        }
    }
}
