// Stands in for Unity's Animator and the Animator Controller asset it plays (RuntimeAnimatorController with its
// AnimationClips). A controller holds its states in their plainest form: a full path ("Base Layer.Ready"), a clip of a
// length whose events (function name and time) are sent to the object's components as Unity's AnimationEvent is, the
// state the clip goes on to when it ends (none: it holds), and transitions to a state, from any state or from one, taken
// when their trigger is set (which they use up) or their bool is true. A trigger, Play or SetBool moves the Animator to
// the state the controller gives at its next update: the player loop advances every active Animator once a frame, after
// Update and the coroutines, by Time.deltaTime times its speed. An Animator without a controller holds its values only.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial struct AnimatorStateInfo
	{
		public int fullPathHash { get; internal set; }
		public int shortNameHash { get; internal set; }
		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }
		public bool IsName(string name) { return Animator.StringToHash(name) == fullPathHash || Animator.StringToHash(name) == shortNameHash; }
	}
	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
	public partial class AnimatorControllerParameter
	{
		public string name { get; set; }
		public AnimatorControllerParameterType type { get; set; }
	}
	public enum AvatarIKGoal { LeftFoot = 0, RightFoot = 1, LeftHand = 2, RightHand = 3 }

	public partial class AnimationEvent
	{
		public string stringParameter { get; set; }
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public string functionName { get; set; }
		public float time { get; set; }
		public AnimatorStateInfo animatorStateInfo { get; internal set; }
	}

	public partial class AnimationClip : Object
	{
		public float length { get; set; }
		public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
	}

	public partial class RuntimeAnimatorController : Object
	{
		internal sealed class Node { public string path; public AnimationClip clip; public string next; }
		internal sealed class Transition { public string parameter, to, from; }
		internal readonly List<Node> states = new List<Node>();
		internal readonly List<Transition> transitions = new List<Transition>();

		public AnimationClip[] animationClips { get { return states.ConvertAll(s => s.clip).ToArray(); } }

		/// <summary>Adds a state (its full path; the first is the default state) whose clip lasts length seconds (0: it holds) and then goes on to next, with its events as (function name, time) pairs.</summary>
		public RuntimeAnimatorController State(string path, float length = 0f, string next = null, params (string function, float time)[] events)
		{
			var clip = new AnimationClip { name = path.Substring(path.LastIndexOf('.') + 1), length = length };
			clip.events = System.Array.ConvertAll(events, e => new AnimationEvent { functionName = e.function, time = e.time });
			states.Add(new Node { path = path, clip = clip, next = next });
			return this;
		}

		/// <summary>Adds a transition to the state (path or name) when the parameter is set, from any state or only from the one given.</summary>
		public RuntimeAnimatorController On(string parameter, string to, string from = null)
		{
			transitions.Add(new Transition { parameter = parameter, to = to, from = from });
			return this;
		}

		/// <summary>The state by full path or by name.</summary>
		internal Node Find(string name)
		{
			return states.Find(s => s.path == name) ?? states.Find(s => s.clip.name == name);
		}
	}

	public partial class Animator : Behaviour
	{
		static readonly List<Animator> all = new List<Animator>();
		Dictionary<int, object> values = new Dictionary<int, object>();
		HashSet<int> triggers = new HashSet<int>();
		RuntimeAnimatorController controller;
		RuntimeAnimatorController.Node state;
		int stateHash;
		float time, eventsFrom;

		public Animator() { all.Add(this); }

		internal override Object CloneObject()
		{
			var copy = (Animator)base.CloneObject();
			copy.values = new Dictionary<int, object>(values);
			copy.triggers = new HashSet<int>(triggers);
			all.Add(copy);
			return copy;
		}

		/// <summary>Setting a controller starts its default state.</summary>
		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return controller; }
			set { controller = value; state = null; if (controller != null && controller.states.Count > 0) Enter(controller.states[0]); }
		}
		public float speed { get; set; } = 1f;
		public AnimatorControllerParameter[] parameters
		{
			get
			{
				if (controller == null) return new AnimatorControllerParameter[0];
				var names = new List<string>();
				foreach (var t in controller.transitions) if (!names.Contains(t.parameter)) names.Add(t.parameter);
				return names.ConvertAll(n => new AnimatorControllerParameter {
					name = n, type = values.TryGetValue(StringToHash(n), out object v) && v is bool ? AnimatorControllerParameterType.Bool : AnimatorControllerParameterType.Trigger }).ToArray();
			}
		}
		public static int StringToHash(string name) { unchecked { int h = 0; foreach (char c in name ?? "") h = h * 31 + c; return h; } }
		public void SetTrigger(string name) { triggers.Add(StringToHash(name)); }
		public void ResetTrigger(string name) { triggers.Remove(StringToHash(name)); }
		public void SetBool(string name, bool value) { values[StringToHash(name)] = value; }
		public bool GetBool(string name) { return values.TryGetValue(StringToHash(name), out object v) && v is bool b && b; }
		public void SetInteger(string name, int value) { values[StringToHash(name)] = value; }
		public int GetInteger(string name) { return values.TryGetValue(StringToHash(name), out object v) && v is int i ? i : 0; }
		public void SetFloat(string name, float value) { values[StringToHash(name)] = value; }
		public float GetFloat(string name) { return values.TryGetValue(StringToHash(name), out object v) && v is float f ? f : 0f; }
		public void Play(string stateName) { Play(stateName, 0, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			var s = controller?.Find(stateName);
			if (s != null) { Enter(s); time = normalizedTime * s.clip.length; return; }
			state = null;
			stateHash = StringToHash(stateName);
		}
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			var s = controller?.states.Find(x => StringToHash(x.path) == stateNameHash || StringToHash(x.clip.name) == stateNameHash);
			if (s != null) { Enter(s); time = normalizedTime * s.clip.length; return; }
			state = null;
			stateHash = stateNameHash;
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			if (state == null) return new AnimatorStateInfo { fullPathHash = stateHash, shortNameHash = stateHash, normalizedTime = 1f };
			float length = state.clip.length;
			return new AnimatorStateInfo { fullPathHash = StringToHash(state.path), shortNameHash = StringToHash(state.clip.name), length = length,
				normalizedTime = length > 0f ? time / length : 1f };
		}
		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { }
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
		public void SetLookAtPosition(Vector3 lookAtPosition) { }
		public void SetLookAtWeight(float weight) { }

		void Enter(RuntimeAnimatorController.Node s)
		{
			state = s;
			stateHash = StringToHash(s.path);
			time = 0f;
			eventsFrom = -1f;
		}

		/// <summary>Takes the first transition whose trigger is set (using it up) or whose bool is true, from any state or the current one.</summary>
		void TakeTransition()
		{
			if (controller == null) return;
			foreach (var t in controller.transitions)
			{
				if (t.from != null && (state == null || (state.path != t.from && state.clip.name != t.from))) continue;
				int hash = StringToHash(t.parameter);
				var to = controller.Find(t.to);
				if (to == null) continue;
				if (triggers.Remove(hash)) { Enter(to); return; }
				if (to != state && GetBool(t.parameter)) { Enter(to); return; }
			}
		}

		/// <summary>One frame: a transition whose condition holds is taken, the clip runs on by deltaTime times speed, its
		/// events due in that time are sent, and at its end the state goes on.</summary>
		void Advance(float deltaTime)
		{
			if (controller == null) return;
			TakeTransition();
			if (state == null) return;
			time += deltaTime * speed;
			var s = state;
			foreach (AnimationEvent e in s.clip.events)
			{
				if (e.time > eventsFrom && e.time <= time && state == s)
				{
					e.animatorStateInfo = GetCurrentAnimatorStateInfo(0);
					gameObject.SendMessage(e.functionName, e, SendMessageOptions.DontRequireReceiver);
				}
			}
			if (state != s) return;
			eventsFrom = time;
			if (s.clip.length > 0f && time >= s.clip.length && s.next != null)
			{
				var next = controller.Find(s.next);
				if (next != null) Enter(next);
			}
		}

		/// <summary>Advances every active Animator by one frame (the player loop calls this once a frame).</summary>
		internal static void UpdateAll(float deltaTime)
		{
			all.RemoveAll(a => a.isDestroyed);
			foreach (Animator a in all.ToArray())
			{
				if (a.isActiveAndEnabled) a.Advance(deltaTime);
			}
		}
	}

	public partial class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}
}
