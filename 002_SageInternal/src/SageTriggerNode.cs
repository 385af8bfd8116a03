using System;
using System.Collections.Generic;

namespace SageInternal
{

#region Trigger Node

	/// <summary>
	/// A trigger node allows other programatically defined operations to
	/// force state graphs to assume the next logical state in their progression.
	/// Firing a trigger will select all state graphs which are parented to a node
	/// matching the triggerName and cause them to pick their next node.
	/// They will then transition to the state defined in the selected node and will
	/// transition smoothly unless the slot has toggled the ForceTransition flag.
	/// </summary>
	public class SageTriggerNode : SageBaseNode
	{
		public override SageNodeType NodeType { get { return SageNodeType.Trigger; } }
		
		public SageTriggerNode() : base() {
		}
		
		public override void Init()
		{
			base.Init();
			
			SageFactory.CreateNodeSlot( this, SageNodeSlotType.Trigger );
		}
		
		public string Triggername { get { if( Slots.Count > 0 && Slots[0] is SageTriggerNodeSlot )
											return (Slots[0] as SageTriggerNodeSlot).TriggerName;
										  return ""; } }
		
		// Look at the next node in our chain that a trigger would take us to.  If
		// it's a State node, transition our our parent graph to that node.
		// Returns false if we don't have any state node that can transition in our trigger.
		public bool Trigger( string triggerName )
		{
			// Make sure we're controlled by a state graph and our slot matches the trigger name
			if( Slots.Count > 0 && Slots[0] is SageTriggerNodeSlot && Slots[0].Outputs.Count > 0 &&
				Slots[0].Outputs[0].Links.Count > 0 &&
				Parent != null && Parent is SageStateGraph &&
				(Slots[0] as SageTriggerNodeSlot).TriggerName.Equals(triggerName, StringComparison.CurrentCultureIgnoreCase) == true )
			{
				// Get our state graph
				SageStateGraph graph = (Parent as SageStateGraph);
				
				// Iterate through every next link we have
				SageBaseStateNode stateNode = null;
				// Start value for the lowest-cost search; a target whose in cost is 1000000 or
				// more is never chosen.
				float lowestCost = 1000000.0f;
				for(int i=0; i < Slots[0].Outputs[0].Links.Count; ++i)
				{
					// If our link's target is a state node, check to see if it's got the lowest enter cost
					if( Slots[0].Outputs[0].Links[i].Target.Parent.Parent is SageBaseStateNode &&
						(Slots[0].Outputs[0].Links[i].Target.Parent.Parent as SageBaseStateNode).StateSlot.InCost < lowestCost )
					{
						stateNode = Slots[0].Outputs[0].Links[i].Target.Parent.Parent as SageBaseStateNode;
						lowestCost = stateNode.StateSlot.InCost;
					}
				}
				
				// If we have a good state, start transitioning to it
				if( stateNode != null )
				{
					if( (Slots[0] as SageTriggerNodeSlot).ForceTransition == true )
					{
						// A forced transition uses the chosen state's own in time as the blend
						// length.
						graph.ForceState(stateNode, (stateNode.Slots[0] as SageBaseStateNodeSlot).InTime);
					}
					else
					{
						graph.TransitionToState(stateNode);
					}
					return true;
				}
				// False also covers the case where no linked target is a state node.
				return false;
			}
			return false;
		}
	}
#endregion

#region Sage Heap Utility
	/// <summary>
	/// A generic heap (priority queue) that uses a custom comparer.
	/// </summary>
    public class SageHeap<T>
    {
        private List<T> m_oList;
		private IComparer<T> m_oComparer;

        /// <summary>
        /// Creates a new heap with a certain initial capacity and the given
        /// comparer.
        /// </summary>
		/// <param name="capacity">Initial capacity of the heap</param>
		/// <param name="comparer">Comparison method to keep the priority queue sorted</param>
        public SageHeap(int capacity, IComparer<T> comparer)
        {
            // The capacity only presizes the list; the heap grows past it as needed.
            m_oList = new List<T>(capacity);
            m_oComparer = comparer;
        }

		/// <summary>
        /// Gets the heap item at the specified index. Note that
        /// this exposes the heap as a list, and the items are not
        /// in sorted order.
        /// </summary>
		/// <param name="index">Index of the item in the heap to get</param>
		/// <returns>Item at the given index</returns>
		/// <exception cref="ArgumentOutOfRangeException">The index is beyond the range of the heap array</exception>
        public T this[int index]
        {
            get
            {
                if (index >= m_oList.Count || index < 0)
                {
                    throw new ArgumentOutOfRangeException("Index is less than zero or Index is greater than Count.");
                }
                return m_oList[index];
            }
        }
		
		/// <summary>
		/// Returns the number of elements in the heap
		/// </summary>
		/// <value>Number of elements in the heap</value>
        public int Count 
        {
            get
            {
                return m_oList.Count;
            }
        }

		/// <summary>
        /// Adds an object to the heap, after the items that compare equal to it, so the highest
        /// priority item stays at index 0.
        /// </summary>
		/// <param name="obj">The object to add to the heap</param>
        public void Add(T obj)
        {
            int index = m_oList.Count;
            while (index > 0 && m_oComparer.Compare(m_oList[index - 1], obj) > 0)
            {
                index--;
            }
            m_oList.Insert(index, obj);
        }

		/// <summary>
        /// Removes a given object from the heap. For pathfinding needs, the ordering
		/// of the heap after removing the item is unimportant.
        /// </summary>
        /// <param name="obj">The object to remove from the list</param>
		/// <returns>True if the object was removed</returns>
        public bool Remove(T obj)
        {
			return m_oList.Remove(obj);
        }

        /// <summary>
        /// Checks if a given object is present in the heap
        /// </summary>
        /// <param name="obj">The object to check if present in the list</param>
		/// <returns>True if the object is present in the heap</returns>
        public bool Contains(T obj)
        {
			return m_oList.Contains(obj);
        }
        
        /// <summary>
        /// Returns the top object of the heap
        /// </summary>
		/// <returns>The highest priority object in the heap</returns>
        public T Peek()
        {
            return m_oList[0];
        }

        /// <summary>
        /// Removes the top object from the heap
        /// </summary>
		/// <returns>The highest priority object that was removed from the heap</returns>
        public T Pop()
        {
            // Removing index 0 shifts every remaining item, so Pop costs O(n). An empty heap
            // throws.
            T highest = m_oList[0];
			m_oList.RemoveAt(0);
            return highest;
        }
    }
#endregion
}
