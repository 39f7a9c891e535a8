using System.IO;
using UnityEngine;

/// <summary>
/// Static store for player and level progress, shared across level loads.
/// </summary>
public class SaveData
{
	static bool initialized = false;
	private static bool loaded = false;
	//save data that both levels need
	public static bool playerHasRifle = false;
	public static int playerHealth = 0;
	public static int playerScore = 0;
	public static int playerKey = 0;
	public static int playerCurrentWeapon = 0;
	public static int playerPreviousWeapon = 0;
	public static int claimedWeapons = 0;
	public static int[] playerTotalAmmos;

	//save data that will be reset between level changes
	public static int levelCurrentRound = 0;
	public static int levelTotalSpawned = 0;
	public static int levelTotalKilled = 0;
	public static int levelCurrentWave = 0;

	private static string saveFileName = string.Empty;
	/// <summary>
	/// Written first in every file; Load dispatches on it. Bump it, and add a loader, whenever the
	/// field layout changes.
	/// </summary>
	private static int SAVE_VERSION = 2;
	
	public static void Init()
	{
		if(initialized == false)
		{
			initialized = true;
			// Set only once; Init is guarded by initialized.
			saveFileName = Application.persistentDataPath + "/saveData.bin";
			playerTotalAmmos = new int[(int)PlayerInformation.Weapon.Count];
			Load();
		}
	}
	
	private static void Reset()
	{
		//reset level info
		levelCurrentRound = 0;
		levelTotalSpawned = 0;
		levelTotalKilled = 0;
		levelCurrentWave = 0;
		loaded = false;
	}
	
	//if there is any save file
	public static bool SaveOK()
	{
		//base the user experience more when the game is loaded, that way the player wont get confused if
		//the player deletes the file during one game and tries to quit when browing through the menu
		return loaded;
	}
	
	//check if the save file exists
	private static bool SaveExist()
	{
		if(loaded == true)
			return true;
		
		return File.Exists(saveFileName);
	}
	
	//try to delete the save file
	public static void UnloadSave()
	{
		if(SaveExist())
			File.Delete(saveFileName);

		Reset();
	}
	
	public static bool Save()
	{
		try
		{
			//isn't safe and doesn't bode well for user experience
			//(saving player health when dead means that when the player loads the game it will be dead)
			//but harder to maintain since the health actually belongs to the player
			if(playerHealth <= 0)
			{
				UnloadSave();
				return false;
			}

			FileStream file = new FileStream(saveFileName, FileMode.Create);
			BinaryWriter writer = new BinaryWriter(file);
			//save version
			writer.Write(SAVE_VERSION);

			writer.Write(claimedWeapons);
			//player info
			writer.Write(playerHealth);
			writer.Write(playerScore);
			writer.Write(playerKey);
			writer.Write(playerCurrentWeapon);
			writer.Write(playerPreviousWeapon);
			// Field order must match LoadV2_0 exactly.
			for(int i = 0; i < playerTotalAmmos.Length; ++i)
			{
				writer.Write(playerTotalAmmos[i]);
			}

			writer.Write(levelCurrentRound);
			writer.Write(levelTotalSpawned);
			writer.Write(levelTotalKilled);
			writer.Write(levelCurrentWave);
			
			writer.Close();
		
			loaded = true;
			return true;
		}
		catch
		{
			return false;
		}
	}
	
	public static bool Load()
	{
		BinaryReader reader = null;
		try
		{
			FileStream file = new FileStream(saveFileName, FileMode.Open);
			reader = new BinaryReader(file);

			int saveVersion = 0;
			bool success = false;
			saveVersion = reader.ReadInt32();
			switch(saveVersion)
			{
				case 1: success = LoadV1_0(reader); break;		//old v1.0
				case 2: success = LoadV2_0(reader); break;		//Android Push!
				case 3: success = LoadV3_0(reader); break;
				default: Debug.LogError("Couldn't find a loader for the saved data"); break;
			}

			reader.Close();
			loaded = success;
		}
		catch
		{
			Debug.LogError("Load failed");
			if(reader != null)
				reader.Close();
			loaded = false;
		}
		
		return loaded;
	}

	private static bool LoadV1_0(BinaryReader reader)
	{
		//saves if the player had the rifle
		playerHasRifle = reader.ReadBoolean();
		claimedWeapons = PlayerInformation.GetWeaponFlag(PlayerInformation.Weapon.Glock);
		if(playerHasRifle)
			claimedWeapons |= PlayerInformation.GetWeaponFlag(PlayerInformation.Weapon.Rifle);
		//player info
		playerHealth = reader.ReadInt32();
		playerScore = reader.ReadInt32();
		playerKey = reader.ReadInt32();
		playerCurrentWeapon = reader.ReadInt32();
		playerPreviousWeapon = reader.ReadInt32();
		for(int i = 0; i < playerTotalAmmos.Length; ++i)
		{
			playerTotalAmmos[i] = reader.ReadInt32();
		}

		levelCurrentRound = reader.ReadInt32();
		levelTotalSpawned = reader.ReadInt32();
		levelTotalKilled = reader.ReadInt32();
		levelCurrentWave = reader.ReadInt32();

		return true;
	}

	private static bool LoadV2_0(BinaryReader reader)
	{
		claimedWeapons = reader.ReadInt32();
		//player info
		playerHealth = reader.ReadInt32();
		playerScore = reader.ReadInt32();
		playerKey = reader.ReadInt32();
		playerCurrentWeapon = reader.ReadInt32();
		playerPreviousWeapon = reader.ReadInt32();
		for(int i = 0; i < playerTotalAmmos.Length; ++i)
		{
			playerTotalAmmos[i] = reader.ReadInt32();
		}
		
		levelCurrentRound = reader.ReadInt32();
		levelTotalSpawned = reader.ReadInt32();
		levelTotalKilled = reader.ReadInt32();
		levelCurrentWave = reader.ReadInt32();
		
		return true;
	}

	/// <summary>
	/// Version 3 currently has the same layout as version 2.
	/// </summary>
	private static bool LoadV3_0(BinaryReader reader)
	{
		if(LoadV2_0(reader) == false)
			return false;

		return true;
	}
}
