// Stand-in for the Unity engine: an Animator without a controller; the host plays states with Play(name).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string state;
		public float normalizedTime { get; internal set; }
		public bool IsName(string name) => state != "" && state == name;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> p = new Dictionary<string, object>();
		string state = "";
		float entered;

		// Switched on again, it starts from its default state.
		void OnEnable() { state = ""; entered = Time.time; }

		public void SetBool(string name, bool value) => p[name] = value;
		public bool GetBool(string name) => p.TryGetValue(name, out object v) && v is true;
		public void SetInteger(string name, int value) => p[name] = value;
		public int GetInteger(string name) => p.TryGetValue(name, out object v) && v is int i ? i : 0;
		public void SetTrigger(string name) => p[name] = true;
		public bool GetTrigger(string name) => GetBool(name); // a trigger stays set
		public void StopPlayback() { }

		public void Play(string stateName) { state = stateName; entered = Time.time; }

		// normalizedTime: seconds in the current state over a one-second length.
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
			new AnimatorStateInfo { state = state, normalizedTime = Time.time - entered };
	}
}
