// Stand-in for the Unity engine: Object (null semantics, Instantiate, Destroy, find), attributes, Debug.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		static bool IsNull(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || IsNull(a) && IsNull(b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
		public override int GetHashCode() => base.GetHashCode();

		// Deep copy of the GameObject (or of a component's GameObject) at the scene root.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
			var copy = Copy(original as GameObject ?? ((Component)original).gameObject, map);
			foreach (var pair in map)
				if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			copy.name += "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			Engine.Enter(copy);
			return map[original];
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			var t = (original as GameObject)?.transform ?? ((Component)(Object)original).transform;
			return (T)Instantiate(original, t.position, t.rotation);
		}

		static GameObject Copy(GameObject s, Dictionary<object, Object> map)
		{
			var g = new GameObject(s.name, false) { tag = s.tag, activeSelf = s.activeSelf };
			map[s] = g;
			foreach (var c in s.components)
				map[c] = c.GetType() == typeof(Transform) ? g.transform : g.Attach(c.GetType());
			g.transform.localPosition = s.transform.localPosition;
			g.transform.localRotation = s.transform.localRotation;
			g.transform.localScale = s.transform.localScale;
			foreach (var child in s.transform.children)
				Copy(child.gameObject, map).transform.SetParent(g.transform, false);
			return g;
		}

		/// <summary>
		/// Copies every instance field below the engine base classes, private ones included, except
		/// delegate fields. Unity clones only serialized fields, so non-serialized private fields
		/// there start at their defaults.
		/// </summary>
		static void CopyFields(Component s, Component d, Dictionary<object, Object> map)
		{
			if (s is Behaviour b) ((Behaviour)d).on = b.on;
			for (var t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(d, Remap(f.GetValue(s), map));
		}

		static object Remap(object v, Dictionary<object, Object> map)
		{
			if (v is Object o && map.TryGetValue(o, out var n)) return n;
			if (v is not Array a) return v;
			var c = (Array)a.Clone();
			for (int i = 0; i < c.Length; i++) c.SetValue(Remap(c.GetValue(i), map), i);
			return c;
		}

		public static void Destroy(Object obj, float t = 0f) => Engine.destroys.Add((obj, Time.time + t));

		public static void DontDestroyOnLoad(Object target)
		{
			var g = target as GameObject ?? (target as Component)?.gameObject;
			if (!(g is null)) Engine.Root(g).keep = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object =>
			Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine(message);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
}
