using System;

/// <summary>
/// An unlocked god and the tier of its power; level 0 is unlocked with no tier bought.
/// </summary>
[Serializable]
public class GodPower {
	public God God;
	public int Level;

	public GodPower() {
	}

	public GodPower(God god, int level) {
		God = god;
		Level = level;
	}
}
