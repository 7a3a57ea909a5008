using System;
using System.Collections.Generic;

/// <summary>
/// The player's progress: wool, sound setting, consumables, god powers and completed levels.
/// </summary>
[Serializable]
public class PlayerStatistics {
	public int Wool;
	public bool SoundIsMuted;
	/// <summary>
	/// One count per ConsumableTypes value, indexed by it.
	/// </summary>
	public int[] Consumables = new int[Enum.GetNames(typeof(ConsumableTypes)).Length];
	public List<GodPower> GodPowers = new List<GodPower>();
	public List<Level> CompletedLevels = new List<Level>();

	/// <summary>
	/// Null when the player has no statistics for the level.
	/// </summary>
	public Level GetLevel(string levelName) {
		return CompletedLevels.Find(level => level.LevelName == levelName);
	}

	public bool HasCompletedLevel(string levelName) {
		return GetLevel(levelName) != null;
	}

	public int GetCollectedSheepCount(string levelName) {
		Level level = GetLevel(levelName);
		return level == null ? 0 : level.CollectedSheep;
	}

	public int GetCollectedFlowerCount(string levelName) {
		Level level = GetLevel(levelName);
		return level == null ? 0 : level.CollectedFlowers;
	}

	/// <summary>
	/// Null while the god is locked.
	/// </summary>
	public GodPower GetGodPower(God god) {
		return GodPowers.Find(godPower => godPower.God == god);
	}

	public bool HasGodPower(God god) {
		return GetGodPower(god) != null;
	}

	/// <summary>
	/// True when the god is unlocked at the level or higher; level 0 is unlocked with no tier.
	/// </summary>
	public bool HasGodPowerLevel(God god, int level) {
		GodPower godPower = GetGodPower(god);
		return godPower != null && godPower.Level >= level;
	}

	/// <summary>
	/// Raises the held GodPower's level in place.
	/// </summary>
	public void UnlockNextGodTier(God god) {
		GetGodPower(god).Level++;
	}

	public void AddConsumable(ConsumableTypes consumable, int amount) {
		Consumables[(int)consumable] += amount;
	}
}
