/*
 * Crossfades music on this object's AudioSource. FadeTo fades the current clip out over fadeTime,
 * swaps in the new clip and fades it back in. When no clip is set yet it only fades in, and asking
 * for the clip already set does nothing. Start begins with the world map music.
 */
using UnityEngine;
using System.Collections;

public class WorldMapSoundManager : MonoBehaviour {
	public AudioClip worldMapMusic;
	public AudioClip pantheonMusic;
	public float fadeTime = 3.0f;
	/// <summary>
	/// Both fade phases share this timer, and it is reset to 0 after each phase.
	/// </summary>
	float elapsedFadeOutTime;

	IEnumerator FadeTo(AudioClip fadeTo) {
		if (this.audio.clip != null) {
			// The same clip returns at once, so repeated calls do not restart the music.
			if(this.audio.clip == fadeTo) {
				yield break;
			}
				
			while (elapsedFadeOutTime < fadeTime) {
				elapsedFadeOutTime += Time.deltaTime;			
				this.audio.volume = Mathf.Lerp(1,0,elapsedFadeOutTime / fadeTime);
				yield return null;
			}

			// The reset lets the fade-in run its full fadeTime.
			elapsedFadeOutTime = 0;
			this.audio.Stop();
			this.audio.clip = fadeTo;
			this.audio.Play();

			// Fade in.
			while (elapsedFadeOutTime < fadeTime) {
				elapsedFadeOutTime += Time.deltaTime;			
				this.audio.volume = Mathf.Lerp(0,1,elapsedFadeOutTime / fadeTime);
				yield return null;
			}
			
			elapsedFadeOutTime = 0;
		} else {
			this.audio.clip = fadeTo;
			this.audio.Play();
			
			// Fade in.
			while (elapsedFadeOutTime < fadeTime) {
				elapsedFadeOutTime += Time.deltaTime;			
				this.audio.volume = Mathf.Lerp(0,1,elapsedFadeOutTime / fadeTime);
				yield return null;
			}
			
			elapsedFadeOutTime = 0;
		}
	}

	public void PlayWorldMapMusic() {
		StartCoroutine (FadeTo (worldMapMusic));
	}
	
	public void PlayPantheonMusic() {
		StartCoroutine (FadeTo (pantheonMusic));
	}

	// Use this for initialization
	void Start () {
		this.PlayWorldMapMusic();
	}
}
