using UnityEngine;

/// <summary>
/// Button handler that shows or hides the settings overlay on each call.
/// </summary>
public class WorldMapWrenchButton : MonoBehaviour {
	public GameObject settingsOverlay;

	public void ToggleSettingsOverlay() {
		settingsOverlay.SetActive(!settingsOverlay.activeSelf);
	}
}
