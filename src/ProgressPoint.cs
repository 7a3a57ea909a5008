using UnityEngine;

/// <summary>
/// Finds where the main camera's view through the middle of the screen's bottom and top edges meets
/// the ground plane y = 0.
/// </summary>
public class ProgressPoint : SceneSingleton<ProgressPoint>
{
	public Vector3 GetScreenMiddleBottom()
	{
		return GetGroundPoint(0.0f);
	}

	public Vector3 GetScreenMiddleTop()
	{
		return GetGroundPoint(1.0f);
	}

	private Vector3 GetGroundPoint(float viewportY)
	{
		Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, viewportY, 0.0f));
		float distance;
		new Plane(Vector3.up, Vector3.zero).Raycast(ray, out distance);
		return ray.GetPoint(distance);
	}
}
