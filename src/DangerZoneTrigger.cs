/*
 * Reports colliders tagged sheep or ball crossing this trigger as danger-zone events; entry passes
 * the Sheep component, and exit passes both game objects.
 */
using UnityEngine;

public class DangerZoneTrigger : MonoBehaviour 
{
	public void OnTriggerEnter (Collider other)
	{
		if (other.tag == Tags.SHEEP || other.tag == Tags.BALL)
		{
			EventManager.FireOnEnterDangerZone(other.GetComponent<Sheep>());
		}
	}
	
	public void OnTriggerExit (Collider other)
	{
		if (other.tag == Tags.SHEEP || other.tag == Tags.BALL)
		{
			EventManager.FireOnExitDangerZone(other.gameObject, gameObject);
		}
	}
}
