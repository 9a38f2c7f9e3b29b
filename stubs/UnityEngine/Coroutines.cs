// Stands in for UnityEngine's yield instructions (Coroutine, WaitForSeconds, WaitForEndOfFrame, ...,
// CustomYieldInstruction, AsyncOperation) and UnityEngine.Time; the PlayerLoop resumes coroutines on them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class YieldInstruction { }

	/// <summary>A running coroutine: a stack of enumerators (nested IEnumerators run inside it) and what it waits for.</summary>
	public sealed partial class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done, running;
		internal object waitFor;
		internal int yieldFrame;
		internal float resumeAt;
		internal Coroutine() { }
	}

	public sealed partial class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public partial class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float until;
		public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
	}
	public sealed partial class WaitForEndOfFrame : YieldInstruction { }
	public sealed partial class WaitForFixedUpdate : YieldInstruction { }

	public sealed partial class WaitUntil : CustomYieldInstruction
	{
		readonly System.Func<bool> predicate;
		public WaitUntil(System.Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}
	public sealed partial class WaitWhile : CustomYieldInstruction
	{
		readonly System.Func<bool> predicate;
		public WaitWhile(System.Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}

	/// <summary>Yielded from a coroutine, it is polled each frame until keepWaiting is false.</summary>
	public abstract partial class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	/// <summary>An operation finishing later; a coroutine yielding it waits until isDone.</summary>
	public partial class AsyncOperation : YieldInstruction
	{
		bool doneFlag;
		public bool isDone { get { return doneFlag; } }
		public float progress { get { return doneFlag ? 1f : progressValue; } }
		internal float progressValue = 0f;
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
		public event System.Action<AsyncOperation> completed;
		internal void Complete()
		{
			if (doneFlag) return;
			doneFlag = true;
			completed?.Invoke(this);
		}
	}

	/// <summary>The loop's clock: game time advances by each PlayerLoop.Step's deltaTime times timeScale.</summary>
	public static partial class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		internal static float levelLoadTime;
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime { get { return time; } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
	}
}
