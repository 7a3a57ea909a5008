/*
 * Reports colliders tagged sheep or ball entering or leaving this trigger as death-zone events,
 * passing the collider's Sheep component in both cases.
 */
using UnityEngine;

public class DeathZoneTrigger : MonoBehaviour 
{
	public void OnTriggerEnter (Collider other)
	{
		if (other.tag == Tags.SHEEP || other.tag == Tags.BALL)
		{
			EventManager.FireOnEnterDeathZone(other.GetComponent<Sheep>());
		}
	}
	
	public void OnTriggerExit (Collider other)
	{
		if (other.tag == Tags.SHEEP || other.tag == Tags.BALL)
		{
			EventManager.FireOnExitDeathZone(other.GetComponent<Sheep>());
		}
	}
}
