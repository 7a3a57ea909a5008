/*
 * Bottom part of a falling pillar: destroying it while the pillar still stands also destroys the
 * upper part, and disabling it raises OnPillarDestruction for listeners.
 */
using UnityEngine;

public class LowerPillar : DestroyableObject
{
	private FallingPillar fallingPillarRoot;
	private UpperPillar upperPillarPart;
	
	public event EventManager.NoArgAction OnPillarDestruction;
	
	public void Start()
	{
		base.Start();
		fallingPillarRoot = GetComponentInParent<FallingPillar>();
		upperPillarPart = transform.parent.GetComponentInChildren<UpperPillar>();
	}
	
	public override void Destroy(int attackPower)
	{
		if (fallingPillarRoot.IsStanding)
		{
			upperPillarPart.Destroy(attackPower);
		}

		base.Destroy(attackPower);
	}
	
	public void OnDisable()
	{
		if (OnPillarDestruction != null)
		{
			OnPillarDestruction();
		}
	}
}
