/*
 * Slows and sinks sheep that wade through a mud area, using curves sampled by how far each sheep
 * has crossed the trigger box in z and x. Sheep that enter are tracked in sheepWithin. Plain sheep
 * get a locked scared animation and, optionally, a hidden blob shadow, while balls have their
 * collider radius, angular drag and mass saved. Update sets elevation and speed each frame from
 * the curves, and OnTriggerExit restores what entry changed. A SoundRepeater stays muted whenever
 * no sheep is inside.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SoundRepeater))]
public class Mud : MonoBehaviour
{
	public AnimationCurve sheepElevationZ;
	public AnimationCurve sheepElevationX;
	public AnimationCurve sheepSpeedZ;
	public AnimationCurve sheepSpeedX;
	public bool hideShadow = true;

	private float colliderLength;
	private float colliderWidth;
	/// <summary>
	/// Front and left edges of the collider, taken as the transform position minus half the bounds
	/// size; advancement is 0 at these edges and 1 at the far ones.
	/// </summary>
	private float colliderFrontPositionZ;
	private float colliderLeftPositionX;
	private IList<Sheep> sheepWithin = new List<Sheep>();
	/// <summary>
	/// One saved set, overwritten by each Ball that enters and restored on every Ball exit.
	/// </summary>
	private float rollingSheepOriginalColliderRadius;
	private float rollingSheepOriginalAngularDrag;
	private float rollingSheepOriginalMass;
	private SoundRepeater soundRepeater;
	
	public void Start()
	{
		colliderLength = collider.bounds.size.z;
		colliderWidth = collider.bounds.size.x;
		colliderFrontPositionZ = transform.position.z - colliderLength / 2f;
		colliderLeftPositionX = transform.position.x - colliderWidth / 2f;

		soundRepeater = GetComponent<SoundRepeater>();
		soundRepeater.mute = true;
	}
	
	public void OnTriggerEnter(Collider other)
	{
		string tag = other.tag;
		
		if (tag != "Sheep" && tag != "Ball")
		{
			return;
		}
		
		Sheep sheep = other.GetComponent<Sheep>();
		
		if (tag == "Sheep")
		{
			sheep.SetAnimationState(AnimationStates.Sheep.SCARED);
			sheep.LockAnimationState = true;

			if (hideShadow)
			{
				HideShadow(sheep);
			}
		}
		else if (tag == "Ball")
		{
			rollingSheepOriginalColliderRadius = sheep.GetComponent<SphereCollider>().radius;
			rollingSheepOriginalAngularDrag = sheep.rigidbody.angularDrag;
			rollingSheepOriginalMass = sheep.rigidbody.mass;
		}

		sheepWithin.Add(sheep);

		if (soundRepeater.mute && sheepWithin.Count > 0)
		{
			soundRepeater.mute = false;
		}
	}
	
	public void Update()
	{
		// A sheep destroyed or switched off in the mud sends no trigger exit, so it is dropped here.
		for (int i = sheepWithin.Count - 1; i >= 0; i--)
		{
			// Iterating backwards lets RemoveAt drop entries without skipping the next one.
			if (sheepWithin[i] == null || !sheepWithin[i].gameObject.activeInHierarchy)
			{
				sheepWithin.RemoveAt(i);
			}
		}

		if (!soundRepeater.mute && sheepWithin.Count == 0)
		{
			soundRepeater.mute = true;
		}

		foreach (Sheep sheep in sheepWithin)
		{
			// Example: mud centred at z 10 with length 4 has its front at 8, so a sheep at z 9 has
			// advancementZ 0.25.
			float distanceZ = sheep.transform.position.z - colliderFrontPositionZ;
			float distanceX = sheep.transform.position.x - colliderLeftPositionX;
			float advancementZ = distanceZ / colliderLength;
			float advancementX = distanceX / colliderWidth;
			
			if (sheep.tag == "Sheep")
			{
				// Elevation is applied to the root_ctrl child, not to the sheep transform, so only
				// that child is raised or lowered.
				Transform model = sheep.transform.Find("root_ctrl");
				
				UpdatePositionNormalSheep(sheep, model, advancementZ, advancementX);
				UpdateSpeedNormalSheep(sheep, advancementZ, advancementX);
			}
			else if (sheep.tag == "Ball")
			{
				UpdateRollingSheep(sheep, advancementZ, advancementX);
			}
		}
	}
	
	public void OnTriggerExit(Collider other)
	{
		string tag = other.tag;
		
		if (tag != "Sheep" && tag != "Ball")
		{
			return;
		}
		
		Sheep sheep = other.GetComponent<Sheep>();
		
		if (tag == "Sheep")
		{
			Transform model = other.transform.Find("root_ctrl");
			// Puts the model back at height 0 and undoes the speed change and animation lock set
			// while the sheep was inside.
			model.position = new Vector3(model.position.x, 0, model.position.z);
			sheep.SetAnimationState(AnimationStates.Sheep.RUNNING);
			sheep.LockAnimationState = false;
			sheep.SpeedMultiplier = 1;

			if (hideShadow)
			{
				ShowShadow(sheep);
			}
		}
		else if(tag == "Ball")
		{
			sheep.GetComponent<SphereCollider>().radius = rollingSheepOriginalColliderRadius;
			sheep.rigidbody.angularDrag = rollingSheepOriginalAngularDrag;
			sheep.rigidbody.mass = rollingSheepOriginalMass;
		}

		sheepWithin.Remove(sheep);

		if (!soundRepeater.mute && sheepWithin.Count == 0)
		{
			soundRepeater.mute = true;
		}
	}
	
	/// <summary>
	/// The two curve values are multiplied and then given the sign of their sum, so two negatives
	/// don't turn positive: 0.5 and 0.8 give 0.4, while -0.5 and -0.8 give -0.4.
	/// </summary>
	private void UpdateSpeedNormalSheep(Sheep sheep, float advancementZ, float advancementX)
	{
		float speedZ = sheepSpeedZ.Evaluate(advancementZ);
		float speedX = sheepSpeedX.Evaluate(advancementX);
		float speed = speedZ * speedX;
		speed *= Mathf.Sign(speedZ + speedX);
		sheep.SpeedMultiplier = speed;
	}
	
	private void UpdatePositionNormalSheep(Sheep sheep, Transform sheepModel, float advancementZ, float advancementX)
	{
		float elevationZ = sheepElevationZ.Evaluate(advancementZ);
		float elevationX = sheepElevationX.Evaluate(advancementX);
		float elevation = elevationZ * elevationX;
		elevation *= Mathf.Sign(elevationZ + elevationX);
		// Sets world y directly, so the curve value is an absolute height.
		sheepModel.position = new Vector3(sheepModel.position.x, elevation, sheepModel.position.z);
	}
	
	/// <summary>
	/// Uses the speed curves to scale the ball: speed 0.5 keeps the saved radius (0.5 × 2) and
	/// doubles angular drag and mass.
	/// </summary>
	private void UpdateRollingSheep(Sheep sheep, float advancementZ, float advancementX)
	{
		float speedZ = sheepSpeedZ.Evaluate(advancementZ);
		float speedX = sheepSpeedX.Evaluate(advancementX);
		float speed = speedZ * speedX;
		speed *= Mathf.Sign(speedZ + speedX);
		
		sheep.GetComponent<SphereCollider>().radius = rollingSheepOriginalColliderRadius * speed * 2;
		sheep.rigidbody.angularDrag = rollingSheepOriginalAngularDrag / speed;
		sheep.rigidbody.mass = rollingSheepOriginalMass / speed;
	}

	private void HideShadow(Sheep sheep)
	{
		Transform shadow = sheep.transform.Find("BlobShadow");
		// Only the renderer is toggled; the BlobShadow child must exist, or this throws.
		shadow.renderer.enabled = false;
	}

	private void ShowShadow(Sheep sheep)
	{
		Transform shadow = sheep.transform.Find("BlobShadow");
		shadow.renderer.enabled = true;
	}
}
