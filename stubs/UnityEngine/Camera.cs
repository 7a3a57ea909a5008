// Stand-in for the Unity engine: a perspective camera.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60; // vertical, in degrees

		// The enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera") return c;
				return null;
			}
		}

		// Ray from the camera's position through a viewport point ((0,0) bottom left, (1,1) top right).
		public Ray ViewportPointToRay(Vector3 p)
		{
			float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), aspect = Screen.width / (float)Screen.height;
			Vector3 local = new Vector3((2 * p.x - 1) * t * aspect, (2 * p.y - 1) * t, 1);
			return new Ray(transform.position, transform.rotation * local);
		}
	}
}
