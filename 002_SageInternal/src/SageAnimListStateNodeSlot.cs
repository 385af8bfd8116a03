#region Using directives


#endregion

namespace SageInternal
{
	/// <summary>
	/// The SageAnimListStateNodeSlot.
	/// Derived from SageBlendGraphStateNodeSlot and shares many of the same member functions.
	/// </summary>
	/// <seealso cref="SageBlendGraphStateNodeSlot"/>
	public class SageAnimListStateNodeSlot : SageBlendGraphStateNodeSlot
	{

		#region SageBaseNodeSlot implementations

		/// <summary>
		/// Gets the type of the node slot.
		/// </summary>
		/// <value>The type of the node slot.</value>
		public override SageNodeSlotType NodeSlotType { get { return SageNodeSlotType.AnimListState; } }

		/// <summary>
		/// Posts the initialization.
		/// </summary>
		/// <remarks>The PostInit function gets called once all data has been loaded in, this function
		/// is used to rebuild any members that are dependant on other objects that may not have been
		/// loaded in yet.</remarks>
		public override void PostInit()
		{
			// Run the logic in our base class
			//
			base.PostInit();

			// Make sure our blend graph has an animation slot
			//
			if (BlendGraph != null && BlendGraph.Nodes.Count == 0)
			{
				// An empty blend graph gets one clip node, which Start then configures from the
				// anim list.
				SageFactory.CreateNode(BlendGraph, SageNodeType.AnimationClip);
			}

			// Make sure the blend graph is using a virtual graph
			if (BlendGraph != null)
				BlendGraph.VirtualGraph = true;
		}

		/// <summary>
		/// Starts the node at the given time.
		/// </summary>
		/// <param name='startTime'>The time when the node should start.</param>
		public override void Start(float startTime)
		{
			// If we have a blend graph with an animation clip in it...
			if (BlendGraph != null &&
				BlendGraph.Nodes.Count > 0 &&
				BlendGraph.Nodes[0] is SageAnimationClipNode &&
				BlendGraph.Nodes[0].Slots.Count > 0 &&
				BlendGraph.Nodes[0].Slots[0] is SageAnimationClipNodeSlot &&
				Parent != null &&
				Parent.Slots.Count > 1 &&
				Parent.Slots[1] is SageAnimListStateCollectionNodeSlot)
			{
				//... Set the name of the animation clip as retrieved
				// from the SageAnimListStateCollectionNodeSlot

				var animNodeSlot = BlendGraph.Nodes[0].Slots[0] as SageAnimationClipNodeSlot;
				// The collection is expected in the second slot of the same node. If it is
				// missing, the clip keeps its current settings.
				var animListSlot = Parent.Slots[1] as SageAnimListStateCollectionNodeSlot;


				if (animListSlot.AnimCount > 0)
				{
					// First sum up the avaliable chances
					float fChanceSum = 0.0f;
					// The chances are summed so that one random value can pick an entry in
					// proportion to its weight.
					for (int i = 0; i < animListSlot.AnimCount; i++)
					{
						fChanceSum += animListSlot.AnimList[i].m_fAnimChance;
					}

					// Now randomly pick one from the list
					float fRandom = UnityEngine.Random.Range(0.0f, fChanceSum);

					// Search until we find that random chance
					fChanceSum = 0.0f;
					// Index 0 is the fallback when no running sum reaches the random value. For
					// example, chances 1 and 3 sum to 4: a roll of 0.5 picks entry 0, and a roll
					// of 2.5 picks entry 1. A zero sum always picks entry 0.
					int nResultIndex = 0;
					for (int i = 0; i < animListSlot.AnimCount; i++)
					{
						fChanceSum += animListSlot.AnimList[i].m_fAnimChance;

						// This is the animation we wanted
						if (fRandom <= fChanceSum)
						{
							nResultIndex = i;
							break;
						}
					}

					// Set the values for the child animation
					animNodeSlot.BaseSpeed = animListSlot.AnimList[nResultIndex].m_fAnimSpeed;
					// The slot name is used as the clip name, so this changes which clip plays.
					animNodeSlot.Name = animListSlot.AnimList[nResultIndex].m_szAnimName;
					animNodeSlot.ApplyMovement = animListSlot.AnimList[nResultIndex].m_bAnimApplyMovement;
					animNodeSlot.MovementAmount = animListSlot.AnimList[nResultIndex].m_oAnimMovementAmount;

					// base.Start runs after this, so the blend graph starts with the newly chosen
					// clip.
					animListSlot.LastAnimIndex = nResultIndex;
				}
			}

			// Call base
			//
			base.Start(startTime);
		}

		#endregion
	}
}
