// Stand-in for the Unity engine: Transform (hierarchy and world/local space) and RectTransform.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get => parentT is null ? localPosition : parentT.TransformPoint(localPosition);
			set => localPosition = parentT is null ? value : Div(Quaternion.Inverse(parentT.rotation) * (value - parentT.position), parentT.lossyScale);
		}

		public Quaternion rotation
		{
			get => parentT is null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}

		/// <summary>
		/// Multiplies scales along the parent chain and ignores rotation; Unity's lossyScale
		/// accounts for rotated parents, so results differ when a rotated parent has non-uniform
		/// scale.
		/// </summary>
		public Vector3 lossyScale => parentT is null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);
		static Vector3 Div(Vector3 a, Vector3 s) => new Vector3(a.x / s.x, a.y / s.y, a.z / s.z);

		public Transform parent { get => parentT; set => SetParent(value); }

		// Makes this the last child of p (also when p is the current parent).
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = gameObject.activeInHierarchy;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				localScale = p is null ? scale : Div(scale, p.lossyScale);
			}
			Engine.Refresh(gameObject, was);
		}

		internal void Detach() { parentT?.children.Remove(this); parentT = null; }

		// Takes the place of the Transform o replaces (RectTransform added to the object).
		internal void Take(Transform o)
		{
			localPosition = o.localPosition;
			localRotation = o.localRotation;
			localScale = o.localScale;
			parentT = o.parentT;
			if (!(parentT is null)) parentT.children[parentT.children.IndexOf(o)] = this;
			children.AddRange(o.children);
			foreach (var c in children) c.parentT = this;
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		// A child by name, or a path "a/b" through the children.
		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
				if ((t = t.children.Find(c => c.name == part)) is null) return null;
			return t;
		}

		public Transform FindChild(string name) => Find(name);
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// Unity measures anchoredPosition from the anchor reference point; here it is simply
		/// localPosition's x and y.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get => new Vector2(localPosition.x, localPosition.y);
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}

		public Vector2 sizeDelta { get; set; }
	}
}
