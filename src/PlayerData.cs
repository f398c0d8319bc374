/*
 * Saves the player's party, equipment, spells, active-party flags, level, play time and name as
 * JSON strings, and rebuilds the party from them. Units are written in AllUnits order. Load treats
 * index 0 as the player's own unit and rebuilds the others as BotUnit objects, replacing or
 * appending to the party by position. Spells and equipment are stored as database IDs, with -1
 * marking an empty slot, and are resolved back through the spell and item databases.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerData
{
	public string PlayerUnitData;
	
	// All ally units
	public string  PlayerAllyTeamData;
	public string  PlayerAllyEquipmentData;
	
	public string  PlayerSpells;

	public string ActivedParty;
	
	
	
	/// <summary>
	/// Copied from TimeCounter when saving and handed back to it at the end of Load.
	/// </summary>
	public int SecondsPlayed;
	
	public int PlayerLVL = 1;
	
	public string PlayerName = "PlayerName";
	
	
	
	public PlayerData(Player player)
	{
		
		// The player unit is written on its own here; Load restores it from this string rather
		// than from the team array.
		PlayerUnitData = JsonUtility.ToJson(player.AllyParty.PlayerUnit);
		PlayerAllyEquipmentData = JsonHelper.ToJson(UnitSavedData.GetArray(player.AllyParty.AllUnits));
		PlayerAllyTeamData =  JsonHelper.ToJson(player.AllyParty.AllUnits.ToArray());
		PlayerSpells = JsonUtility.ToJson(new UnitSpellData(player.AllyParty.PlayerUnit.UnitSpells.Spells, player.spellDatabase));
		ActivedParty = JsonUtility.ToJson(new ActivedPartyData(player.AllyParty.AllUnits));
		
		PlayerLVL = player.AllyParty.PlayerUnit.UnitLevel;
		SecondsPlayed = Singleton<TimeCounter>.Instance.Seconds;
		PlayerName = Singleton<PlayerNameEnter>.Instance.GetPlayerName();
		
	}
	public void Load()
	{
		Unit[] LoadedUnits = JsonHelper.FromJson<Unit>(PlayerAllyTeamData);

		UnitSavedData[] EquipmentData = JsonHelper.FromJson<UnitSavedData>(PlayerAllyEquipmentData);

		ActivedPartyData activedParty = JsonUtility.FromJson<ActivedPartyData>(ActivedParty);
		
		// Starts at 1 because entry 0 is applied to the player unit after the loop. Example: with
		// three saved units, entries 1 and 2 become bots; if the party already holds two units,
		// slot 1 is replaced and the second bot is appended.
		for(int i = 1; i < LoadedUnits.Length; i++)
		{
			BotUnit bot = new BotUnit(Singleton<Player>.Instance.unitsDatabase.GetData(LoadedUnits[i].UnitID), Singleton<Player>.Instance.AllyParty);
			
			bot.LoadUnit(LoadedUnits[i]);
			EquipmentData[i].SetSavedEquipment(bot);
			
			if(Singleton<Player>.Instance.AllyParty.AllUnits.Count <= i)
				Singleton<Player>.Instance.AllyParty.AddUnitToParty(bot);
			
			else
				Singleton<Player>.Instance.AllyParty.AllUnits[i] = bot;


			// Active flags are applied only when the saved list reaches index i; otherwise the
			// bot's InPlayerParty is left as constructed.
			if (activedParty.ActivedUnits != null && i < activedParty.ActivedUnits.Count)
			{
				
				bot.InPlayerParty = activedParty.ActivedUnits[i];
				
			}
			
		}
		

		
		Unit _UnitData = JsonUtility.FromJson<Unit>(PlayerUnitData);

		// Spells are rebuilt from the saved IDs through the spell database and assigned onto the
		// deserialized unit.
		_UnitData.UnitSpells.Spells = JsonUtility.FromJson<UnitSpellData>(PlayerSpells).LoadSpells(Singleton<Player>.Instance.spellDatabase);
		
		// Saved equipment and spells are applied to the existing player unit before LoadUnit
		// copies in the saved unit data.
		EquipmentData[0].SetSavedEquipment(Singleton<Player>.Instance.AllyParty.PlayerUnit);
		Singleton<Player>.Instance.AllyParty.PlayerUnit.LoadUnit(_UnitData);
		

		Singleton<TimeCounter>.Instance.LoadData(SecondsPlayed);
		
	}
	
}

[Serializable]
public class UnitSpellData
{
	/// <summary>
	/// Spell IDs in the same order as the unit's spell list; the database's GetId and GetSpell map
	/// between assets and IDs.
	/// </summary>
	public int[] SpellID;
	
	public UnitSpellData(System.Collections.Generic.List<SpellSO> spells, SpellDatabase database)
	{
		SpellID = new int[spells.Count];

		for (int i = 0; i < spells.Count; i++)
		{
			
			SpellID[i] = database.GetId[spells[i]];

		}
	}

	public System.Collections.Generic.List<SpellSO> LoadSpells(SpellDatabase database)
	{
		System.Collections.Generic.List<SpellSO> spells = new System.Collections.Generic.List<SpellSO>();

		for (int i = 0; i < SpellID.Length; i++)
		{
			spells.Add(database.GetSpell[SpellID[i]]);
			
		}

		return spells;
	}


}

[Serializable]
public class UnitSavedData
{
	public int        UnitDataID;
	public int        UnitBaseWeaponID;
	public int        UnitWeaponID;
	public int        UnitHatID;
	public int        UnitClothesID;
	public int        UnitBootsID;
	public int        UnitAccesoryID;
	public UnitSpellData UnitSpellData;

	public UnitSavedData(Unit unit)
	{
		
		UnitSpellData = new UnitSpellData(unit.UnitSpells.Spells, Singleton<Player>.Instance.spellDatabase);
		
		UnitDataID = unit.UnitID;

		// Each slot is stored as its item's Id, or as -1 when the slot or its data is null.
		if (unit.UnitEquipment.BaseWeapon?.Data != null)
			UnitBaseWeaponID = unit.UnitEquipment.BaseWeapon.Data.Id;

		else
			UnitBaseWeaponID = -1;
		if (unit.UnitEquipment.UnitWeapon?.Data != null)
			UnitWeaponID = unit.UnitEquipment.UnitWeapon.Data.Id;

		else
			UnitWeaponID = -1;
		
		if (unit.UnitEquipment.UnitHat?.Data != null)
			UnitHatID = unit.UnitEquipment.UnitHat.Data.Id;

		else
			UnitHatID = -1;

		if (unit.UnitEquipment.UnitClothes?.Data != null)
			UnitClothesID = unit.UnitEquipment.UnitClothes.Data.Id;

		else
			UnitClothesID = -1;
		
		if (unit.UnitEquipment.UnitBoots?.Data != null)
			UnitBootsID = unit.UnitEquipment.UnitBoots.Data.Id;
		
		
		else
			UnitBootsID = -1;
		
		if (unit.UnitEquipment.UnitAccessory?.Data != null)
			UnitAccesoryID = unit.UnitEquipment.UnitAccessory.Data.Id;
		
		
		else
			UnitAccesoryID = -1;



		
		
	}
	
	
	
	public void SetSavedEquipment( Unit unit)
	{
		ItemDatabase database = Singleton<Inventory>.Instance.GetDatabase();

		unit.UnitSpells.Spells = UnitSpellData.LoadSpells( Singleton<Player>.Instance.spellDatabase );
		

		// The base weapon gets a fresh WeaponRuntime built from the database entry. The equipped
		// weapon and armor pieces are looked up by ID as existing runtimes in the inventory.
		if (UnitBaseWeaponID != -1)
		{
			unit.UnitEquipment.BaseWeapon = new WeaponRuntime(database.items[UnitBaseWeaponID] as WeaponSO);
		}
		
		if (UnitWeaponID != -1)
		{
			unit.UnitEquipment.EquipWeapon(Singleton<Inventory>.Instance.FindItemRuntime(UnitWeaponID),unit);
		}
		
		
		if(UnitHatID != - 1)
		{
			unit.UnitEquipment.EquipArmor(database.items[UnitHatID] as ArmorItemSO, Singleton<Inventory>.Instance.FindItemRuntime(UnitHatID), unit);
		}
		if(UnitClothesID != - 1)
		{
			unit.UnitEquipment.EquipArmor(database.items[UnitClothesID] as ArmorItemSO, Singleton<Inventory>.Instance.FindItemRuntime(UnitClothesID), unit);
		}
		if(UnitBootsID != - 1)
		{
			unit.UnitEquipment.EquipArmor(database.items[UnitBootsID] as ArmorItemSO, Singleton<Inventory>.Instance.FindItemRuntime(UnitBootsID), unit);
		}
		if(UnitAccesoryID != - 1)
		{
			unit.UnitEquipment.EquipArmor(database.items[UnitAccesoryID] as ArmorItemSO, Singleton<Inventory>.Instance.FindItemRuntime(UnitAccesoryID), unit);
		}

	}
	
	
	/// <summary>
	/// Builds one record per unit in list order, so the indices match the team array written
	/// alongside it.
	/// </summary>
	public static UnitSavedData[]  GetArray(System.Collections.Generic.List<Unit> units)
	{
		UnitSavedData[] savedData = new UnitSavedData[units.Count];

		for (int i = 0; i < savedData.Length; i++)
		{
			savedData[i] = new UnitSavedData(units[i]);

		}

		return savedData;
	}

}

/// <summary>
/// Holds one flag per unit in list order, true when that unit is in the player's party.
/// </summary>
public class ActivedPartyData
{
	public System.Collections.Generic.List<bool> ActivedUnits;

	public ActivedPartyData(System.Collections.Generic.List<Unit> units)
	{
		ActivedUnits = new System.Collections.Generic.List<bool>();

		foreach (var unit in units)
		{
			if (unit.InPlayerParty)
			{
				ActivedUnits.Add(true);
			}

			else
			{
				ActivedUnits.Add(false);
			}
		}
	}
}
