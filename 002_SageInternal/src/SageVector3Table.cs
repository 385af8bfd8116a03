/*
 * Serializable name-to-Vector3 store kept as two index-aligned lists. Get first inserts any
 * missing name with the default, Set appends new names or overwrites existing ones, Remove deletes
 * one index from both lists and reports whether the name existed, and Clone copies pairs into a
 * fresh table.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace SageInternal
{
    [Serializable]
    public class SageVector3Table
    {
        [SerializeField]
        protected List<string> Names = new List<string>();

        [SerializeField]
        protected List<Vector3> Values = new List<Vector3>();



        public Vector3 Get(string name, Vector3 defaultValue)
        {
            // Adds the default for a missing name, so a first read fixes the stored value and
            // later defaults for that name are ignored.
            if (!Names.Contains(name))
                Set(name, defaultValue);

            if (Names.Contains(name))
                return Get(Names.IndexOf(name), defaultValue);

            return defaultValue;
        }

        private Vector3 Get(int index, Vector3 defaultValue)
        {
            // Falls back to the default if the index is outside Values rather than throwing.
            if (index >= 0 && index < Values.Count)
                return Values[index];

            return defaultValue;
        }

        public void Set(string name, Vector3 value)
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
        public SageVector3Table Clone()
        {
            SageVector3Table clone = new SageVector3Table();

            // Loop bound is the shorter list; Vector3 values are copied, leaving the clone
            // independent.
            for (int i = 0; i < Names.Count && i < Values.Count; ++i)
            {
                clone.Names.Add(Names[i]);
                clone.Values.Add(Values[i]);
            }

            return clone;
        }
    }
}
