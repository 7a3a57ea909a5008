/*
 * Holds static events for sheep entering and leaving the danger and death zones and for pausing
 * and resuming. Each Fire method raises its event only when it has subscribers, so firing with
 * none does nothing instead of throwing a null-reference exception. Handlers stay subscribed
 * across scene loads until they are removed.
 */
using UnityEngine;

/// <summary>
/// Static event hub for the level: danger and death zones, pause and resume.
/// </summary>
public class EventManager : MonoBehaviour {

	/// <summary>
	/// Also the handler type of LevelEvents.OnResetFlowerTimer.
	/// </summary>
	public delegate void NoArgAction();

	public delegate void SheepAction(Sheep sheep);
	public static event SheepAction OnEnterDangerZone;
	public static event SheepAction OnLastSheepExitDangerZone;
	public static event SheepAction OnEnterDeathZone;
	public static event SheepAction OnExitDeathZone;

	/// <summary>
	/// Unlike the Sheep-based events, this one passes the sheep as a GameObject together with the
	/// zone it left.
	/// </summary>
	public delegate void ExitDangerZoneAction(GameObject sheep, GameObject dangerZone);
	public static event ExitDangerZoneAction OnExitDangerZone;

	public static event NoArgAction OnPause;
	public static event NoArgAction OnResume;

	public static void FireOnEnterDangerZone(Sheep sheep){
		if (OnEnterDangerZone != null){
			OnEnterDangerZone(sheep);
		}
	}

	public static void FireOnExitDangerZone(GameObject sheep, GameObject dangerZone){
		if (OnExitDangerZone != null){
			OnExitDangerZone(sheep, dangerZone);
		}
	}

	public static void FireOnLastSheepExitDangerZone(Sheep sheep){
		if (OnLastSheepExitDangerZone != null){
			OnLastSheepExitDangerZone(sheep);
		}
	}

	public static void FireOnEnterDeathZone(Sheep sheep){
		if (OnEnterDeathZone != null){
			OnEnterDeathZone(sheep);
		}
	}

	public static void FireOnExitDeathZone(Sheep sheep){
		if (OnExitDeathZone != null){
			OnExitDeathZone(sheep);
		}
	}

	public static void FireOnPause(){
		if (OnPause != null){
			OnPause();
		}
	}

	public static void FireOnResume(){
		if (OnResume != null){
			OnResume();
		}
	}
}
