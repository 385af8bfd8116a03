// Stand-in for the engine's legacy Animation component: clips by name with their states (time,
// speed, weight, enabled, layer, blend and wrap modes, mixing transforms), Play, CrossFade and
// PlayQueued remembering what plays and what is queued, and time moving on each frame. No pose is
// computed: there is nothing to render.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Play stops every other state on the target's layer, while CrossFade fades them to weight
	/// zero at 1/fadeLength per second as the target fades up to one. A queued clip starts only
	/// once every enabled state is fading out. Advance steps fades and times by a frame and
	/// disables a state that reaches weight zero or passes its length under Once or Default
	/// wrapping. A copied component gets copies of the states and an empty queue.
	/// </summary>
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8,
	}

	public enum AnimationBlendMode
	{
		Blend = 0,
		Additive = 1,
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2,
	}

	public sealed class AnimationClip : Object
	{
		internal float m_length = 1f;

		public float length { get { return m_length; } }
	}

	public sealed class AnimationState
	{
		internal readonly Animation m_animation;
		internal readonly AnimationClip m_clip;
		internal readonly string m_name;
		internal readonly List<Transform> m_mixingTransforms = new List<Transform>();
		internal float m_targetWeight = -1f;
		internal float m_fadeRate;

		internal AnimationState(Animation animation, AnimationClip clip, string name)
		{
			m_animation = animation;
			m_clip = clip;
			m_name = name;
			speed = 1f;
		}

		public float time { get; set; }
		public float speed { get; set; }
		public float weight { get; set; }
		public bool enabled { get; set; }
		public int layer { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return m_clip.length; } }

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		public void AddMixingTransform(Transform mix, bool recursive)
		{
			if (!m_mixingTransforms.Contains(mix)) m_mixingTransforms.Add(mix);
			if (recursive)
			{
				foreach (Transform child in mix.m_children) AddMixingTransform(child, true);
			}
		}

		public void RemoveMixingTransform(Transform mix)
		{
			m_mixingTransforms.Remove(mix);
		}

		internal WrapMode EffectiveWrapMode
		{
			get
			{
				if (wrapMode != WrapMode.Default) return wrapMode;
				if (m_animation.wrapMode != WrapMode.Default) return m_animation.wrapMode;
				return WrapMode.Once;
			}
		}

		internal AnimationState CopyFor(Animation owner)
		{
			AnimationState copy = new AnimationState(owner, m_clip, m_name);
			copy.speed = speed;
			copy.layer = layer;
			copy.blendMode = blendMode;
			copy.wrapMode = wrapMode;
			return copy;
		}
	}

	public sealed class Animation : Behaviour
	{
		private List<AnimationState> m_states = new List<AnimationState>();
		private List<KeyValuePair<AnimationState, QueueMode>> m_queue = new List<KeyValuePair<AnimationState, QueueMode>>();

		public WrapMode wrapMode { get; set; }

		// The host's way to give the object its clips.
		internal void AddClip(AnimationClip clip, string newName)
		{
			AnimationState old = Find(newName);
			if (old != null) m_states.Remove(old);
			m_states.Add(new AnimationState(this, clip, newName));
		}

		internal IList<AnimationState> States { get { return m_states; } }

		internal IEnumerable<string> Queued
		{
			get { foreach (KeyValuePair<AnimationState, QueueMode> q in m_queue) yield return q.Key.m_name; }
		}

		private AnimationState Find(string name)
		{
			foreach (AnimationState s in m_states)
			{
				if (s.m_name == name) return s;
			}
			return null;
		}

		public AnimationState this[string name] { get { return Find(name); } }

		public AnimationClip GetClip(string name)
		{
			AnimationState s = Find(name);
			return s == null ? null : s.m_clip;
		}

		public bool Play(string animation)
		{
			AnimationState target = Find(animation);
			if (target == null) return false;
			foreach (AnimationState s in m_states)
			{
				if (s != target && s.layer == target.layer)
				{
					s.enabled = false;
					s.weight = 0f;
					s.m_targetWeight = -1f;
				}
			}
			if (!target.enabled) target.time = 0f;
			target.enabled = true;
			target.weight = 1f;
			target.m_targetWeight = -1f;
			return true;
		}

		public void CrossFade(string animation)
		{
			CrossFade(animation, 0.3f);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			AnimationState target = Find(animation);
			if (target == null)
			{
				Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
				return;
			}
			if (fadeLength <= 0f)
			{
				Play(animation);
				return;
			}
			foreach (AnimationState s in m_states)
			{
				if (s != target && s.layer == target.layer && s.enabled)
				{
					s.m_targetWeight = 0f;
					s.m_fadeRate = 1f / fadeLength;
				}
			}
			if (!target.enabled)
			{
				target.time = 0f;
				target.weight = 0f;
			}
			target.enabled = true;
			target.m_targetWeight = 1f;
			target.m_fadeRate = 1f / fadeLength;
		}

		public AnimationState PlayQueued(string animation)
		{
			return PlayQueued(animation, QueueMode.CompleteOthers);
		}

		/// <summary>
		/// Unlike the engine, which plays a queued clip on a duplicate of its state and returns
		/// that duplicate, this stub queues and returns the clip's own state.
		/// </summary>
		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			AnimationState target = Find(animation);
			if (target == null) return null;
			if (queue == QueueMode.PlayNow)
			{
				Play(animation);
			}
			else
			{
				m_queue.Add(new KeyValuePair<AnimationState, QueueMode>(target, queue));
				StartQueuedIfDone();
			}
			return target;
		}

		private void StartQueuedIfDone()
		{
			if (m_queue.Count == 0) return;
			foreach (AnimationState s in m_states)
			{
				if (s.enabled && s.m_targetWeight != 0f) return;
			}
			AnimationState next = m_queue[0].Key;
			m_queue.RemoveAt(0);
			Play(next.m_name);
		}

		// Moves fades and times on by one frame; clips that play once stop at their end.
		internal void Advance(float deltaTime)
		{
			if (!enabled || !gameObject.activeInHierarchy) return;
			foreach (AnimationState s in m_states)
			{
				if (!s.enabled) continue;
				if (s.m_targetWeight >= 0f)
				{
					float step = s.m_fadeRate * deltaTime;
					if (s.weight < s.m_targetWeight) s.weight = Mathf.Min(s.m_targetWeight, s.weight + step);
					else s.weight = Mathf.Max(s.m_targetWeight, s.weight - step);
					if (s.weight == s.m_targetWeight)
					{
						if (s.m_targetWeight == 0f)
						{
							s.enabled = false;
							s.time = 0f;
						}
						s.m_targetWeight = -1f;
					}
				}
				s.time += deltaTime * s.speed;
				WrapMode wrap = s.EffectiveWrapMode;
				if ((wrap == WrapMode.Once || wrap == WrapMode.Default) && s.time >= s.length)
				{
					s.enabled = false;
					s.time = 0f;
				}
			}
			StartQueuedIfDone();
		}

		internal override Component CloneComponent()
		{
			Animation copy = (Animation)base.CloneComponent();
			copy.m_states = new List<AnimationState>();
			foreach (AnimationState s in m_states) copy.m_states.Add(s.CopyFor(copy));
			copy.m_queue = new List<KeyValuePair<AnimationState, QueueMode>>();
			return copy;
		}
	}
}
