/*
 * Keeps one god's portrait, sound and active state, and makes the gods mutually exclusive through
 * PantheonEvents. Activate sets the flag, plays the god's sound and raises OnActivateGod. Every
 * other PantheonGod handles that by deactivating and raising OnDeactivateGod, which the shop uses
 * to close panels. At Start, Zeus activates and the rest deactivate.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PantheonGod : MonoBehaviour {

	public God god;
	public Sprite lockedTexture;
	public Sprite unlockedTexture;
	public bool isActivated = false;
	public AudioClip godsound;
	
	[Range(0, 1)]
	public float godSoundVolume = 1;
	
	private Image image;
	private bool isUnlocked;
	private AudioPool audioPool;
	private float audioPitch;
	
	public void Awake(){
		PantheonEvents.OnActivateGod += HandleOnActivateGod;
		image = gameObject.GetComponent<Image>();
	}

    public void OnDestroy(){
		 PantheonEvents.OnActivateGod -= HandleOnActivateGod;
	}
	
	public void Start(){
		// Unlock state is read once; this class does not update the sprite later.
		isUnlocked = IOManager.PlayerStatistics.HasGodPower(god);
		audioPool = SceneSingleton<AudioPool>.Instance;
		audioPitch = GetPitch(god);
		
		if (isUnlocked){
			image.sprite = unlockedTexture;
		}
		else{
			image.sprite = lockedTexture;
		}
		
		if (god == God.Zeus){
			Activate();
		}
		else{
			Deactivate();
		}
	}
	
	/// <summary>
	/// Replays the god's sound when its object is re-enabled while active; audioPool is assigned in
	/// Start.
	/// </summary>
	public void OnEnable(){
		if (isActivated){
			audioPool.PlaySound(-1, godSoundVolume, godsound, audioPitch);
		}
	}
	
	public void Deactivate(){
		isActivated = false;	
		PantheonEvents.FireOnDeactivateGod(god);
	}
	
	/// <summary>
	/// The guard stops a repeat call from replaying the sound and re-raising the event.
	/// </summary>
	public void Activate(){
		if (!isActivated){
			isActivated = true;	
			audioPool.PlaySound(-1, godSoundVolume, godsound, audioPitch);
			PantheonEvents.FireOnActivateGod(god);
		}
	}

	/// <summary>
	/// Values not listed keep the default pitch of 1.
	/// </summary>
	private float GetPitch(God god){
		float godPitch = 1;

		switch (god) {
		case God.Aphrodite:
			godPitch = 1.1225f;
			break;
		case God.Apollo:
			godPitch = 1.0595f;
			break;
		case God.Ares:
			godPitch = 1.4142f;
			break;
		case God.Artemis:
			godPitch = 1.1892f;
			break;
		case God.Athena:
			godPitch = 1.3348f;
			break;
		case God.Demeter:
			godPitch = 1.4142f;
			break;
		case God.Dionysus:
			godPitch = 1f;
			break;
		case God.Hades:
			godPitch = 1.1892f;
			break;
		case God.Hephaestus:
			godPitch = 1f;
			break;
		case God.Hermes:
			godPitch = 1.1892f;
			break;
		case God.Poseidon:
			godPitch = 1.1225f;
			break;
		case God.Zeus:
			godPitch = 1f;
			break;
		}

		return godPitch;
	}

	/// <summary>
	/// The active god only makes sure its object is enabled. Deactivate raises OnDeactivateGod on
	/// every call, even for gods that are already inactive.
	/// </summary>
	private void HandleOnActivateGod(God god){
		if (god != this.god){
			Deactivate();
		}
		else{
			if (!gameObject.activeSelf){
				gameObject.SetActive(true);
			}
		}
	}
}
