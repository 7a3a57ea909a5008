using UnityEngine;

// Creates randomisation in the pitch of footsteps so the player possibly won't hear
// the same sound twice in a row
public class Footsteps : MonoBehaviour 
{
	public AudioClip footStepone;
	[Range (0f, 2f)]
	public float footMinPitch = 0.9f;
	[Range (0f, 2f)]
	public float footMaxPitch = 1.2f;

	public void Start () 
	{
		audio.clip = footStepone;
	}
		

	/// <summary>
	/// Each terrain contact picks a new pitch between footMinPitch and footMaxPitch, e.g. 0.9 to
	/// 1.2 by default.
	/// </summary>
	public void OnTriggerEnter (Collider hit) 
	{
		if (hit.gameObject.tag == "Terrain") 
		{
			audio.pitch = Random.Range(footMinPitch,footMaxPitch);
			audio.Play();
		}
	}
}
