using UnityEngine;

/// <summary>
/// The name entry of a new game. The name saved is the one entered, else the loaded save's, else
/// the default.
/// </summary>
public class PlayerNameEnter : Singleton<PlayerNameEnter>
{
    [SerializeField] private string defaultName = "PlayerName";

    private string enteredName;

    // Called by the name field when the player confirms a name.
    public void SetPlayerName(string playerName)
    {
        enteredName = playerName;
    }

    public string GetPlayerName()
    {
        if (!string.IsNullOrEmpty(enteredName))
            return enteredName;
        GameData data = SaveManager.Instance.GetGameData();
        return data != null ? data.PlayerData.PlayerName : defaultName;
    }
}
