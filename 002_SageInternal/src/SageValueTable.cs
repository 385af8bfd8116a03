/*
 * A serializable string-keyed table kept as two lists, Names and Values, aligned by index. Reading
 * a missing name inserts the default, Set adds or overwrites, and Remove deletes both entries at
 * the same index.
 */
namespace SageInternal
{
	using UnityEngine;

	using System.Collections.Generic;

	[System.Serializable]
	public class SageValueTable<T>
	{
		public T Get(string name, T defaultValue)
		{
			// Reading also writes: Get("BaseSpeed", 1) on an empty table stores 1 and returns it.
			if (Names.Contains(name) == false)
				Set(name, defaultValue);

			if (Names.Contains(name) == true)
				return Get(Names.IndexOf(name), defaultValue);
			else
				return defaultValue;
		}

		private T    Get(int index, T defaultValue)
		{
			// Guards against the two lists differing in length after deserialization.
			if (index >= 0 && index < Values.Count)
				return Values[index];
			else
				return defaultValue;
		}


		public void Set(string name, T value)
		{
			if (Names.Contains(name) == false)
			{
				Names.Add(name);
				Values.Add(value);
			}
			else
			{
				int nIndex = Names.IndexOf(name);

				Values[nIndex] = value;
			}
		}

		public bool Remove(string name)
		{
			if (Names.Contains(name) == true)
			{
				int nIndex = Names.IndexOf(name);

				Names.RemoveAt(nIndex);
				Values.RemoveAt(nIndex);

				return true;
			}

			return false;
		}


		public SageValueTable<T>  Clone()
		{
			var oClone = new SageValueTable<T>();

			// Copies only up to the shorter list; elements of a reference type are shared with the
			// original.
			for (int i = 0; i < Names.Count && i < Values.Count; i++)
			{
				oClone.Names.Add(Names[i]);
				oClone.Values.Add(Values[i]);
			}

			return oClone;
		}


		// Serialized values and strings...

		[SerializeField]
		protected List<string> Names  = new List<string>();

		[SerializeField]
		protected List<T>      Values = new List<T>();
	}


} // SageInternal
