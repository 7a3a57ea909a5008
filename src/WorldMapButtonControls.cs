/*
 * Button handler that finds the LevelManager object and plays its selected level.
 */
using UnityEngine;

public class WorldMapButtonControls : MonoBehaviour {
	public void PlayLevel() {
		GameObject.Find ("LevelManager").GetComponent<WorldMapLevelManager> ().PlaySelectedLevel ();
	}
}
