// Stand-in for the Unity engine's Animator and StateMachineBehaviour. Clips are missing assets: the animator
// keeps its parameters and reports each state it is asked to play to the host (Animator.Played), which
// sends that clip's animation events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo { }

	public sealed class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		/// <summary>The host's hook: an animator was asked to play a state (Play, CrossFade) or got a trigger.</summary>
		public static event Action<Animator, string> Played;

		public float speed = 1f;
		public string currentState { get; private set; }

		public void Play(string stateName) { Play(stateName, -1); }

		public void Play(string stateName, int layer)
		{
			currentState = stateName;
			Played?.Invoke(this, stateName);
		}

		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }

		public void SetTrigger(string name) { parameters[name] = true; Played?.Invoke(this, name); }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
		public void StopPlayback() { currentState = null; }

		internal static void ClearHooks() { Played = null; }
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}
}
