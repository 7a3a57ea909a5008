/*
 * Maps level names to unlockable flags saved in PlayerPrefs. CheckForUnlocks looks up the level
 * and sets that unlockable's key to 1. GetPlayerPrefsKey uses the type's integer value as an index
 * into the key array.
 */
using UnityEngine;
using System.Collections.Generic;


public static class Unlockables
{
	// Used to register level_name + unlockabletype pairs
	// In other words: which unlockables are activated on which levels?
	private static Dictionary<string, UnlockableType> levelUnlocks = new Dictionary<string, UnlockableType>  
	{
		{"Level05", UnlockableType.HermesPopup}
	};
	
	private static string[] unlockables = new string[]
	{
		"HermesJustUnlocked", "ZeusLevel1Bought"
	};
	
	public static string GetPlayerPrefsKey(UnlockableType type)
	{
		// Out-of-range values log an error and return an empty key.
		if (unlockables.Length > (int) type)
		{
			return unlockables[(int) type];
		}
		else
		{
			Debug.LogError("The UnlockableType you are trying to use does not have a value.");
			return string.Empty;
		}
	}
	
	public static void CheckForUnlocks(string levelName)
	{
		if (levelUnlocks.ContainsKey(levelName))
		{
			PlayerPrefs.SetInt(GetPlayerPrefsKey(levelUnlocks[levelName]), 1);
		}
	}
}
