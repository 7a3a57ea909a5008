/*
 * Holds static events for level progress: the level's end with its score info, changes of flower
 * timing, flower spawns and wool changes. Each Fire method raises its event only when something is
 * subscribed. Subscriptions outlive scene loads, as in Program, where a wool handler added after
 * loading Level01 stays for the rest of the run.
 */
using UnityEngine;

/// <summary>
/// Static event hub for level progress: level end, flower speed and spawns, wool changes.
/// </summary>
public class LevelEvents : MonoBehaviour {

	public delegate void EndLevelAction(ScoreScreen.ScoreScreenInfo scoreInfo);
	public static event EndLevelAction OnLevelEnd;

	public delegate void FlowerSpeedChangeAction(float flowerTimer, float timeUntilRevert);
	public static event FlowerSpeedChangeAction OnFlowerSpeedChange;

	/// <summary>
	/// Reuses EventManager's no-argument delegate instead of declaring its own.
	/// </summary>
	public static event EventManager.NoArgAction OnResetFlowerTimer;

	public delegate void FlowerSpawnsAction(GameObject flower);
	public static event FlowerSpawnsAction OnFlowerSpawns;

	/// <summary>
	/// woolChange is signed; Program prints +1 for a gain of one and -2 for a loss of two.
	/// </summary>
	public delegate void WoolChangeAction(GameObject sheep, int woolChange);
	public static event WoolChangeAction OnWoolChange;

	public static void FireOnLevelEnd(ScoreScreen.ScoreScreenInfo scoreInfo){
		if (OnLevelEnd != null){
			OnLevelEnd(scoreInfo);
		}
	}

	public static void FireOnFlowerSpeedChange(float flowerTimer, float timeUntilRevert){
		if (OnFlowerSpeedChange != null){
			OnFlowerSpeedChange(flowerTimer, timeUntilRevert);
		}
	}

	public static void FireOnResetFlowerTimer(){
		if (OnResetFlowerTimer != null){
			OnResetFlowerTimer();
		}
	}

	public static void FireOnFlowerSpawns(GameObject flower){
		if (OnFlowerSpawns != null){
			OnFlowerSpawns(flower);
		}
	}

	public static void FireOnWoolChange(GameObject sheep, int woolChange){
		if (OnWoolChange != null){
			OnWoolChange(sheep, woolChange);
		}
	}
}
