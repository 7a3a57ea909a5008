/*
 * Routes a clicked level to its details overlay and launches it. ShowLevelDetails records the
 * selection and opens the comic overlay for god levels or the normal overlay otherwise.
 * PlaySelectedLevel then writes SheepCount and levelToLoad to PlayerPrefs and loads the
 * LoadingScreen scene. Awake loads saved statistics and shows the pantheon button only when Zeus
 * power is owned.
 */
using UnityEngine;

public class WorldMapLevelManager : MonoBehaviour {
	public GameObject levelDetailsOverlay;
	public GameObject comicDetailsOverlay;
	public GameObject pantheonButton;

	WorldMapLevel selectedLevel;

	public void ShowLevelDetails(WorldMapLevel worldMapLevel) {
		selectedLevel = worldMapLevel;

		if (worldMapLevel.isGodLevel) {
			ComicDetailsOverlay comicDetailsOverlayScript = comicDetailsOverlay.GetComponent<ComicDetailsOverlay> ();
			comicDetailsOverlayScript.selectedLevel = worldMapLevel;
			comicDetailsOverlay.SetActive (true);
		} else {
			LevelDetailsOverlay levelDetailsOverlayScript = levelDetailsOverlay.GetComponent<LevelDetailsOverlay> ();		
			levelDetailsOverlayScript.selectedLevel = worldMapLevel;		
			levelDetailsOverlay.SetActive (true);
		}
	}

	/// <summary>
	/// selectedLevel must already be set by ShowLevelDetails.
	/// </summary>
	public void PlaySelectedLevel() {
		PantheonEvents.ResetEvents ();
		// This is used on the setup map to decide how many sheep should be there.
		PlayerPrefs.SetInt("SheepCount", selectedLevel.sheepInLevel);

		if(string.IsNullOrEmpty(selectedLevel.comicSceneBefore)) {
			// levelToLoad holds the level name, or the comic scene when one is set.
			PlayerPrefs.SetString ("levelToLoad", selectedLevel.levelName);
		} else {
			// We override the level loaded to the comic.
			PlayerPrefs.SetString("levelToLoad", selectedLevel.comicSceneBefore);
		}

		Application.LoadLevel("LoadingScreen");
	}
	// Use this for initialization
	void Awake () {
		Input.multiTouchEnabled = false;

		// Loading in Awake puts the statistics in place before the Start methods of active objects
		// in the scene, such as WorldMapLevel.Start, read them.
		IOManager.Load ();
		
		if(IOManager.PlayerStatistics.HasGodPower(God.Zeus)) {
			this.pantheonButton.SetActive (true);
		} else {
			this.pantheonButton.SetActive (false);
		}
	}
}
