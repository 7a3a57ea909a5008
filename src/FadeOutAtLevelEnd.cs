/*
 * Fades this object's audio linearly from its starting volume to zero over fadeOutTime seconds
 * once the level-end event fires.
 */
using UnityEngine;
using System.Collections;

public class FadeOutAtLevelEnd : MonoBehaviour 
{	
	public float fadeOutTime = 5.0f;
	float timer = 0.0f;
	float originalVolume;
	
	void Start () 
	{
		LevelEvents.OnLevelEnd += BeginFadeOut;

		originalVolume = audio.volume;
	}
	
	void OnDestroy () 
	{
		LevelEvents.OnLevelEnd -= BeginFadeOut;
	}
	
	IEnumerator FadeOut()
	{
		while (timer < fadeOutTime)
		{
			timer += Time.deltaTime;
			
			audio.volume = Mathf.Lerp(originalVolume, 0.0f, timer / fadeOutTime);
			
			yield return null;
		}
	}
	
	void BeginFadeOut(ScoreScreen.ScoreScreenInfo scoreInfo)
	{
		StartCoroutine(FadeOut());
		// Unsubscribing here means a second level-end event starts no second fade.
		LevelEvents.OnLevelEnd -= BeginFadeOut; // This is a one-off deal
	}
}
