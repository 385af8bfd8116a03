#region Using directives

using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

#endregion

namespace SageInternal
{
	/// <summary>
	/// The SageAnimListStateCollectionNodeSlot. Represents a list of animations that the SageAnimListStateNodeSlot
	/// will randomly select from, based on weights.
	/// </summary>
	/// <seealso cref="SageBaseNodeSlot"/>
	/// <seealso cref="SageAnimationClipNode"/>
	public class SageAnimListStateCollectionNodeSlot : SageBaseNodeSlot
	{
		/// <summary>
		/// Mini-class that represents a single anim list entry.
		/// </summary>
		public class SageAnimListEntry
		{
			/// <summary>
			/// These defaults match the fallbacks used in ReadFromConfig.
			/// </summary>
			public bool m_bAnimApplyMovement = false;
			public float m_fAnimChance = 1.0f;
			public float m_fAnimSpeed = 1.0f;
			public string m_szAnimName = "Default";
			public Vector3 m_oAnimMovementAmount = Vector3.zero;
		}

		/// <summary>
		/// List of available animations.
		/// </summary>
		List<SageAnimListEntry> m_oAnimList = new List<SageAnimListEntry>();

		/// <summary>
		/// Index of the last selected animation.
		/// </summary>
		int m_nLastAnimIndex = -1;



		/// <summary>
		/// Gets the type of the node slot.
		/// </summary>
		/// <value>The type of the node slot.</value>
		public override SageNodeSlotType NodeSlotType { get { return SageNodeSlotType.AnimListStateCollection; } }

		/// <summary>
		/// Gets or sets the last anim index.
		/// </summary>
		/// <value>The last anim index.</value>
		public int LastAnimIndex { get { return m_nLastAnimIndex; } set { m_nLastAnimIndex = value; } }

		/// <summary>
		/// Gets or sets the anim list count.
		/// </summary>
		/// <value>The anim count.</value>
		public int AnimCount
		{
			get { return m_oAnimList.Count; }
			set
			{
				// Max allow 10 animations for now
				int nCount = value;
				// Only counts from 0 to 10 that differ from the current count are applied. Any
				// other value is ignored silently. Existing entries are kept.
				if( nCount >= 0 &&
					nCount <= 10 &&
					nCount != AnimCount )
				{
					// Less than current count...
					if (nCount < AnimCount)
					{
						int nAnimsToRemove = AnimCount - nCount;
						for (int i = 0; i < nAnimsToRemove; i++)
						{
							// Entries are dropped from the end, and new ones are appended with
							// default values.
							m_oAnimList.RemoveAt(m_oAnimList.Count - 1);
						}
					}

					// More than current count...
					else if( nCount > AnimCount )
					{
						int nAnimsToAdd = nCount - AnimCount;
						for (int i = 0; i < nAnimsToAdd; i++)
						{
							m_oAnimList.Add(new SageAnimListEntry());
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the anim list entries.
		/// </summary>
		/// <value>The anim list.</value>
		public ReadOnlyCollection<SageAnimListEntry> AnimList
		{
			// Only the list is read-only. The entries are classes with public fields and can still
			// be changed through it.
			get { return m_oAnimList.AsReadOnly(); }
		}

		/// <summary>
		/// Reads from config.
		/// </summary>
		/// <param name="config">The SageNodeSlotConfig that describes this node.</param>
		public override void ReadFromConfig(SageNodeSlotConfig config)
		{
			base.ReadFromConfig(config);

			// Read in the current animation list
			//
			m_oAnimList.Clear();
			for (int i = Config.Ints.Get("AnimCount", 0), j = 0; j < i; j++)
			{
				m_oAnimList.Add(new SageAnimListEntry());
				// Each key carries the entry index as a suffix, for example "AnimChance0". Missing
				// keys fall back to the entry defaults.
				m_oAnimList[j].m_fAnimChance = Config.Floats.Get("AnimChance" + j.ToString(), 1.0f);
				m_oAnimList[j].m_fAnimSpeed = Config.Floats.Get("AnimSpeed" + j.ToString(), 1.0f);
				m_oAnimList[j].m_szAnimName = Config.Strings.Get("AnimName" + j.ToString(), "Default");
				m_oAnimList[j].m_bAnimApplyMovement = Config.Bools.Get("AnimApplyMovement" + j.ToString(), false);
				m_oAnimList[j].m_oAnimMovementAmount = Config.Vector3s.Get("AnimMovementAmount" + j.ToString(), Vector3.zero);
			}
		}

		/// <summary>
		/// Writes to config.
		/// </summary>
		/// <returns>The SageNodeSlotConfig describing this node.</returns>
		public override SageNodeSlotConfig WriteToConfig()
		{
			// Write out the current animation list
			//
			Config.Ints.Set("AnimCount", m_oAnimList.Count);
			// Writing fewer entries than before leaves the higher-index keys in Config.
			// ReadFromConfig reads only up to AnimCount.
			for (int i = 0; i < m_oAnimList.Count; i++)
			{
				Config.Floats.Set("AnimChance" + i.ToString(), m_oAnimList[i].m_fAnimChance);
				Config.Floats.Set("AnimSpeed" + i.ToString(), m_oAnimList[i].m_fAnimSpeed);
				Config.Strings.Set("AnimName" + i.ToString(), m_oAnimList[i].m_szAnimName);
				Config.Bools.Set("AnimApplyMovement" + i.ToString(), m_oAnimList[i].m_bAnimApplyMovement);
				Config.Vector3s.Set("AnimMovementAmount" + i.ToString(), m_oAnimList[i].m_oAnimMovementAmount);
			}

			return base.WriteToConfig();
		}
	}
}
