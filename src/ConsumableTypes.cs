/// <summary>
/// Consumable kinds; each value's ordinal is its slot in PlayerStatistics.Consumables, so EatSpeed
/// is slot 0.
/// </summary>
public enum ConsumableTypes
{
	EatSpeed,
}
