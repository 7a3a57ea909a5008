/*
 * Shows a locked-level message on request. It listens for the locked-level event, starts hidden
 * and reopens with the given description.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelLockedOverlay : MonoBehaviour {
	public Text description;

	/// <summary>
	/// Subscribes before hiding itself, so the handler stays registered while the object is
	/// inactive.
	/// </summary>
	public void Awake() {
		PantheonEvents.OnActivateLockedLevel += HandleOnActivateLockedLevel;
		gameObject.SetActive (false);
	}

	public void OnDestroy() {
		PantheonEvents.OnActivateLockedLevel -= HandleOnActivateLockedLevel;
	}

	private void HandleOnActivateLockedLevel (God god, int level, string lockDescription)
	{
		description.text = lockDescription;
		gameObject.SetActive(true);
	}
}
