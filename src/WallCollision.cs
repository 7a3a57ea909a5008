/*
 * Puts any Sheep-tagged body that collides with this object into the HOLD state.
 */
using UnityEngine;

public class WallCollision : MonoBehaviour
{
	private void OnCollisionEnter(Collision c)
	{
		if (c.collider.tag.Equals("Sheep"))
		{
			Sheep sheep = c.collider.gameObject.GetComponent<Sheep>();
			sheep.ChangeState(Sheep.SheepState.HOLD);
		}
	}
}
