/*
 * Overrides the world rotation every frame, either with a fixed Euler angle or by turning the
 * forward axis back toward the main camera.
 */
using UnityEngine;

public class FixedGlobalRotation : MonoBehaviour 
{
	public Vector3 eulerRotation = new Vector3(0,0,0);
	public bool faceCamera = false;
	
	public void Update () 
	{
		if (faceCamera)
		{
			transform.rotation = Quaternion.LookRotation(-Camera.main.transform.forward);
		} 
		else
		{
			transform.rotation = Quaternion.Euler(eulerRotation);
		}
	}
}
