/*
 * Serializable name-to-Vector2 store made of parallel lists where Names[i] labels Values[i]. Set
 * adds or overwrites, Remove cuts the same index from both lists to keep them paired, and Clone
 * rebuilds the pairs in a new table. Lookups are linear scans using Contains and IndexOf.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace SageInternal
{
    [Serializable]
    public class SageVector2Table
    {
        [SerializeField]
        protected List<string> Names = new List<string>();

        [SerializeField]
        protected List<Vector2> Values = new List<Vector2>();



        public Vector2 Get(string name, Vector2 defaultValue)
        {
            // Reading an unknown name stores the default, so Get("offset", Vector2.zero) on an
            // empty table adds one pair and returns Vector2.zero.
            if (!Names.Contains(name))
                Set(name, defaultValue);

            if (Names.Contains(name))
                return Get(Names.IndexOf(name), defaultValue);

            return defaultValue;
        }

        private Vector2 Get(int index, Vector2 defaultValue)
        {
            // Guards an index past the end of Values, returning the default.
            if (index >= 0 && index < Values.Count)
                return Values[index];

            return defaultValue;
        }

        public void Set(string name, Vector2 value)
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
        public SageVector2Table Clone()
        {
            SageVector2Table clone = new SageVector2Table();

            // Copies only matched pairs; Vector2 is a struct, so the clone owns its values.
            for (int i = 0; i < Names.Count && i < Values.Count; ++i)
            {
                clone.Names.Add(Names[i]);
                clone.Values.Add(Values[i]);
            }

            return clone;
        }
    }
}
