/*
 * Captures a snapshot of the game's saved state and later pushes it back into the running
 * singletons. The constructor gathers inventory, player, quest, tutorial, map and flag data. It
 * also merges the active scene's object states and player position into the scene list carried
 * over from the previous save. LoadData then restores each part in turn, and sets StateObjectsData
 * from the active scene's entry so state objects can read their saved state from it.
 */
using System;
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;


[Serializable] 
public class GameData
{
      
	public InventoryData          InventoryData;
	public PlayerData             PlayerData;
	public SceneListData          SceneListData;
	public GameQuestsData         GameQuestsData;
	public StateObjectsData       StateObjectsData;
	public TutorialsData          TutorialData;
	public GameMapData            MapData;
	public GameFlagsData          GameFlagsData;
	
	
	
	
	/// <summary>
	/// prevData supplies the scene list, so entries for scenes visited earlier survive; passing
	/// null starts a fresh list holding just the active scene.
	/// </summary>
	public GameData(Inventory inventory, Player player,ISaveStateObject[] StateObjects , GameData prevData)
	{
		InventoryData = new InventoryData(inventory);
		PlayerData    = new PlayerData(player);

		// GameQuestsData stays null when the scene has no QuestManager.
		if (Singleton<QuestManager>.Instance != null)
		{
			GameQuestsData = new GameQuestsData(Singleton<QuestManager>.Instance.GetQuestMap());

		}
		TutorialData  = new TutorialsData(Singleton<TutorialManager>.Instance.getTutorials());
		MapData       = new GameMapData(Singleton<MapLoader>.Instance.MapsData);
		GameFlagsData = new GameFlagsData(Singleton<GameFlags>.Instance.Flags);

		if (prevData == null)
		{
			SceneListData        = new SceneListData();
			SceneListData.LastSceneID = SceneManager.GetActiveScene().buildIndex;
			SceneListData.AddScene(SceneManager.GetActiveScene().buildIndex, StateObjects, Singleton<Player>.Instance.GetComponent<PlayerController>());
			return;
		}
		else
		{
			
			// Example: the saved list holds scenes 1 and 3; saving in scene 3 overwrites that
			// entry, while saving in scene 5 adds a new one. In every branch LastSceneID becomes
			// the active scene's build index.
			if (prevData.SceneListData != null)
			{
				SceneListData = prevData.SceneListData;
				SceneListData.LastSceneID = SceneManager.GetActiveScene().buildIndex;
					
				if (!SceneListData.IsSceneInList(SceneManager.GetActiveScene().buildIndex))
				{
					SceneListData.AddScene(SceneManager.GetActiveScene().buildIndex, StateObjects, Singleton<Player>.Instance.GetComponent<PlayerController>());
				}
				else
				{
					SceneListData.GetSceneData(SceneManager.GetActiveScene().buildIndex).ObjectActivateObjects = new StateObjectsData(StateObjects);
					// The position is taken from the controller's MovePoint, not from the player
					// transform, and is stored as a JSON string; LoadData restores it onto the
					// player transform.
					SceneListData.GetSceneData(SceneManager.GetActiveScene().buildIndex).PlayerPosition = JsonUtility.ToJson(Singleton<Player>.Instance.GetComponent<PlayerController>().MovePoint.transform.position);
					SceneListData.GetSceneData(SceneManager.GetActiveScene().buildIndex).PlayerSortingLayer =Singleton<Player>.Instance.gameObject.GetComponent<SpriteRenderer>().sortingLayerID;
						
				}
			}

			else
			{
				SceneListData        = new SceneListData();
				SceneListData.LastSceneID = SceneManager.GetActiveScene().buildIndex;
					
				SceneListData.AddScene(SceneManager.GetActiveScene().buildIndex, StateObjects, Singleton<Player>.Instance.GetComponent<PlayerController>());
			}


		}
	}

	public void LoadData()
	{

		// Inventory and player loading are each wrapped so a failure is logged and the remaining
		// steps still run; the steps after them have no such guard.
		try
		{
			Singleton<Inventory>.Instance.SetInventory(InventoryData.LoadItems(Singleton<Inventory>.Instance.GetDatabase()));
			
		}
		catch (Exception e)
		{
			Debug.LogError("Inventory Error " + e);
		}
		
		
		
		try
		{
			PlayerData.Load();
		}
		catch (Exception e)
		{
			Debug.LogError("Player data Error "  + e);
			
		}

		TutorialData.LoadData(Singleton<TutorialManager>.Instance.getTutorials());
		
		Singleton<MapLoader>.Instance.LoadData(MapData);
		Singleton<GameFlags>.Instance.LoadFlags(GameFlagsData.Flags);
		
		// A scene with no saved entry keeps the player where the scene placed them and leaves
		// StateObjectsData as it was.
		if (SceneListData.IsSceneInList(SceneManager.GetActiveScene().buildIndex))
		{
			StateObjectsData = SceneListData.GetSceneData(SceneManager.GetActiveScene().buildIndex).ObjectActivateObjects;
			
			Singleton<Player>.Instance.transform.position = JsonUtility.FromJson<Vector3>(SceneListData.GetSceneData(SceneManager.GetActiveScene().buildIndex).PlayerPosition);
			Singleton<Player>.Instance.GetComponent<SpriteRenderer>().sortingLayerID = SceneListData.GetSceneData(SceneManager.GetActiveScene().buildIndex).PlayerSortingLayer;
		}
		
		// Runs after the player's position and sorting layer have been restored.
		Singleton<PlayerCamera>.Instance.OnSceneLoaded();
		
		// A scene without a QuestManager has no quests to set up, as in the constructor.
		if (Singleton<QuestManager>.Instance != null)
			Singleton<QuestManager>.Instance.Init();
	}
}
