/*
 * After the base Destroy, plays a sound through the shared pool for any type other than HARD, or
 * for HARD at DestroyHardAtLevel power or more.
 */
using UnityEngine;

public class DestroyableObjectWithSound : DestroyableObject 
{
	public AudioClip destructionSound;
	[Range(0.0f, 1.0f)]
	public float volume = 1.0f;

	public override void Destroy(int attackPower)
	{
		base.Destroy(attackPower);
		
		if (attackPower >= DestroyHardAtLevel || type != DestroyableType.HARD)
		{
			SceneSingleton<AudioPool>.Instance.PlaySound(-1, volume, destructionSound, 1.0f);
		}
	}
}
