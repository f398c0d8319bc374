/*
 * Resets the player: empties the inventory, reapplies the starting unit data, marks the intro map
 * unvisited, then refreshes the HUD.
 */
using UnityEngine;

public class ClearAllPlayerData : MonoBehaviour
{
    [SerializeField] UnitData playerData;
    [SerializeField] MapData introMapdata;
    public void ClearData()
    {
        Inventory.Instance.ClearInventory();
        Player.Instance.AllyParty.PlayerUnit.ChangeUnitSettings(playerData);
        MapLoader.Instance.SetUnVisited(introMapdata);
        PlayerInformationExplorationUI.Instance.UpdateHUD();
    }
}
