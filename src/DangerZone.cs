using UnityEngine;

public class DangerZone : MonoBehaviour
{
	[Range(0.0f, 1.0f)]
	public float dangerZoneScreenCoverage = 0.2f; // The size of the danger zone in percentage of the screen as measured from the bottom
	[Range(0.0f, 1.0f)]
	public float deathZoneScreenCoverage = 0.1f; // The size of the death zone in percentage of the screen as measured from the bottom
	/// <summary>
	/// Incremented and decremented by trigger events only; it is never clamped.
	/// </summary>
	public int SheepInDangerZone { get; private set; } // Keeps track of all the sheep in the danger zone

	private Transform dangerZone;
	private Transform deathZone;
	private BoxCollider dangerZoneCollider;
	private BoxCollider deathZoneCollider;
	private bool isPaused; // Freezes all actions in the danger zone when flipped on

	public void Start ()
	{
		EventManager.OnPause += OnPause;
		EventManager.OnResume += OnResume;
		EventManager.OnEnterDangerZone += RegisterSheepEnterDangerZone;
		EventManager.OnExitDangerZone += RegisterSheepExitDangerZone;
		SheepInDangerZone = 0;
		
		dangerZone = transform.FindChild("DangerZone");
		dangerZoneCollider = dangerZone.GetComponent<BoxCollider>();
		deathZone = transform.FindChild("DeathZone");
		deathZoneCollider = deathZone.GetComponent<BoxCollider>();

		// Resize the danger and death zone to match the visible area of the camera
		// Creating the danger and death zones to always fit only the visible part. Quite elegant but complex
		float middleBottomZ = SceneSingleton<ProgressPoint>.Instance.GetScreenMiddleBottom().z;
		float middleTopZ = SceneSingleton<ProgressPoint>.Instance.GetScreenMiddleTop().z;
		float screenDistanceZ = middleTopZ - middleBottomZ;
		// Width follows the level boundary's x scale and height the sheep size.
		dangerZoneCollider.size = new Vector3(FindObjectOfType<LevelBoundary>().transform.localScale.x, 
			SceneSingleton<SheepManager>.Instance.SheepSize.y, screenDistanceZ * dangerZoneScreenCoverage);
		deathZoneCollider.size = new Vector3(FindObjectOfType<LevelBoundary>().transform.localScale.x, 
			SceneSingleton<SheepManager>.Instance.SheepSize.y, screenDistanceZ * deathZoneScreenCoverage);
		
		// Handle offset
		dangerZoneCollider.center += new Vector3(0.0f, dangerZoneCollider.size.y / 2.0f, dangerZoneCollider.size.z / 2.0f);
		deathZoneCollider.center += new Vector3(0.0f, deathZoneCollider.size.y / 2.0f, deathZoneCollider.size.z / 2.0f);
	}
	
	public void Update()
	{
		if (isPaused)
		{
			return;
		}
		
		// Keeps the zones glued to the bottom edge of the screen as the view advances.
		transform.position = SceneSingleton<ProgressPoint>.Instance.GetScreenMiddleBottom();
	}
	
	public void RegisterSheepEnterDangerZone(Sheep sheep)
	{
		SheepInDangerZone++;
	}
	
	/// <summary>
	/// Firing at zero or below means the event also fires if exits outnumber enters; the sheep
	/// passed may lack a Sheep component when a ball exits.
	/// </summary>
	public void RegisterSheepExitDangerZone(GameObject sheep, GameObject dangerZone)
	{
		SheepInDangerZone--;
		
		if (SheepInDangerZone <= 0)
		{
			EventManager.FireOnLastSheepExitDangerZone(sheep.GetComponent<Sheep>());
		}
	}
	
	public void OnPause()
	{
		isPaused = true;
	}
	
	public void OnResume()
	{
		isPaused = false;
	}

	public void OnDestroy ()
	{
		EventManager.OnPause -= OnPause;
		EventManager.OnResume -= OnResume;
		EventManager.OnEnterDangerZone -= RegisterSheepEnterDangerZone;
		EventManager.OnExitDangerZone -= RegisterSheepExitDangerZone;
	}
}
