/// <summary>
/// Only the score summary that the level-end event carries; the screen itself is not part of these
/// scripts.
/// </summary>
public class ScoreScreen
{
	public class ScoreScreenInfo
	{
		public int sheepCollected;
	}
}
