/*
 * Contract for things an attack can destroy: they take the attack power, report a type id and give
 * a lightning hit point.
 */
using UnityEngine;

public interface IDestroyable
{
	void Destroy(int attackPower);
	int GetDestroyableType();
	Vector3 GetLightningHitPosition();
}
