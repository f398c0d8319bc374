using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Saves the live game to disk and loads it back: at start and after every scene load.
/// </summary>
public class SaveManager : Singleton<SaveManager>
{
    private GameData gameData;

    private void Start()
    {
        Load();

        // Subscribed here, after the OnEnable of the objects created with this one, so that
        // MapLoader has found the new scene's map before GameData.LoadData asks for it.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Load();
    }

    /// <summary>
    /// The loaded (or last saved) data; null while there is no save, also after it was deleted.
    /// </summary>
    public GameData GetGameData()
    {
        if (gameData != null && !SaveSystem.HasSave())
        {
            gameData = null;
        }
        return gameData;
    }

    /// <summary>
    /// Builds GameData from the live game (the previous save carries the other scenes), writes it
    /// and remembers the active scene under "LoadedScene".
    /// </summary>
    public void Save()
    {
        // Markers of the current map go into its map data before the maps are copied.
        MarkerController.Instance.SaveMarkerData(MapLoader.Instance.CurrentMap);

        GameData data = new GameData(Inventory.Instance, Player.Instance, FindObjectsOfType<StateObject>(), SaveSystem.Load());
        SaveSystem.Save(data);
        gameData = data;

        PlayerPrefs.SetInt("LoadedScene", SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Reads the save and applies it to the live game (GameData.LoadData), then gives every state
    /// object whose id is saved for the active scene its state back.
    /// </summary>
    public void Load()
    {
        gameData = SaveSystem.Load();
        if (gameData == null)
        {
            return;
        }

        // Boot and menu scenes have no SceneMapData; GameData.LoadData needs the scene's map
        // (MapLoader.LoadData), so the save is only read there, not applied.
        if (FindObjectOfType<SceneMapData>() == null)
        {
            return;
        }

        gameData.LoadData();

        StateObjectsData states = gameData.StateObjectsData;
        if (states == null || states.GetStateByID == null)
        {
            return;
        }

        foreach (StateObject stateObject in FindObjectsOfType<StateObject>())
        {
            if (states.GetStateByID.ContainsKey(stateObject.ID))
            {
                stateObject.OnLoadState();
            }
        }
    }
}
