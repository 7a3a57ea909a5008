using UnityEngine;

// As the name suggests, this class repeats the added sounds with some entropy
public class SoundRepeater : MonoBehaviour 
{
	public bool mute = false;
	public AudioClip[] audioClips;
	private AudioSource audioSource;
	
	[Range (0.5f, 1.0f)] 
	public float minPitch = 0.75f;
	[Range (1.0f, 1.5f)] 
	public float maxPitch = 1.25f;
	[Range (0.0f, 1.0f)] 
	public float soundProbability = 0.5f;
	[Range (0.0f, 1.0f)] 
	public float volume = 1.0f;
	
	public int soundPerMinute = 6; // How often the sound should play in a minute. Will be randomized to an extent
	float soundFrequency;
	float timeUntilNext;
	
	public void Start ()
	{
		// Default 6 per minute gives a 10 second interval; the randomness comes only from
		// soundProbability, not from the interval. Zero soundPerMinute yields an infinite
		// interval.
		soundFrequency = 60.0f / soundPerMinute;
		timeUntilNext = soundFrequency;
		
		// Check if any audio clips have been added
		if (audioClips == null || audioClips.Length == 0)
		{
			Debug.LogError("You need at least one audio clip in the list");
		}
		
		// A dedicated source is added so the repeater does not alter any other AudioSource on this
		// object.
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.volume = volume;
	}
	
	public void Update () 
	{
		if (mute)
		{
			return;
		}
		
		// Paused time does not count down while mute is on; the timer resumes from where it
		// stopped.
		timeUntilNext -= Time.deltaTime;
		
		if (timeUntilNext <= 0.0f)
		{
			PlaySound();
			timeUntilNext = soundFrequency;
		}
	}
	
	void PlaySound ()
	{
		// Check whether the sound should play or be muted based on the sound probability
		float muteProb = Random.Range(0.0f, 1.0f);
		// With soundProbability 0.5, about half the ticks are silent; 0 skips every tick, 1 plays
		// every tick.
		if (muteProb > soundProbability)
		{
			return;
		}
		
		// Integer Random.Range excludes the upper bound, so any clip index is valid; an empty
		// array still fails here.
		int index = Random.Range(0, audioClips.Length);
		
		audioSource.clip = audioClips[index];
		audioSource.pitch = Random.Range(minPitch, maxPitch);
		
		audioSource.Play();
	}
}
