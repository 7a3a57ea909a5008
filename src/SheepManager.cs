using UnityEngine;

/// <summary>
/// Knows the size of a sheep, taken from the bounds of the sheep prefab's collider.
/// </summary>
public class SheepManager : SceneSingleton<SheepManager>
{
	public GameObject sheepPrefab;

	public Vector3 SheepSize
	{
		get { return sheepPrefab.GetComponent<Collider>().bounds.size; }
	}
}
