/// <summary>
/// Minimum values for the bronze, silver and gold tiers, in ascending order: 0, 50 and 90.
/// </summary>
public class UserInterfaceParameters
{
	public const float BRONZE_MINIMUM_VALUE = 0;
	public const float SILVER_MINIMUM_VALUE = 50.0f;
	public const float GOLD_MINIMUM_VALUE = 90.0f;
}
