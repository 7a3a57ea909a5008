// Stand-in for the Unity engine: GameObject (components, activation, lookup, SendMessage).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene, keep;

		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => inScene && activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		public Transform transform { get; private set; }
		public Renderer renderer => GetComponent<Renderer>();

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (var t in components) AddComponent(t);
		}

		// inScene false: a prefab, outside the scene and never awoken.
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			Attach(typeof(Transform));
			if (inScene) Engine.objects.Add(this);
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			Engine.Refresh(this, was);
		}

		// Creates the component without lifecycle; a Transform type replaces the current Transform.
		internal Component Attach(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			if (c is Transform t)
			{
				if (!(transform is null))
				{
					t.Take(transform);
					transform.destroyed = true;
					components.Remove(transform);
				}
				components.Insert(0, t);
				transform = t;
			}
			else components.Add(c);
			return c;
		}

		public Component AddComponent(Type type)
		{
			if (type == transform.GetType()) return transform;
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) is null) AddComponent(r.type);
			var c = Attach(type);
			if (c is Behaviour b) Engine.Wake(b);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T>() => InChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => InChildren<T>().ToArray();

		// Self first, then the children depth-first; only active objects count.
		IEnumerable<T> InChildren<T>() =>
			!activeInHierarchy ? Enumerable.Empty<T>()
			: components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.InChildren<T>()));

		public T GetComponentInParent<T>()
		{
			for (var t = transform; !(t is null); t = t.parent)
				if (t.gameObject.activeInHierarchy)
				{
					var c = t.gameObject.GetComponent<T>();
					if (c != null) return c;
				}
			return default;
		}

		public void SendMessage(string methodName) => Send(methodName, false, null);
		public void SendMessage(string methodName, object value) => Send(methodName, true, value);

		// Calls the method on each Behaviour declaring it; an IEnumerator result runs as a coroutine.
		void Send(string methodName, bool hasValue, object value)
		{
			foreach (var b in components.OfType<Behaviour>().ToArray())
			{
				var m = (hasValue ? Engine.Message(b.GetType(), methodName, 1) : null) ?? Engine.Message(b.GetType(), methodName, 0);
				// A message that no Behaviour declares is skipped silently in this stub. Unity's
				// SendMessage, with its default RequireReceiver option, logs an error when nothing
				// received it.
				if (m == null) continue;
				var r = Engine.Invoke(m, b, m.GetParameters().Length == 0 ? null : new[] { value });
				if (r is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
			}
		}

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && Matches(o.transform, name.Split('/')));

		// Path "a/b" matches a b under an a; a leading "/" requires a to be a root.
		static bool Matches(Transform t, string[] parts)
		{
			for (int i = parts.Length - 1; i >= 0; i--, t = t?.parent)
			{
				if (i == 0 && parts[0] == "" && parts.Length > 1) return t is null;
				if (t is null || t.name != parts[i]) return false;
			}
			return true;
		}

		/// <summary>
		/// Any tag gives an array here, empty if nothing matches, whereas Unity throws a
		/// UnityException for a tag that is not defined in the project's tag list.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			Engine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
	}
}
