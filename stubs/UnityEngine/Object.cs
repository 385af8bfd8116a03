// Stand-in for the engine's object model (UnityEngine.Object, ScriptableObject and the script
// attributes): names, destroying, finding, cloning. Not the engine: a plain host that lets the
// game's scripts run.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string m_name = "";
		internal bool m_destroyed;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		// As the engine does, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.m_destroyed;
			bool bNull = ReferenceEquals(b, null) || b.m_destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			Engine.ScheduleDestroy(obj, Time.time + t);
		}

		// Called by the engine when the object's time has come.
		internal virtual void DestroyNow()
		{
			m_destroyed = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_components)
				{
					if (type.IsInstanceOfType(c)) return c;
				}
			}
			return null;
		}

		public static Object[] FindObjectsOfTypeIncludingAssets(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (Object asset in Engine.Assets)
			{
				if (type.IsInstanceOfType(asset) && asset != null) found.Add(asset);
			}
			foreach (GameObject go in Engine.AllObjects())
			{
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.m_components)
				{
					if (type.IsInstanceOfType(c)) found.Add(c);
				}
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject;
			if (source == null && original is Component) source = ((Component)original).gameObject;
			// Only a GameObject or a Component can be cloned in this stub; Unity also clones other
			// objects, such as a ScriptableObject.
			if (source == null) throw new ArgumentException("Instantiate takes a GameObject or a Component");

			GameObject clone = source.CloneHierarchy(null);
			clone.name = source.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Engine.OnInstantiated(clone);
			if (original is Component) return clone.GetComponent(original.GetType());
			return clone;
		}
	}

	public class ScriptableObject : Object
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		/// <summary>
		/// The menu name is dropped in this stub; Unity keeps it on the attribute as componentMenu.
		/// </summary>
		public AddComponentMenu(string menuName)
		{
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver,
	}

	// Finds and calls script methods by name, public or not, as the engine sends its messages.
	internal static class Messages
	{
		private static readonly Dictionary<string, MethodInfo> s_cache = new Dictionary<string, MethodInfo>();

		internal static MethodInfo Find(Type type, string name, int argCount)
		{
			string key = type.FullName + ":" + name + ":" + argCount;
			MethodInfo method;
			if (s_cache.TryGetValue(key, out method)) return method;
			for (Type t = type; t != null && method == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == argCount && !m.IsAbstract)
					{
						method = m;
						break;
					}
				}
			}
			s_cache[key] = method;
			return method;
		}

		// Calls the method if the script has it; returns whether it did.
		internal static bool Send(Component target, string name, object[] args, out object result)
		{
			result = null;
			MethodInfo method = Find(target.GetType(), name, args.Length);
			if (method == null && args.Length == 1) method = Find(target.GetType(), name, 0);
			if (method == null) return false;
			object[] callArgs = method.GetParameters().Length == 0 ? new object[0] : args;
			try
			{
				result = method.Invoke(target, callArgs);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogScriptException(e.InnerException);
			}
			return true;
		}
	}
}
