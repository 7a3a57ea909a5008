// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour and coroutines.
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
		public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		internal bool on = true, awoken, started, live; // live: OnEnable ran and OnDisable not yet

		public bool enabled
		{
			get => on;
			set
			{
				if (on == value) return;
				on = value;
				if (value) Engine.Wake(this);
				else if (live) { live = false; Engine.Call(this, "OnDisable"); }
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		// Runs the routine up to its first yield; it stops when this object is switched off or destroyed.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			Engine.coroutines.Add(c);
			c.Next();
			return c;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		object wait;
		int frame;
		float until;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		// null or unknown: next frame; WaitForSeconds: once the time has come; Coroutine: once it has finished.
		internal bool Ready => !done && Engine.frame > frame && Time.time + Engine.Eps >= until && !(wait is Coroutine c && !c.done);

		internal void Next()
		{
			if (!routine.MoveNext()) { done = true; return; }
			wait = routine.Current;
			frame = Engine.frame;
			// An AsyncOperation, like any yield value other than WaitForSeconds or Coroutine,
			// resumes the routine on the next frame in this stub, whereas Unity waits until the
			// AsyncOperation has finished.
			until = wait is WaitForSeconds w ? Time.time + w.seconds : 0f;
		}
	}
}
