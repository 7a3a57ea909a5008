// Stand-in for the Unity engine: the host's Engine (frames, lifecycle, scenes, input) and the static services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal const float Eps = 1e-4f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static string pendingLoad;
		internal static int frame;
		static double clock, fixedClock; // fixedClock: time of the last physics step, every 0.02 s as in the engine
		static bool pressed, released;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();

		public static void Step(float deltaTime = 1f / 60f)
		{
			frame++;
			clock += deltaTime;
			Time.deltaTime = deltaTime;
			Time.time = (float)clock;
			Input.down = pressed;
			Input.up = released;
			pressed = released = false;
			foreach (var b in Live()) if (!b.started && b.live) { b.started = true; Call(b, "Start"); }
			for (; fixedClock + 0.02 <= clock + Eps; fixedClock += 0.02)
				foreach (var b in Live()) if (b.started && b.live) Call(b, "FixedUpdate");
			// Only Start, FixedUpdate and Update are called in this stub. Unity also calls
			// LateUpdate after every Update, so a behaviour that relies on LateUpdate never runs
			// it here.
			foreach (var b in Live()) if (b.started && b.live) Call(b, "Update");
			foreach (var c in coroutines.ToArray()) if (c.Ready) c.Next();
			coroutines.RemoveAll(c => c.done);
			float now = Time.time + Eps;
			var due = destroys.FindAll(d => d.time <= now);
			destroys.RemoveAll(d => d.time <= now);
			foreach (var d in due) DestroyNow(d.obj);
			if (pendingLoad != null)
			{
				var name = pendingLoad;
				pendingLoad = null;
				LoadScene(name);
			}
			else if (loads.Find(o => o.allowSceneActivation) is AsyncOperation op)
			{
				loads.Remove(op);
				op.progress = 1f;
				op.isDone = true;
				LoadScene(op.scene);
			}
		}

		public static void Run(float seconds, float deltaTime = 1f / 60f)
		{
			for (int n = (int)Math.Ceiling(seconds / deltaTime - Eps); n > 0; n--) Step(deltaTime);
		}

		public static void RegisterScene(string name, Action build) => scenes[name] = build;

		// Destroys everything not kept by DontDestroyOnLoad, then builds the scene (empty if unregistered).
		public static void LoadScene(string name)
		{
			foreach (var o in objects.ToArray()) if (o.transform.parent is null && !o.keep) DestroyNow(o);
			Application.loadedLevelName = name;
			if (scenes.TryGetValue(name, out var build)) build();
		}

		public static void Reset()
		{
			foreach (var o in objects.ToArray()) if (o.transform.parent is null) DestroyNow(o);
			objects.Clear();
			coroutines.Clear();
			destroys.Clear();
			loads.Clear();
			scenes.Clear();
			pendingLoad = null;
			PlayerPrefs.DeleteAll();
			Resources.cache.Clear();
			pressed = released = Input.down = Input.up = false;
			Input.mousePosition = Vector3.zero;
			Input.touches = new Touch[0];
			Input.multiTouchEnabled = true;
			frame = 0;
			clock = fixedClock = 0;
			Time.time = Time.deltaTime = 0f;
			AudioListener.pause = false;
			Screen.width = 1024;
			Screen.height = 768;
			Application.loadedLevelName = "";
		}

		public static void SetMousePosition(Vector3 position) => Input.mousePosition = position;
		public static void PressMouse() => pressed = true;
		public static void ReleaseMouse() => released = true;
		public static void Click(Vector3 position) { SetMousePosition(position); PressMouse(); ReleaseMouse(); }
		public static void SetTouches(params Touch[] touches) => Input.touches = touches ?? new Touch[0];

		// ---- lifecycle (used by the other engine classes) ----

		static Behaviour[] Live() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Behaviour>()).ToArray();

		internal static GameObject Root(GameObject g)
		{
			var t = g.transform;
			while (!(t.parent is null)) t = t.parent;
			return t.gameObject;
		}

		static IEnumerable<GameObject> Hierarchy(GameObject g) =>
			new[] { g }.Concat(g.transform.children.ToArray().SelectMany(c => Hierarchy(c.gameObject)));

		// The message method declared by the most derived class (public or not), with n parameters.
		internal static MethodInfo Message(Type type, string name, int n)
		{
			if (messages.TryGetValue((type, name, n), out var m)) return m;
			for (var t = type; m == null && t != null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(i => i.Name == name && i.GetParameters().Length == n);
			return messages[(type, name, n)] = m;
		}

		internal static object Invoke(MethodInfo m, object target, object[] args) =>
			m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);

		internal static void Call(Behaviour b, string name)
		{
			var m = Message(b.GetType(), name, 0);
			if (m != null) Invoke(m, b, null);
		}

		// Awake the first time the object is active, then OnEnable if enabled; both re-check the state.
		internal static void Wake(Behaviour b)
		{
			if (b.destroyed || b.gameObject is null || !b.gameObject.activeInHierarchy) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.on && !b.live && !b.destroyed && b.gameObject.activeInHierarchy) { b.live = true; Call(b, "OnEnable"); }
		}

		internal static void Refresh(GameObject g, bool wasActive)
		{
			if (g.activeInHierarchy == wasActive) return;
			if (wasActive) Deactivate(g);
			else Activate(g);
		}

		static void Activate(GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (var b in g.components.OfType<Behaviour>().ToArray()) Wake(b);
			foreach (var c in g.transform.children.ToArray()) Activate(c.gameObject);
		}

		static void Deactivate(GameObject g)
		{
			if (g.activeInHierarchy) return;
			foreach (var b in g.components.OfType<Behaviour>().ToArray()) Disable(b);
			foreach (var c in g.transform.children.ToArray()) Deactivate(c.gameObject);
		}

		static void Disable(Behaviour b)
		{
			foreach (var c in coroutines) if (ReferenceEquals(c.owner, b)) c.done = true;
			if (b.live) { b.live = false; Call(b, "OnDisable"); }
		}

		// Puts a copied hierarchy into the scene and runs its lifecycle.
		internal static void Enter(GameObject g)
		{
			foreach (var o in Hierarchy(g)) { o.inScene = true; objects.Add(o); }
			Activate(g);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject g)
			{
				bool was = g.activeInHierarchy;
				g.activeSelf = false;
				Refresh(g, was);
				foreach (var b in Hierarchy(g).SelectMany(o => o.components.OfType<Behaviour>()).Where(b => b.awoken).ToArray())
					Call(b, "OnDestroy");
				g.transform.Detach();
				foreach (var o in Hierarchy(g).ToArray())
				{
					objects.Remove(o);
					o.destroyed = true;
					foreach (var c in o.components) c.destroyed = true;
				}
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is Behaviour b)
				{
					Disable(b);
					if (b.awoken) Call(b, "OnDestroy");
				}
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else if (!(obj is Transform)) obj.destroyed = true;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static bool down, up;
		public static Vector3 mousePosition { get; internal set; }
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static int touchCount => touches.Length;
		public static bool multiTouchEnabled { get; set; } = true;
		/// <summary>
		/// Only button 0 can read as down or up here, and only during the next Step after
		/// PressMouse or ReleaseMouse. Unity also reports the right and middle buttons, so any
		/// other button number always gives false in this stub.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
	}

	public static class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
	}

	public enum ThreadPriority { Low, BelowNormal, Normal, High }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "UnityStandIn");
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

		// Both load at the end of the frame (the async one once its activation is allowed).
		public static void LoadLevel(string name) => Engine.pendingLoad = name;

		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation { scene = name };
			Engine.loads.Add(op);
			return op;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string scene;
		/// <summary>
		/// Progress starts at 0.9 in this stub. Unity's rises from 0 while the scene loads and only
		/// holds at 0.9 while allowSceneActivation is false.
		/// </summary>
		public float progress { get; internal set; } = 0.9f;
		public bool isDone { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in this dictionary and are gone when the process ends, while Unity's
		/// PlayerPrefs are saved to disk and kept between runs.
		/// </summary>
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetString(string key, string value) => values[key] = value;
		public static void DeleteKey(string key) => values.Remove(key);
		public static void DeleteAll() => values.Clear();
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		// No assets: a GameObject load gives a blank placeholder prefab (outside the scene), one per path.
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance != typeof(GameObject)) return null;
			// Any path gives a GameObject here, even one with no asset behind it, whereas Unity's
			// Resources.Load returns null when nothing is found at the path.
			if (!cache.TryGetValue(path, out var o)) cache[path] = o = new GameObject(path.Substring(path.LastIndexOf('/') + 1), false);
			return o;
		}
	}

	public static class AudioListener
	{
		public static bool pause { get; set; }
	}
}
