/*
 * Groups eight typed tables, bool, float, int, string, Vector2, Vector3, Vector4 and Color, into
 * the one config store every config owner exposes. Each property hands back the live table, so
 * edits made through it change this dictionary directly. Clone yields an independent copy by
 * cloning every table in turn.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace SageInternal
{
    //
    // Dictionary wrapper.
    //
    [Serializable]
    public class SageConfigDictionary
    {
        ///////////////////////////////////////////////////////////////////////
        // Variables
        ///////////////////////////////////////////////////////////////////////

        [SerializeField]
        protected SageBoolTable m_oBools = new SageBoolTable();

        /// <summary>
        /// Each table field is protected yet marked SerializeField, so Unity's serializer still
        /// saves it alongside the other seven.
        /// </summary>
        [SerializeField]
        protected SageFloatTable m_oFloats = new SageFloatTable();

        [SerializeField]
        protected SageIntTable m_oInts = new SageIntTable();

        [SerializeField]
        protected SageStringTable m_oStrings = new SageStringTable();

        [SerializeField]
        protected SageVector2Table m_oVector2s = new SageVector2Table();

        [SerializeField]
        protected SageVector3Table m_oVector3s = new SageVector3Table();

        [SerializeField]
        protected SageVector4Table m_oVector4s = new SageVector4Table();

        [SerializeField]
        protected SageColorTable m_oColors = new SageColorTable();



        //
        // Properties
        //
        public SageBoolTable Bools
        {
            // Returns the stored instance itself, not a copy; callers mutate this dictionary
            // through it.
            get
            {
                return m_oBools;
            }
        }

        public SageFloatTable Floats
        {
            get
            {
                return m_oFloats;
            }
        }

        public SageIntTable Ints
        {
            get
            {
                return m_oInts;
            }
        }

        public SageStringTable Strings
        {
            get
            {
                return m_oStrings;
            }
        }

        public SageVector2Table Vector2s
        {
            get
            {
                return m_oVector2s;
            }
        }

        public SageVector3Table Vector3s
        {
            get
            {
                return m_oVector3s;
            }
        }

        public SageVector4Table Vector4s
        {
            get
            {
                return m_oVector4s;
            }
        }

        public SageColorTable Colors
        {
            get
            {
                return m_oColors;
            }
        }

        /// <summary>
        /// Deep copy: every table's Clone builds new lists, so later edits to either dictionary
        /// leave the other unchanged.
        /// </summary>
        public SageConfigDictionary Clone()
        {
            SageConfigDictionary clone = new SageConfigDictionary();

            // Replaces the empty tables the field initializers created in the new dictionary with
            // clones of this one's tables.
            clone.m_oBools = m_oBools.Clone();
            clone.m_oFloats = m_oFloats.Clone();
            clone.m_oInts = m_oInts.Clone();
            clone.m_oStrings = m_oStrings.Clone();
            clone.m_oVector2s = m_oVector2s.Clone();
            clone.m_oVector3s = m_oVector3s.Clone();
            clone.m_oVector4s = m_oVector4s.Clone();
            clone.m_oColors = m_oColors.Clone();

            return clone;
        }
    }
}
