/*
 * Top pillar part; disabling it raises OnPillarDestruction for listeners.
 */
using UnityEngine;

public class UpperPillar : DestroyableObject
{
	public event EventManager.NoArgAction OnPillarDestruction;
	
	public void OnDisable()
	{
		if (OnPillarDestruction != null)
		{
			OnPillarDestruction();
		}
	}
}
