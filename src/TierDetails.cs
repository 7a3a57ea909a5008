/// <summary>
/// Plain data for one tier: its number, description, whether it is buyable, and its wool cost.
/// </summary>
public struct TierDetails
{
	public int tier;
	public string description;
	public bool isBuyable;
	public int woolCost;
}
