/*
 * Blend graph whose playback time and length come from its animation-clip nodes with a positive
 * input weight. Its final weight is scaled by a weight set by a parent state graph, and its wrap
 * mode, Loop by default, is saved in the config.
 */
using UnityEngine;

namespace SageInternal
{
	public class SageBlendGraph : SageBaseGraph, ISageBlendGraph
	{
		#region Members
		#region Implementation ISageGraph
		public WrapMode WrapMode
		{
			get { return m_oWrapMode; }
			set { m_oWrapMode = value; }
		}

		/// <summary>
		/// Returns the largest current time among clip nodes whose first slot is a clip slot with
		/// positive weight. With weighted clips at 0.4 and 1.2 it gives 1.2, and it gives 0 when
		/// none qualify.
		/// </summary>
		public float CurrentTime
		{
			get
			{
				float maxTime = 0f;
				float time = 0f;

				for (int i = 0; i < Nodes.Count; i++)
				{
					if (Nodes[i] is SageAnimationClipNode &&
						Nodes[i].Slots.Count > 0 &&
						Nodes[i].Slots[0] is SageAnimationClipNodeSlot &&
						(Nodes[i].Slots[0] as SageAnimationClipNodeSlot).InputWeight >
						0.0f)
					{
						float newMaxTime =
							(Nodes[i].Slots[0] as SageAnimationClipNodeSlot).GetMaxTime();
						float newTime =
							(Nodes[i].Slots[0] as SageAnimationClipNodeSlot).GetCurrentTime();

						if (newTime > time)
						{
							maxTime = newMaxTime;
							time = newTime;
						}
					}
				}
				return time;
			}
		}

		public float MaxTime
		{
			get
			{
				// Starting from a tiny positive value keeps the result above zero even when no
				// weighted clip exists.
				float maxTime = 0.0000001f;

				for (int i = 0; i < Nodes.Count; i++)
				{
					if (Nodes[i] is SageAnimationClipNode &&
						Nodes[i].Slots.Count > 0 &&
						Nodes[i].Slots[0] is SageAnimationClipNodeSlot &&
						(Nodes[i].Slots[0] as SageAnimationClipNodeSlot).InputWeight >
						0.0f)
					{
						float newMaxTime =
							(Nodes[i].Slots[0] as SageAnimationClipNodeSlot).GetMaxTime();

						if (newMaxTime > maxTime)
						{
							maxTime = newMaxTime;
						}
					}
				}

				return maxTime;
			}
		}
		#endregion

		#region Member variables
		private WrapMode m_oWrapMode = global::UnityEngine.WrapMode.Loop;

		private ISageStateGraph m_oParentGraph = null;
		private float m_fStateGraphWeight = 1.0f;

		public ISageStateGraph ParentGraph
		{
			get { return m_oParentGraph; }
			set { m_oParentGraph = value; }
		}

		public float StateGraphWeight
		{
			get { return m_fStateGraphWeight; }
			set { m_fStateGraphWeight = value; }
		}

		/// <summary>
		/// Base weight times StateGraphWeight; for example, 0.5 times 0.4 gives 0.2.
		/// </summary>
		public override float FinalWeight
		{
			get
			{
				float finalWeight = base.FinalWeight;
				finalWeight *= m_fStateGraphWeight;
				return finalWeight;
			}
		}
		#endregion
		#endregion

		#region Public Methods
		public SageBlendGraph()
			: base(SageGraphType.Blend)
		{
		}

		public override void ReadFromConfig(SageGraphConfig config)
		{
			// Base runs first so that Config holds the loaded values before WrapMode is read,
			// falling back to the current mode when the key is missing.
			base.ReadFromConfig(config);

			//Config
			WrapMode = (WrapMode)Config.Ints.Get("WrapMode", (int)WrapMode);
		}

		public override SageGraphConfig WriteToConfig()
		{
			//Config
			Config.Ints.Set("WrapMode", (int)WrapMode);

			return base.WriteToConfig();
		}
		#endregion
	}
}
