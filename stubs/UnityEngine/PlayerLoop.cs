// Stands in for Unity's player loop: calls the MonoBehaviour messages (Awake, OnEnable, Start, Update,
// LateUpdate, OnDisable, OnDestroy), resumes coroutines, advances the Animators, runs Invoke, deferred Destroy and scene loads,
// and keeps the clock (Time). The host and tests drive it with Step, Run or RunUntil.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static partial class PlayerLoop
	{
		/// <summary>The frame length Run and RunUntil use when none is given (30 frames a second).</summary>
		public const float DefaultDeltaTime = 1f / 30f;

		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
		static bool inStep;
		internal static bool quitRequested;
		/// <summary>Web requests still under way; while any is, Run/RunUntil let each frame take its real time.</summary>
		internal static int pendingRequests;
		/// <summary>Marks a web request (or other wall-clock work) under way: Run/RunUntil frames take their real time until EndRequest.</summary>
		public static void BeginRequest() { Interlocked.Increment(ref pendingRequests); }
		public static void EndRequest() { Interlocked.Decrement(ref pendingRequests); }

		class InvokeEntry { public MonoBehaviour owner; public string name; public float at, rate; }

		/// <summary>True after Application.Quit (Run then returns).</summary>
		public static bool IsQuitting { get { return quitRequested; } }

		/// <summary>Runs one frame of deltaTime seconds (scaled by Time.timeScale for game time).</summary>
		public static void Step(float deltaTime = DefaultDeltaTime)
		{
			inStep = true;
			try
			{
				Time.frameCount++;
				Time.unscaledDeltaTime = deltaTime;
				Time.unscaledTime += deltaTime;
				Time.deltaTime = deltaTime * Time.timeScale;
				Time.time += Time.deltaTime;

				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (!mb.started && mb.isActiveAndEnabled && !mb.isDestroyed)
					{
						mb.started = true;
						object r = Call(mb, "Start", null);
						if (r is IEnumerator e) StartCoroutine(mb, e, null);
					}
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (mb.started && mb.isActiveAndEnabled && !mb.isDestroyed) Call(mb, "FixedUpdate", null);
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (mb.started && mb.isActiveAndEnabled && !mb.isDestroyed) Call(mb, "Update", null);
				RunInvokes();
				ResumeCoroutines(false);
				Animator.UpdateAll(Time.deltaTime);
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (mb.started && mb.isActiveAndEnabled && !mb.isDestroyed) Call(mb, "LateUpdate", null);
				ResumeCoroutines(true);
				RunDestroyQueue();
			}
			finally { inStep = false; }
			SceneManagement.SceneManager.LoadPending();
		}

		/// <summary>Runs frames until Application.Quit or until maxSeconds of loop time have passed; returns the frames run.
		/// With realTime each frame waits out its deltaTime on the wall clock.</summary>
		public static int Run(float maxSeconds, float deltaTime = DefaultDeltaTime, bool realTime = false)
		{
			int frames = 0, maxFrames = FramesIn(maxSeconds, deltaTime);
			var clock = Stopwatch.StartNew();
			while (!quitRequested && frames < maxFrames)
			{
				Step(deltaTime);
				frames++;
				if (realTime || pendingRequests > 0) Pace(clock, frames, deltaTime);
			}
			if (quitRequested) foreach (MonoBehaviour mb in behaviours.ToArray()) Call(mb, "OnApplicationQuit", null);
			return frames;
		}

		/// <summary>Runs frames until done() is true (checked before each frame), Application.Quit, or maxSeconds of loop time; returns done().
		/// Frames take their real time only while a web request is under way.</summary>
		public static bool RunUntil(Func<bool> done, float maxSeconds = 10f, float deltaTime = DefaultDeltaTime)
		{
			int frames = 0, maxFrames = FramesIn(maxSeconds, deltaTime);
			var clock = Stopwatch.StartNew();
			while (!done())
			{
				if (quitRequested || frames >= maxFrames) return done();
				Step(deltaTime);
				frames++;
				if (pendingRequests > 0) Pace(clock, frames, deltaTime);
			}
			return true;
		}

		static int FramesIn(float seconds, float deltaTime) { return (int)Math.Ceiling(seconds / deltaTime - 1e-3); }

		static void Pace(Stopwatch clock, int frames, float deltaTime)
		{
			int wait = (int)(frames * deltaTime * 1000f - clock.ElapsedMilliseconds);
			if (wait > 0) Thread.Sleep(wait);
		}

		/// <summary>Destroys every GameObject at once and sets the clock, the queues and the quit flag back (for tests).</summary>
		public static void Reset()
		{
			foreach (GameObject go in GameObject.all.ToArray()) if (go.transform.parent == null) go.DestroyNow();
			GameObject.all.Clear();
			behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
			quitRequested = false;
			Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = Time.levelLoadTime = 0f;
			Time.timeScale = 1f;
			Time.frameCount = 0;
			SceneManagement.SceneManager.Reset();
		}

		// ---- lifecycle ----

		internal static void Added(Component c)
		{
			if (!(c is MonoBehaviour mb)) return;
			behaviours.Add(mb);
			if (!mb.gameObject.activeInHierarchy) return;
			Awake(mb);
			if (mb.enabled && !mb.isDestroyed && mb.gameObject.activeInHierarchy) Enable(mb);
		}

		internal static void ResetState(Component c)
		{
			if (c is MonoBehaviour mb) { mb.awoken = mb.started = mb.enableCalled = false; }
		}

		static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			Call(mb, "Awake", null);
		}
		static void Enable(MonoBehaviour mb)
		{
			if (mb.enableCalled) return;
			mb.enableCalled = true;
			Call(mb, "OnEnable", null);
		}
		static void Disable(MonoBehaviour mb)
		{
			if (!mb.enableCalled) return;
			mb.enableCalled = false;
			Call(mb, "OnDisable", null);
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			var list = new List<MonoBehaviour>();
			CollectSubtree(go, list);
			if (active)
			{
				foreach (MonoBehaviour mb in list)
				{
					if (mb.isDestroyed || !mb.gameObject.activeInHierarchy) continue;
					Awake(mb);
					if (mb.enabled && !mb.isDestroyed && mb.gameObject.activeInHierarchy) Enable(mb);
				}
			}
			else
			{
				foreach (MonoBehaviour mb in list)
				{
					if (mb.isDestroyed) continue;
					Disable(mb);
					StopCoroutines(mb, c => true);
				}
			}
		}
		static void CollectSubtree(GameObject go, List<MonoBehaviour> list)
		{
			foreach (Component c in go.components) if (c is MonoBehaviour mb) list.Add(mb);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) CollectSubtree(child.gameObject, list);
		}

		internal static void EnabledChanged(MonoBehaviour mb, bool enabled)
		{
			if (enabled) { Awake(mb); Enable(mb); }
			else Disable(mb);
		}

		internal static void Destroying(MonoBehaviour mb, bool wasActive)
		{
			if (wasActive) Disable(mb);
			if (mb.awoken) Call(mb, "OnDestroy", null);
			behaviours.Remove(mb);
			StopCoroutines(mb, c => true);
			CancelInvokes(mb, null);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
			if (!inStep && delay <= 0f) RunDestroyQueue();
		}
		static void RunDestroyQueue()
		{
			foreach (var pair in destroyQueue.ToArray())
				if (pair.Value <= Time.time)
				{
					destroyQueue.Remove(pair);
					pair.Key.DestroyNow();
				}
		}

		// ---- messages ----

		static MethodInfo Find(Type type, string name, bool withArg)
		{
			var key = (type, withArg ? name + "/1" : name);
			lock (methodCache)
			{
				if (methodCache.TryGetValue(key, out MethodInfo cached)) return cached;
				MethodInfo found = null;
				for (Type t = type; t != null && found == null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == (withArg ? 1 : 0)) { found = m; break; }
				methodCache[key] = found;
				return found;
			}
		}

		/// <summary>Calls a message on a behaviour; an exception is logged, as Unity does.</summary>
		static object Call(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = Find(mb.GetType(), name, false);
			if (m == null) return null;
			return Invoke(mb, m, null);
		}
		static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
			catch (ArgumentException e) { Debug.LogError(m.Name + ": " + e.Message); return null; }
		}

		/// <summary>SendMessage: calls name(value) or name() on mb; an IEnumerator result runs as a coroutine. False when mb has no such method.</summary>
		internal static bool CallMessage(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = Find(mb.GetType(), name, true) ?? Find(mb.GetType(), name, false);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
			object r = Invoke(mb, m, args);
			if (r is IEnumerator e) StartCoroutine(mb, e, name);
			return true;
		}

		internal static IEnumerator CallForEnumerator(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = (value != null ? Find(mb.GetType(), name, true) : null) ?? Find(mb.GetType(), name, false) ?? Find(mb.GetType(), name, true);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) return null;
			return (IEnumerator)Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (owner.isDestroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == (object)owner && which(co)) { co.done = true; coroutines.Remove(co); if (!co.running) Dispose(co); }
		}

		/// <summary>A stopped coroutine's enumerators are disposed, innermost first, so their finally blocks run (the callers clear Loading there "even if the coroutine is stopped").</summary>
		static void Dispose(Coroutine co)
		{
			while (co.stack.Count > 0)
			{
				try { (co.stack.Pop() as IDisposable)?.Dispose(); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && Ready(co, endOfFrame)) Advance(co);
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.waitFor;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || co.yieldFrame >= Time.frameCount) return false;
			if (w is WaitForSeconds) return Time.time >= co.resumeAt;
			if (w is Coroutine c) return c.done;
			if (w is AsyncOperation op) return op.isDone;
			return true;
		}

		/// <summary>Runs the coroutine to its next yield.</summary>
		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				co.running = true;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.running = false; Finish(co); return; }
				co.running = false;
				if (co.done) { Dispose(co); return; }
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object cur = top.Current;
				co.waitFor = cur;
				co.yieldFrame = Time.frameCount;
				if (cur is IEnumerator nested)
				{
					if (nested is CustomYieldInstruction cy && !cy.keepWaiting) continue;
					co.stack.Push(nested);
					if (nested is CustomYieldInstruction) return;
					continue;
				}
				if (cur is WaitForSeconds ws) co.resumeAt = Time.time + ws.seconds;
				return;
			}
		}
		/// <summary>Ends the coroutine; those waiting on it (yield return StartCoroutine(...)) go on at once, in the same frame, as in Unity.</summary>
		static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
			foreach (Coroutine waiting in coroutines.ToArray())
				if (!waiting.done && waiting.waitFor == (object)co) Advance(waiting);
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float rate)
		{
			invokes.Add(new InvokeEntry { owner = owner, name = name, at = Time.time + delay, rate = rate });
		}
		internal static void CancelInvokes(MonoBehaviour owner, string name)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (name == null || i.name == name));
		}
		internal static bool IsInvoking(MonoBehaviour owner, string name)
		{
			return invokes.Any(i => i.owner == (object)owner && (name == null || i.name == name));
		}
		static void RunInvokes()
		{
			foreach (InvokeEntry i in invokes.ToArray())
			{
				if (i.at > Time.time || !invokes.Contains(i)) continue;
				if (i.owner.isDestroyed) { invokes.Remove(i); continue; }
				if (i.rate > 0f) i.at += i.rate; else invokes.Remove(i);
				if (i.owner.gameObject.activeInHierarchy) CallMessage(i.owner, i.name, null);
			}
		}
	}
}
