using System.IO;
using UnityEngine;

/// <summary>
/// Writes, reads and deletes the save: the GameData JSON in one file under persistentDataPath.
/// </summary>
public static class SaveSystem
{
    private const string FileName = "GameData.json";

    private static string SavePath => Path.Combine(Application.persistentDataPath, FileName);

    public static bool HasSave()
    {
        return File.Exists(SavePath);
    }

    public static void Save(GameData data)
    {
        File.WriteAllText(SavePath, JsonUtility.ToJson(data));
    }

    /// <summary>
    /// Returns null when there is no save.
    /// </summary>
    public static GameData Load()
    {
        if (!HasSave())
        {
            return null;
        }

        string json = File.ReadAllText(SavePath);
        return JsonUtility.FromJson<GameData>(json);
    }

    public static void DeleteData()
    {
        if (HasSave())
        {
            File.Delete(SavePath);
        }
    }
}
