/*
 * Serializable name-to-bool store made of two parallel lists, where a name's index in Names is its
 * value's index in Values. Set appends or overwrites, Remove deletes from both lists at one index
 * so they stay aligned, and Clone copies pair by pair.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace SageInternal
{
    [Serializable]
    public class SageBoolTable
    {
        [SerializeField]
        protected List<string> Names = new List<string>();

        [SerializeField]
        protected List<bool> Values = new List<bool>();



        public bool Get(string name, bool defaultValue)
        {
            // Reading an unknown name stores the default first; Get("x", true) on an empty table
            // leaves one pair x=true and returns true, and later defaults for "x" are ignored.
            if (!Names.Contains(name))
                Set(name, defaultValue);

            if (Names.Contains(name))
                return Get(Names.IndexOf(name), defaultValue);

            return defaultValue;
        }

        private bool Get(int index, bool defaultValue)
        {
            // Returns the default instead of throwing when Values is shorter than Names.
            if (index >= 0 && index < Values.Count)
                return Values[index];

            return defaultValue;
        }

        public void Set(string name, bool value)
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
        public SageBoolTable Clone()
        {
            SageBoolTable clone = new SageBoolTable();

            // Stops at the shorter list, so unmatched trailing names or values are not copied.
            for (int i = 0; i < Names.Count && i < Values.Count; ++i)
            {
                clone.Names.Add(Names[i]);
                clone.Values.Add(Values[i]);
            }

            return clone;
        }
    }
}
