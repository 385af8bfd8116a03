/*
 * Serializable name-to-Color store kept as two parallel lists aligned by index. Lookups scan Names
 * with Contains and IndexOf, Set overwrites an existing name in place, and Remove drops the same
 * index from both lists so alignment holds. Clone rebuilds both lists in a new table.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace SageInternal
{
    [Serializable]
    public class SageColorTable
    {
        [SerializeField]
        protected List<string> Names = new List<string>();

        [SerializeField]
        protected List<Color> Values = new List<Color>();



        public Color Get(string name, Color defaultValue)
        {
            // An unknown name is inserted with the default, so a plain read grows the table;
            // afterwards the stored Color wins over any later default.
            if (!Names.Contains(name))
                Set(name, defaultValue);

            if (Names.Contains(name))
                return Get(Names.IndexOf(name), defaultValue);

            return defaultValue;
        }

        private Color Get(int index, Color defaultValue)
        {
            // Guards an index past the end of Values, which can only happen if the lists differ in
            // length.
            if (index >= 0 && index < Values.Count)
                return Values[index];

            return defaultValue;
        }

        public void Set(string name, Color value)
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
        public SageColorTable Clone()
        {
            SageColorTable clone = new SageColorTable();

            // Copies up to the shorter list's length; Color is a struct, so the clone holds its
            // own values.
            for (int i = 0; i < Names.Count && i < Values.Count; ++i)
            {
                clone.Names.Add(Names[i]);
                clone.Values.Add(Values[i]);
            }

            return clone;
        }
    }
}
