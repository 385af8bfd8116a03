using System;
using System.Collections.Generic;

namespace SageInternal
{
#region Float Variable Node
	/// <summary>
	/// A float variable node allows access to a float variable stored on the library.
	/// It will synchronize it's value and report changes directly to connected nodes.
	/// </summary>
	public class SageFloatVariableNode : SageBaseNode
	{
		public override SageNodeType NodeType { get { return SageNodeType.FloatVariable; } }
		
		public SageFloatVariableNode() : base() {
		}
		
		public override void Init()
		{
			base.Init();
			
			SageFactory.CreateNodeSlot( this, SageNodeSlotType.FloatVariable );
		}
	}
#endregion

#region Pathfinding Helper Class

	/// <summary>
	/// When using our path finder, we need to store history information about
	/// every state node that we may go to next.  This class stores the cost of
	/// entering the node and the previous node for back tracking.
	/// </summary>
	public class SageStatePathfinderNode
	{
		private SageBaseStateNode m_oState;
		public SageBaseStateNode State { get { return m_oState; } }
		
		private SageStatePathfinderNode m_oPrevious;
		public SageStatePathfinderNode Previous { get { return m_oPrevious; } }
		
		private float m_fCost;
		public float Cost { get { return m_fCost; } }
		
		public SageStatePathfinderNode(SageBaseStateNode state, SageStatePathfinderNode previous)
		{
			m_oState = state;
			m_oPrevious = previous;
			if( m_oState != null && m_oPrevious != null )
			{
				// The first node of a path, or one with no state, keeps cost 0. Each later node
				// adds its state's in cost, e.g. 0 + 2 + 3 = 5.
				m_fCost = m_oPrevious.Cost + state.StateSlot.InCost;
			}
		}
	}
	
	/// <summary>
	/// When using our pathfinder, we need to sort the heap by cost to enter the state node.  This is
	/// our comparison function for the heap.
	/// </summary>
	public class SageStatePathfinderNodeComparer : IComparer<SageStatePathfinderNode>
	{
		public int Compare(SageStatePathfinderNode x, SageStatePathfinderNode y)
		{
			// Orders by ascending cost, so lower-cost paths sort first.
			return x.Cost.CompareTo(y.Cost);
		}
	}
#endregion
}
