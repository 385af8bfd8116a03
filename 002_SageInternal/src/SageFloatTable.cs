/*
 * Serializable name-to-float store built from parallel Names and Values lists that share indices.
 * Get seeds missing names with the default, Set appends or overwrites, Remove deletes the same
 * index from both lists, and Clone copies matching pairs into a fresh table.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace SageInternal
{
    [Serializable]
    public class SageFloatTable
    {
        [SerializeField]
        protected List<string> Names = new List<string>();

        [SerializeField]
        protected List<float> Values = new List<float>();



        public float Get(string name, float defaultValue)
        {
            // Missing names are stored first; Get("speed", 1.5f) on an empty table stores and
            // returns 1.5, and a later Get("speed", 9f) still returns 1.5.
            if (!Names.Contains(name))
                Set(name, defaultValue);

            if (Names.Contains(name))
                return Get(Names.IndexOf(name), defaultValue);

            return defaultValue;
        }

        private float Get(int index, float defaultValue)
        {
            // Falls back to the default when the index is outside Values, rather than throwing.
            if (index >= 0 && index < Values.Count)
                return Values[index];

            return defaultValue;
        }

        public void Set(string name, float value)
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
        public SageFloatTable Clone()
        {
            SageFloatTable clone = new SageFloatTable();

            // Copies only as many pairs as the shorter list holds, keeping the clone's lists
            // aligned.
            for (int i = 0; i < Names.Count && i < Values.Count; ++i)
            {
                clone.Names.Add(Names[i]);
                clone.Values.Add(Values[i]);
            }

            return clone;
        }
    }
}
