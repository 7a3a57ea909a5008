using UnityEngine;

/// <summary>
/// Plays the AudioSource on this object with whatever clip it holds.
/// </summary>
public class StarSheepAudio : MonoBehaviour 
{
	void PlayStarSheepClip()
	{
		audio.Play();
	}
}
