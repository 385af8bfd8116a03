/*
 * Serializable name-to-Vector4 store of parallel Names and Values lists that share indices. Set
 * appends a new pair or updates the existing value, Remove takes the same index out of both lists,
 * and Clone copies aligned pairs into a new table. Each lookup scans Names from the start.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace SageInternal
{
    [Serializable]
    public class SageVector4Table
    {
        [SerializeField]
        protected List<string> Names = new List<string>();

        [SerializeField]
        protected List<Vector4> Values = new List<Vector4>();



        public Vector4 Get(string name, Vector4 defaultValue)
        {
            // A missing name is stored with the default first; Get("tint", Vector4.one) on an
            // empty table leaves one pair and returns Vector4.one.
            if (!Names.Contains(name))
                Set(name, defaultValue);

            if (Names.Contains(name))
                return Get(Names.IndexOf(name), defaultValue);

            return defaultValue;
        }

        private Vector4 Get(int index, Vector4 defaultValue)
        {
            // Returns the default when the index is beyond Values, which needs the lists to differ
            // in length.
            if (index >= 0 && index < Values.Count)
                return Values[index];

            return defaultValue;
        }

        public void Set(string name, Vector4 value)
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
        public SageVector4Table Clone()
        {
            SageVector4Table clone = new SageVector4Table();

            // Copies pairs up to the shorter list; Vector4 is a struct, so the clone is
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
