// Stand-in for the engine's player loop: the scene's objects, the script messages (Awake,
// OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy), coroutines, animation, audio
// and physics stepping, and delayed destroys. Engine.Step is the host's one public entry.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		private static readonly List<GameObject> s_objects = new List<GameObject>();
		private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		private static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Object> Assets = new List<Object>();
		internal static readonly List<string> GuiLines = new List<string>();
		internal static readonly List<string> FrameGui = new List<string>();
		internal static bool Playing;
		internal static int FrameCount;
		private static readonly List<Action> s_nextFrame = new List<Action>();

		internal static void Register(GameObject go) { s_objects.Add(go); }
		internal static void Unregister(GameObject go) { s_objects.Remove(go); }
		internal static List<GameObject> AllObjects() { return new List<GameObject>(s_objects); }

		// Unloads the scene, as loading a new one does: its scripts are disabled and destroyed (the
		// host and tests start afresh).
		internal static void Reset()
		{
			foreach (GameObject go in AllObjects())
			{
				if (go.transform.parent == null) go.DestroyNow();
			}
			s_objects.Clear();
			s_coroutines.Clear();
			s_destroys.Clear();
			Assets.Clear();
			GuiLines.Clear();
			FrameGui.Clear();
			Playing = false;
			FrameCount = 0;
			s_nextFrame.Clear();
			Time.s_time = 0f;
			Time.s_deltaTime = 0f;
			Input.Reset();
		}

		// Scene load: Awake and OnEnable on every active script, in the order they were added.
		internal static void Load()
		{
			if (Playing) return;
			Playing = true;
			foreach (GameObject go in AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_components.ToArray()) Wake(c);
			}
		}

		private static void Wake(Component c)
		{
			if (c.m_awoken || c.m_destroyed) return;
			c.m_awoken = true;
			Call(c, "Awake");
			Behaviour b = c as Behaviour;
			if (b != null && b.enabled && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
		}

		internal static void OnComponentAdded(Component c)
		{
			if (Playing && c.gameObject.activeInHierarchy) Wake(c);
		}

		internal static void OnInstantiated(GameObject clone)
		{
			if (!Playing) return;
			foreach (GameObject go in new List<GameObject>(clone.SelfAndDescendants()))
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_components.ToArray()) Wake(c);
			}
		}

		internal static void OnActivationChanged(GameObject root, List<Behaviour> activeBefore)
		{
			if (!Playing) return;
			List<Behaviour> activeAfter = root.ActiveBehavioursBelow();
			foreach (Behaviour b in activeBefore)
			{
				if (!activeAfter.Contains(b))
				{
					if (b.m_awoken) Call(b, "OnDisable");
					StopCoroutines(b);
				}
			}
			foreach (GameObject go in new List<GameObject>(root.SelfAndDescendants()))
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_components.ToArray())
				{
					if (!c.m_awoken) Wake(c);
					else if (c is Behaviour && activeAfter.Contains((Behaviour)c) && !activeBefore.Contains((Behaviour)c)) Call(c, "OnEnable");
				}
			}
		}

		// Sends a script message by name; returns what the method returned.
		internal static object Call(Component c, string message, params object[] args)
		{
			if (!(c is MonoBehaviour)) return null;
			object result;
			Messages.Send(c, message, args, out result);
			return result;
		}

		internal static void OnNextFrame(Action action)
		{
			s_nextFrame.Add(action);
		}

		internal static void ScheduleDestroy(Object obj, float when)
		{
			s_destroys.Add(new KeyValuePair<Object, float>(obj, when));
		}

		// Runs one frame of deltaTime seconds.
		public static void Step(float deltaTime)
		{
			Load();
			WWW.AwaitRequests(deltaTime);
			FrameCount++;
			Time.s_deltaTime = deltaTime;
			Time.s_time += deltaTime;
			Input.BeginFrame(FrameCount);

			List<Behaviour> live = LiveBehaviours();
			foreach (Behaviour b in live)
			{
				if (b.m_started || !IsLive(b)) continue;
				b.m_started = true;
				object started = Call(b, "Start");
				if (started is IEnumerator) StartCoroutine((MonoBehaviour)b, (IEnumerator)started);
			}
			foreach (Behaviour b in LiveBehaviours())
			{
				if (b.m_started) Call(b, "Update");
			}
			foreach (Action action in s_nextFrame.ToArray())
			{
				s_nextFrame.Remove(action);
				action();
			}
			RunCoroutines(false);
			foreach (GameObject go in AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				Animation animation = go.animation;
				if (animation != null) animation.Advance(deltaTime);
				AudioSource audio = go.audio;
				if (audio != null && audio.enabled) audio.Advance(deltaTime);
			}
			// Physics steps once per frame here, after Update and the coroutines. Unity runs its
			// physics steps before Update.
			Physics.Step(deltaTime);
			foreach (Behaviour b in LiveBehaviours())
			{
				if (b.m_started) Call(b, "LateUpdate");
			}
			FrameGui.Clear();
			// OnGUI is called once per frame here. Unity calls it once for each GUI event, so a
			// script can get it several times in one frame (layout, repaint, input).
			foreach (Behaviour b in LiveBehaviours())
			{
				if (b.m_started) Call(b, "OnGUI");
			}
			GuiLines.Clear();
			GuiLines.AddRange(FrameGui);
			RunCoroutines(true);

			foreach (KeyValuePair<Object, float> entry in s_destroys.ToArray())
			{
				if (entry.Value <= Time.s_time + 1e-5f)
				{
					s_destroys.Remove(entry);
					entry.Key.DestroyNow();
				}
			}
		}

		private static bool IsLive(Behaviour b)
		{
			return b.enabled && !b.m_destroyed && b.gameObject.activeInHierarchy;
		}

		private static List<Behaviour> LiveBehaviours()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b != null && IsLive(b)) list.Add(b);
				}
			}
			return list;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine(owner, routine);
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(Component owner)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_owner == owner)
				{
					co.m_done = true;
					s_coroutines.Remove(co);
				}
			}
		}

		// Runs the routine to its next yield and remembers what it waits on.
		private static void Advance(Coroutine co)
		{
			bool more;
			try
			{
				more = co.m_routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogScriptException(e);
				more = false;
			}
			if (!more)
			{
				co.m_done = true;
				s_coroutines.Remove(co);
				return;
			}
			object wait = co.m_routine.Current;
			WaitForSeconds seconds = wait as WaitForSeconds;
			if (seconds != null) seconds.m_until = Time.s_time + seconds.m_seconds;
			co.m_waitingOn = wait;
			co.m_yieldFrame = FrameCount;
		}

		private static bool Ready(object wait, bool endOfFrame)
		{
			if (wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (wait == null) return true;
			WaitForSeconds seconds = wait as WaitForSeconds;
			if (seconds != null) return Time.s_time + 1e-5f >= seconds.m_until;
			Coroutine inner = wait as Coroutine;
			if (inner != null) return inner.m_done;
			AsyncOperation op = wait as AsyncOperation;
			if (op != null) return op.isDone;
			WWW www = wait as WWW;
			if (www != null) return www.isDone;
			return true;
		}

		private static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done || !s_coroutines.Contains(co)) continue;
				if (co.m_waitingOn == null && co.m_yieldFrame >= FrameCount) continue;
				if (Ready(co.m_waitingOn, endOfFrame)) Advance(co);
			}
		}
	}

	/// <summary>
	/// Only time and deltaTime exist here. There is no timeScale or fixedDeltaTime, so time always
	/// moves by exactly the step the host passes in.
	/// </summary>
	public sealed class Time
	{
		internal static float s_time;
		internal static float s_deltaTime;

		public static float deltaTime { get { return s_deltaTime; } }
		public static float time { get { return s_time; } }
	}

	public sealed class Debug
	{
		/// <summary>
		/// Messages go to standard output here, not to an editor console. LogError only adds an
		/// "Error: " prefix.
		/// </summary>
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}

		internal static void LogScriptException(Exception e)
		{
			Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace);
		}
	}
}
