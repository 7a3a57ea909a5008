/*
 * Lets one sheep at a time eat a flower in stages, with each bite adding wool and particles, until
 * the flower is used up and removed. OnTriggerEnter claims the flower for a sheep that faces it
 * and sets that sheep to EATING. Update counts down one stage time per bite and releases the sheep
 * if it is gone, rolling or has moved away. LevelEvents can speed up eating for a while through
 * ProxyEatTimer and NewEatTimer, which share a counter of running coroutines, or can reset the
 * speed.
 */
using System.Collections;

using UnityEngine;

public class Flower : MonoBehaviour {
	[Range(0, 90)]
	public float sheepFacingAngleTolerance = 0.05f;
	[Range(0, 1)]
	public float nudgeTowardsFlower = 0.1f;

	public ParticleSystem flowerParticles;
	public ParticleSystem GlimmerUpwardsParticles;
	public ParticleSystem ShinePop;
	
	public ParticleSystem glowParticles;
    public ParticleSystem consumableParticle;
	public AudioClip shimmer;
	public AudioClip shimmer2;
	
	/// <summary>
	/// Seconds to eat the whole flower; each bite takes this divided by flowerStages, so 3 seconds
	/// and 3 stages give one bite per second.
	/// </summary>
	public float defaultFlowerTimer = 3f;
	public int totalWool = 99;
	public int flowerStages = 3;

	private float flowerTimer;
	private float currentTimer;
	private int stagesLeft;
	private float woolPerStage;
	private bool isOccupied;
	private Sheep occupyingSheep;
	private GameObject eatParticle;
	private Transform flowerTransform;
	private SphereCollider flowerSphereCollider;
	private int coroutinesRunning;
	private AudioPool audioPool;
	
	public void Start()
	{
		LevelEvents.OnFlowerSpeedChange += ProxyEatTimer;
		LevelEvents.OnResetFlowerTimer += ResetEatTimer;
		
		flowerTimer = defaultFlowerTimer;
		
		currentTimer = flowerTimer / flowerStages;
		stagesLeft = flowerStages;
		// Integer division: 99 wool over 3 stages gives 33 per bite, and 100 over 3 would also
		// give 33.
		woolPerStage = totalWool / flowerStages;

		LevelEvents.FireOnFlowerSpawns(gameObject);
		
		flowerTransform = transform;
		flowerSphereCollider = GetComponent<SphereCollider>();
		audioPool = SceneSingleton<AudioPool>.Instance;
	}
	
	public void Update()
	{
		if (isOccupied)
		{
			if (occupyingSheep == null)
			{
				isOccupied = false;
				return;
			}

			if (occupyingSheep.State == Sheep.SheepState.ROLLING)
			{
				isOccupied = false;
				occupyingSheep = null;
				return;
			}

			// A sheep farther away than twice the collider radius is released back to its previous
			// state; the radius is the component's unscaled value.
			if ((occupyingSheep.transform.position - flowerTransform.position).magnitude > flowerSphereCollider.radius * 2)
			{
				occupyingSheep.ChangeState(occupyingSheep.PreviousState);
				isOccupied = false;
				occupyingSheep = null;
				return;
			}
			
			currentTimer -= Time.deltaTime;

			// Turns the sheep at most 2 degrees per frame toward the flower.
			occupyingSheep.transform.rotation = Quaternion.RotateTowards(occupyingSheep.transform.rotation, Quaternion.LookRotation(flowerTransform.position - occupyingSheep.transform.position), 2f);

			if (currentTimer <= 0)
			{
				TakeBiteOfFlower();
				currentTimer = flowerTimer / flowerStages;
			}
		}
	}
	
	public void OnTriggerEnter(Collider c)
	{
		// Eating starts only on a free flower and for a sheep facing it within
		// sheepFacingAngleTolerance degrees; the sheep is then pulled nudgeTowardsFlower units
		// toward the centre.
		if (!isOccupied && c.tag == "Sheep" && IsFacingFlower(c.gameObject))
		{
			isOccupied = true;
			occupyingSheep = c.gameObject.GetComponent<Sheep>();
			occupyingSheep.ChangeState(Sheep.SheepState.EATING);
			c.transform.position += (transform.position - c.transform.position).normalized * nudgeTowardsFlower;
		}
	}
	
	public void OnTriggerExit(Collider c)
	{
		if (c.tag != "Sheep")
		{
			return;
		}
		
		if (occupyingSheep == null)
		{
			return;
		}
		
		// Releases the flower only when the leaving sheep is the one eating; no state change is
		// made here, unlike the distance check in Update.
		if (c.gameObject == occupyingSheep.gameObject)
		{
			isOccupied = false;
			occupyingSheep = null;
		}
	}

	public void OnDestroy()
	{
		LevelEvents.OnFlowerSpeedChange -= ProxyEatTimer;
		LevelEvents.OnResetFlowerTimer -= ResetEatTimer;
	}
	
	public void ProxyEatTimer(float flowerTimer, float timeUntilRevert)
	{
        consumableParticle.Stop();
        consumableParticle.Play();
        StartCoroutine(NewEatTimer(flowerTimer, timeUntilRevert));
	}

	public void ResetEatTimer()
	{
		flowerTimer = defaultFlowerTimer;
	}

	private void TakeBiteOfFlower()
	{		
		AddWoolToSheep();
		stagesLeft--;
		
		// After the last bite the flower hides, turns off its ground glow, frees the sheep and
		// disables itself so Update stops; it is destroyed 1.5 seconds later.
		if (stagesLeft == 0)
		{
			GlimmerUpwardsParticles.Emit(25);
			glowParticles.enableEmission = false;
			audioPool.PlaySound(-1, 1, shimmer2, 1f);
			
			renderer.enabled = false;
			Destroy(gameObject, 1.5f);
			GetComponentInChildren<FlowerGroundGlow>().gameObject.SetActive(false);
			occupyingSheep.ChangeState(occupyingSheep.PreviousState);
			enabled = false;
		}
		else
		{
			audioPool.PlaySound(-1, 1, shimmer, 1f);
		}
	}
	
	/// <summary>
	/// Example: if a second speed change arrives while the first still waits, the counter is 2, so
	/// its timer is not applied; the first to finish sees 2 and keeps the timer, and the last sees
	/// 1 and restores the default.
	/// </summary>
	private IEnumerator NewEatTimer(float newTimer, float timeUntilRevert)
	{
		coroutinesRunning += 1;
		// only this coroutine is running, so update the timer since this coroutine finishes last
		if (coroutinesRunning <= 1)
		{
			flowerTimer = newTimer;
			// The next bite waits one bite of the new timer; for example a new timer of 1.5 with 3
			// stages gives 0.5.
			currentTimer = newTimer / flowerStages;
		}
		
		yield return new WaitForSeconds(timeUntilRevert);
		
		// only revert that timer back to default if this coroutine is the only active one
		if (coroutinesRunning <= 1)
		{
			ResetEatTimer();
		}
		
		coroutinesRunning--;
	}
	
	private void AddWoolToSheep()
	{
		Wool wool = occupyingSheep.GetComponent<Wool>();
		// Passes one bite's duration at the current flowerTimer to the wool growth coroutine, then
		// adds one stage's wool.
		StartCoroutine(wool.IncreaseWoolSize(flowerTimer / flowerStages));
		wool.IncreaseWoolAmount(woolPerStage);
		
		flowerParticles.Emit(10);
		GlimmerUpwardsParticles.Emit(10);
		ShinePop.Emit(1);
	}
	
	/// <summary>
	/// Vector3.Angle gives 0 to 180 degrees between the sheep's forward direction and the direction
	/// to the flower.
	/// </summary>
	private bool IsFacingFlower(GameObject sheep)
	{
		Vector3 directionToFlower = flowerTransform.position - sheep.transform.position;
		return Vector3.Angle(directionToFlower, sheep.transform.forward) <= sheepFacingAngleTolerance;
	}
}
