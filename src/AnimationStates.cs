/// <summary>
/// Sheep animation states, which take the values 0 through 7 in declared order.
/// </summary>
public class AnimationStates
{
	public enum Sheep
	{
		RUNNING,
		EATING,
		STUCK,
		SCARED,
		DEAD,
		RAM,
		ROLLING,
		SQUASHED
	}
}
