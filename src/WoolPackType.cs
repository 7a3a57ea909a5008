/// <summary>
/// Three wool pack kinds, identified only by their enum name.
/// </summary>
public enum WoolPackType
{
	WoolPack1,
	WoolPack2,
	WoolPack3,
}
