using System;

/// <summary>
/// A completed level and what the player collected in it.
/// </summary>
[Serializable]
public class Level {
	public string LevelName;
	public int CollectedSheep;
	public int CollectedFlowers;
}
