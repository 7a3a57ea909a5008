/*
 * Raises a wall with dust and sound at level end, but only when at least one sheep was collected;
 * the wall and dust start hidden, and the static event is removed on destroy.
 */
using UnityEngine;

public class RisingWall : MonoBehaviour
{
	public GameObject wallWithAnimation;
	public GameObject dustParticle;
	public AudioClip wallRise;
	
	void Start()
	{
		LevelEvents.OnLevelEnd += HandleOnLevelEnd;
		
		wallWithAnimation.SetActive(false);
		dustParticle.SetActive(false);
	}
	
	void HandleOnLevelEnd (ScoreScreen.ScoreScreenInfo scoreInfo)
	{
		if (scoreInfo.sheepCollected == 0)
		{
			return;
		}

		wallWithAnimation.SetActive(true);
		dustParticle.SetActive(true);
		audio.clip = wallRise;
		audio.Play();
	}
	
	void OnDestroy()
	{
		LevelEvents.OnLevelEnd -= HandleOnLevelEnd;
	}
}
