/*
 * Serializable name-to-string store backed by two lists aligned by index. Get seeds unknown names,
 * Set appends or overwrites, Remove drops a pair from both lists at once, and Clone copies pairs
 * into a new table. The index reader is named GetInternal rather than overloading Get.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace SageInternal
{
    [Serializable]
    public class SageStringTable
    {
        [SerializeField]
        protected List<string> Names = new List<string>();

        [SerializeField]
        protected List<String> Values = new List<string>();



        public string Get(String name, String defaultValue)
        {
            // An unknown name is stored with the default before the read, and a null default is
            // stored as null and returned as null.
            if (!Names.Contains(name))
                Set(name, defaultValue);

            if (Names.Contains(name))
                return GetInternal(Names.IndexOf(name), defaultValue);

            return defaultValue;
        }

        private string GetInternal(int index, string defaultValue)
        {
            // Returns the default when the index lies beyond Values instead of throwing.
            if (index >= 0 && index < Values.Count)
                return Values[index];

            return defaultValue;
        }

        /// <summary>
        /// A null name is kept like any other key, since List lookups accept null.
        /// </summary>
        public void Set(string name, string value)
        {
            if (!Names.Contains(name))
            {
                Names.Add(name);
                Values.Add(value);
            }
            else
            {
                int index = Names.IndexOf(name);
                Values[index] = value;
            }
        }

        public bool Remove(string name)
        {
            if (Names.Contains(name))
            {
                int index = Names.IndexOf(name);

                Names.RemoveAt(index);
                Values.RemoveAt(index);

                return true;
            }

            return false;
        }

        // Deep copy
        public SageStringTable Clone()
        {
            SageStringTable clone = new SageStringTable();

            // Copies up to the shorter list; strings are immutable, so sharing them leaves the
            // clone independent.
            for (int i = 0; i < Names.Count && i < Values.Count; ++i)
            {
                clone.Names.Add(Names[i]);
                clone.Values.Add(Values[i]);
            }

            return clone;
        }
    }
}
