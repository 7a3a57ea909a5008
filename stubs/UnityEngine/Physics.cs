// Stand-in for the Unity engine: colliders and rigidbodies (nothing is simulated; the host sends the messages).
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		/// <summary>
		/// Unity derives a collider's bounds from its actual shape; this base stub returns a box at
		/// the position, sized by lossyScale.
		/// </summary>
		public virtual Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one, center;
		public override Bounds bounds =>
			new Bounds(transform.position + Vector3.Scale(center, transform.lossyScale), Vector3.Scale(size, transform.lossyScale));
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float m = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
				return new Bounds(transform.position + Vector3.Scale(center, s), Vector3.one * (2 * radius * m));
			}
		}
	}

	public class Collision
	{
		public Collision(Collider collider) { this.collider = collider; }
		public Collider collider { get; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public class Rigidbody : Component
	{
		public float mass = 1, angularDrag = 0.05f;
	}
}
