/*
 * Makes a pillar fall after a random delay the first time a sheep or ball enters its trigger,
 * playing the fall sound, animation trigger and particles. The particles are turned off when
 * either child part raises OnPillarDestruction.
 */
using System.Collections;

using UnityEngine;

public class FallingPillar : MonoBehaviour
{
	public float minRandomDelay;
	public float maxRandomDelay = 3;
	public AudioClip pillarfall;
	public GameObject fallingPillarImpactParticles;
	public GameObject fallingPillarShakeParticles;
	public GameObject lethalCollider;

	private Animator animator;
	private LowerPillar lowerPillar;
	private UpperPillar upperPillar;
	
	public bool IsStanding { get; set; }
	
	public void Start()
	{
		animator = GetComponent<Animator>();
		audio.clip = pillarfall;
		lowerPillar = GetComponentInChildren<LowerPillar>();
		upperPillar = GetComponentInChildren<UpperPillar>();
		
		IsStanding = true;
		DisableLethalCollider();
		
		lowerPillar.OnPillarDestruction += DisableParticles;
		upperPillar.OnPillarDestruction += DisableParticles;
	}
	
	/// <summary>
	/// Runs as a coroutine; IsStanding is cleared before the wait so further entries during the
	/// delay don't start a second fall. Example: delays 0 and 3 give a wait anywhere in that range.
	/// </summary>
	public IEnumerator OnTriggerEnter(Collider c)
	{
		string tag = c.collider.tag;
		if (tag == "Sheep" || tag == "Ball")
		{
			if (IsStanding)
			{
				IsStanding = false;
				yield return new WaitForSeconds(Random.Range(minRandomDelay, maxRandomDelay));
				audio.Play();
				
				animator.SetTrigger("Fall");
				fallingPillarShakeParticles.SetActive(true);
				fallingPillarImpactParticles.SetActive(true);
			}
		}
	}

	public void EnableLethalCollider()
	{
		lethalCollider.SetActive(true);
	}
	
	public void DisableLethalCollider()
	{
		lethalCollider.SetActive(false);
	}
	
	private void DisableParticles()
	{
		fallingPillarImpactParticles.SetActive(false);
		fallingPillarShakeParticles.SetActive(false);
	}
}
