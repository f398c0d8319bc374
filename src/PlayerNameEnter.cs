using UnityEngine;

/// <summary>
/// The name the player enters for a new game; the name input calls SetPlayerName.
/// </summary>
public class PlayerNameEnter : Singleton<PlayerNameEnter>
{
    [SerializeField] private string defaultName = "PlayerName";

    private string playerName;

    public void SetPlayerName(string enteredName)
    {
        playerName = enteredName;
    }

    /// <summary>
    /// The entered name; without one, the name of the loaded save, else the default.
    /// </summary>
    public string GetPlayerName()
    {
        if (!string.IsNullOrEmpty(playerName))
        {
            return playerName;
        }

        GameData data = SaveManager.Instance != null ? SaveManager.Instance.GetGameData() : null;
        if (data != null && data.PlayerData != null && !string.IsNullOrEmpty(data.PlayerData.PlayerName))
        {
            return data.PlayerData.PlayerName;
        }

        return defaultName;
    }
}
