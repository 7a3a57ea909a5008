/*
 * Mute toggle stored in PlayerStatistics.SoundIsMuted. Start applies the saved state to
 * AudioListener.pause, and each toggle flips it, saves it and swaps the sprite to match.
 */
using UnityEngine;

public class WorldMapMuteButton : MonoBehaviour {
	
	public Sprite mutedSprite;
	public Sprite unmutedSprite;
	
	private UnityEngine.UI.Image imageScript;

	public void ToggleSound() {
		// True makes the listener mute.
		AudioListener.pause = !AudioListener.pause;
		// Stores the new state so the next Start restores it.
		IOManager.PlayerStatistics.SoundIsMuted = AudioListener.pause;
		UpdateGraphics ();
	}

	public void Start() {
		imageScript = gameObject.GetComponent<UnityEngine.UI.Image> ();

		
		this.SetInitialSound (IOManager.PlayerStatistics.SoundIsMuted);
	}
	
	private void SetInitialSound(bool state) {
		AudioListener.pause = state;
		
		this.UpdateGraphics ();
	}
	
	void UpdateGraphics() {
		if(AudioListener.pause) { // Muted.
			imageScript.sprite = mutedSprite;
		} else { // Unmuted.
			imageScript.sprite = unmutedSprite;
		}
	}
}
