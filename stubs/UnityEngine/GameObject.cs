// Stand-in for the engine's GameObject: components, hierarchy, activation with the OnEnable and
// OnDisable messages, SendMessage by name, cloning and destroying.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		private bool m_activeSelf = true;
		private readonly Transform m_transform;

		// The pose last sampled from a clip: clip and time.
		internal AnimationClip m_sampledClip;
		internal float m_sampledTime;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			this.name = name;
			Engine.Register(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!m_activeSelf || m_destroyed) return false;
				Transform parent = m_transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (value == m_activeSelf) return;
			List<Behaviour> before = ActiveBehavioursBelow();
			m_activeSelf = value;
			Engine.OnActivationChanged(this, before);
		}

		// Unity 3's form: sets this object and every child to the same state.
		public void SetActiveRecursively(bool state)
		{
			List<Behaviour> before = ActiveBehavioursBelow();
			foreach (GameObject go in SelfAndDescendants()) go.m_activeSelf = state;
			Engine.OnActivationChanged(this, before);
		}

		internal List<Behaviour> ActiveBehavioursBelow()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in SelfAndDescendants())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_components)
				{
					Behaviour b = c as Behaviour;
					if (b != null && b.enabled) list.Add(b);
				}
			}
			return list;
		}

		internal IEnumerable<GameObject> SelfAndDescendants()
		{
			yield return this;
			foreach (Transform child in m_transform.m_children.ToArray())
			{
				foreach (GameObject go in child.gameObject.SelfAndDescendants()) yield return go;
			}
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
			{
				if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			foreach (GameObject go in SelfAndDescendants())
			{
				if (!go.activeInHierarchy) continue;
				T found = go.GetComponent<T>();
				if (found != null) return found;
			}
			return null;
		}

		// The host's way to build a scene; scripts never add components themselves.
		internal Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(required.m_Type0) == null) AddComponent(required.m_Type0);
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			component.m_gameObject = this;
			component.name = name;
			m_components.Add(component);
			Engine.OnComponentAdded(component);
			return component;
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public override string name
		{
			get { return base.name; }
			set
			{
				base.name = value;
				foreach (Component c in m_components) c.name = value;
			}
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (Component c in m_components.ToArray())
				{
					if (!(c is MonoBehaviour)) continue;
					object ignored;
					if (Messages.Send(c, methodName, new object[] { value }, out ignored)) received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>
		/// This stub only records the clip and time. Unity's SampleAnimation poses the object from
		/// the clip's curves, so no transform changes here.
		/// </summary>
		public void SampleAnimation(AnimationClip animation, float time)
		{
			m_sampledClip = animation;
			m_sampledTime = time;
		}

		// Copies this object, its components and its children. References that point inside the
		// copied hierarchy are pointed at the copies, as the engine does.
		internal GameObject CloneHierarchy(Transform parent)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneInto(parent, map);
			foreach (Object copy in map.Values)
			{
				Component component = copy as Component;
				if (component != null && !(component is Transform)) RemapFields(component, map);
			}
			return clone;
		}

		private GameObject CloneInto(Transform parent, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(name);
			clone.m_activeSelf = m_activeSelf;
			map[this] = clone;
			map[m_transform] = clone.m_transform;
			clone.m_transform.m_localPosition = m_transform.m_localPosition;
			clone.m_transform.m_localRotation = m_transform.m_localRotation;
			clone.m_transform.m_localScale = m_transform.m_localScale;
			if (parent != null) clone.m_transform.SetParentKeepingLocal(parent);
			foreach (Component c in m_components)
			{
				if (c is Transform) continue;
				Component copy = c.CloneComponent();
				copy.m_gameObject = clone;
				clone.m_components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in m_transform.m_children.ToArray())
			{
				child.gameObject.CloneInto(clone.m_transform, map);
			}
			return clone;
		}

		/// <summary>
		/// Only fields typed as an Object, or as an array of Objects, are remapped. Unity also
		/// redirects references held in serialized List&lt;T&gt; fields, but such lists here keep
		/// pointing at the originals unless the component's own CloneComponent handles them.
		/// </summary>
		private static void RemapFields(Component component, Dictionary<Object, Object> map)
		{
			for (Type t = component.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(Object).IsAssignableFrom(field.FieldType))
					{
						Object value = field.GetValue(component) as Object;
						Object mapped;
						if (!ReferenceEquals(value, null) && map.TryGetValue(value, out mapped)) field.SetValue(component, mapped);
					}
					else if (field.FieldType.IsArray && typeof(Object).IsAssignableFrom(field.FieldType.GetElementType()))
					{
						Array array = field.GetValue(component) as Array;
						if (array == null) continue;
						Array copy = (Array)array.Clone();
						for (int i = 0; i < copy.Length; i++)
						{
							Object value = copy.GetValue(i) as Object;
							Object mapped;
							if (!ReferenceEquals(value, null) && map.TryGetValue(value, out mapped)) copy.SetValue(mapped, i);
						}
						field.SetValue(component, copy);
					}
				}
			}
		}

		internal override void DestroyNow()
		{
			if (m_destroyed) return;
			List<Behaviour> active = ActiveBehavioursBelow();
			foreach (Behaviour b in active) Engine.Call(b, "OnDisable");
			foreach (GameObject go in SelfAndDescendants())
			{
				foreach (Component c in go.m_components.ToArray())
				{
					if (c.m_awoken) Engine.Call(c, "OnDestroy");
					Engine.StopCoroutines(c);
				}
			}
			foreach (GameObject go in new List<GameObject>(SelfAndDescendants()))
			{
				foreach (Component c in go.m_components) c.m_destroyed = true;
				go.m_destroyed = true;
				Engine.Unregister(go);
			}
			if (m_transform.m_parent != null) m_transform.m_parent.m_children.Remove(m_transform);
		}
	}
}
