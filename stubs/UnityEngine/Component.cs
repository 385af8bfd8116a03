// Stand-in for the engine's Component, Behaviour and MonoBehaviour: the component shortcuts,
// enabling with OnEnable/OnDisable, and coroutines with their yield instructions.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken;
		internal bool m_started;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }

		public T GetComponent<T>() where T : Component
		{
			return m_gameObject.GetComponent<T>();
		}

		// As the engine does, a component's name is its object's: renaming one renames the object.
		public override string name
		{
			get { return base.name; }
			set
			{
				if (m_gameObject != null && m_gameObject.name != value) m_gameObject.name = value;
				base.name = value;
			}
		}

		public Animation animation { get { return m_gameObject.animation; } }
		public AudioSource audio { get { return m_gameObject.audio; } }
		public Collider collider { get { return m_gameObject.collider; } }
		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }

		// A copy for Instantiate; components holding lists of their own deepen it.
		internal virtual Component CloneComponent()
		{
			// MemberwiseClone copies every field, private and non-serialized ones too, and shares
			// any list or object a field points to. Unity's Instantiate copies only serialized
			// fields and gives the others their defaults.
			Component copy = (Component)MemberwiseClone();
			copy.m_awoken = false;
			copy.m_started = false;
			return copy;
		}

		internal override void DestroyNow()
		{
			if (m_destroyed) return;
			Behaviour b = this as Behaviour;
			if (b != null && b.enabled && m_gameObject.activeInHierarchy && m_awoken) Engine.Call(this, "OnDisable");
			if (m_awoken) Engine.Call(this, "OnDestroy");
			Engine.StopCoroutines(this);
			m_gameObject.m_components.Remove(this);
			m_destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		private bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (value == m_enabled) return;
				m_enabled = value;
				if (m_gameObject != null && m_gameObject.activeInHierarchy && m_awoken)
				{
					Engine.Call(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_routine;
		internal object m_waitingOn;
		internal int m_yieldFrame;
		internal bool m_done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_routine = routine;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		internal float m_until = -1f;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
		public WaitForEndOfFrame()
		{
		}
	}

	/// <summary>
	/// Only isDone exists here. Unity's AsyncOperation also has progress, priority and
	/// allowSceneActivation.
	/// </summary>
	public sealed class AsyncOperation : YieldInstruction
	{
		internal bool m_done;
		internal Action m_onDone;

		public bool isDone { get { return m_done; } }
	}
}
