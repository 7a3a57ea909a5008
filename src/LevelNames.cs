/// <summary>
/// Scene names as string constants; the two comic scenes are named Comic1 and Comic2 rather than by
/// their roles.
/// </summary>
public class LevelNames
{
	public const string LOADING_SCREEN = "LoadingScreen";
	public const string WORLD_MAP = "WorldMap";
	public const string INTRO_COMIC= "Comic1";
	public const string ZEUS_COMIC = "Comic2";
	public const string LEVEL_01 = "Level01";
	public const string LEVEL_02 = "Level02";
	public const string LEVEL_03 = "Level03";
	public const string LEVEL_04 = "Level04";
}
