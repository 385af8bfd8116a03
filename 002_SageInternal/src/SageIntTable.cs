/*
 * Serializable name-to-int store kept as two index-aligned lists. Set adds a pair for a new name
 * or replaces the value in place; Remove takes out the same position in both lists and reports
 * whether the name existed. Each lookup scans the list linearly.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace SageInternal
{
    [Serializable]
    public class SageIntTable
    {
        [SerializeField]
        protected List<string> Names = new List<string>();

        [SerializeField]
        protected List<int> Values = new List<int>();



        public int Get(string name, int defaultValue)
        {
            // A missing name is added with the default before reading, so Get("n", 3) on an empty
            // table stores n=3 and returns 3.
            if (!Names.Contains(name))
                Set(name, defaultValue);

            if (Names.Contains(name))
                return Get(Names.IndexOf(name), defaultValue);

            return defaultValue;
        }

        private int Get(int index, int defaultValue)
        {
            // Index check covers a Values list shorter than Names, returning the default in that
            // case.
            if (index >= 0 && index < Values.Count)
                return Values[index];

            return defaultValue;
        }

        public void Set(string name, int value)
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
        public SageIntTable Clone()
        {
            SageIntTable clone = new SageIntTable();

            // Stops at the shorter of the two lists; int values are copied, so the clone is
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
