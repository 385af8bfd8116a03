#region Using directives

using System.Collections.Generic;

#endregion

namespace SageInternal
{
	/// <summary>
	/// A simple pathfinder for determining any path through an SageStateGraph.
	/// </summary>
	public static class SageStatePathfinder
	{
		/// <summary>
		/// Gets the path from the start of the given state to the end using Best-First-Search.
		/// </summary>
		/// <param name="graph">The graph to search with.</param>
		/// <param name="start">The start state to search from.</param>
		/// <param name="end">The target state to search for.</param>
		/// <returns>An SageStateNode list that has the path from start to end.</returns>
		public static List<SageBaseStateNode> GetPath(SageStateGraph graph, SageBaseStateNode start, SageBaseStateNode end)
		{
			// Any null argument gives null, and TransitionToState treats that as unreachable.
			if (graph == null ||
				start == null ||
				end == null) return null;

			int nCount = graph.Nodes.Count;

			// First set all the tags to null (for visitied and used nodes)
			//
			for (int i = 0; i < nCount; i++)
			{
				// Tag marks states that have already been queued. It is cleared before the search
				// so stale tags from elsewhere do not block states.
				if (graph.Nodes[i] is SageBaseStateNode)
				{
					(graph.Nodes[i] as SageBaseStateNode).Tag = null;
				}
			}

			// The heap used to store the next available node quickly
			//
			SageStatePathfinderNode pstart = new SageStatePathfinderNode(start, null);
			// The start is tagged at once so links back to it never queue it again.
			start.Tag = pstart;
			// Heap order comes from SageStatePathfinderNodeComparer. The search ends when the
			// target reaches the top or the heap runs out.
			SageHeap<SageStatePathfinderNode> heap = new SageHeap<SageStatePathfinderNode>(nCount, new SageStatePathfinderNodeComparer());
			heap.Add(pstart);

			// Find our target state
			//
			while(heap.Count > 0 && heap.Peek().State != end)
			{
				// Store the SageStatePathfinderNode as used, and get its state
				//
				SageStatePathfinderNode pnode = heap.Pop();
				pnode.State.Tag = pnode;

				// Find all states connected from this state
				//
				if (pnode.State.StateSlot != null && pnode.State.StateSlot.Outputs.Count > 0)
				{
					var links = pnode.State.StateSlot.Outputs[0].Links;
					for (int i = 0; i < links.Count; i++)
					{
						if (links[i].Target.Parent is SageBaseStateNodeSlot &&
							links[i].Target.Parent.Parent is SageBaseStateNode)
						{
							var state = links[i].Target.Parent.Parent as SageBaseStateNode;

							// Each state is queued at most once, and its first discovered route is
							// kept. States with a negative InCost are never entered.
							if (state.Tag == null && state.StateSlot.InCost >= 0.0f)
							{
								var s = new SageStatePathfinderNode(state, pnode);
								s.State.Tag = s;
								heap.Add(s);
							}
						}
					}
				}
			}

			// Reset all tags back to null, watch memory usage
			//
			for (int i = 0; i < nCount; i++)
			{
				// Tags are cleared again so that no pathfinder nodes stay referenced from the
				// states.
				if (graph.Nodes[i] is SageBaseStateNode)
				{
					(graph.Nodes[i] as SageBaseStateNode).Tag = null;
				}
			}

			// If we found a target state, then start the path
			//
			if (heap.Count > 0 && heap.Peek().State == end)
			{
				List<SageBaseStateNode> path = new List<SageBaseStateNode>(nCount / 2);
				SageStatePathfinderNode item = heap.Pop();

				// The walk goes back through Previous and inserts at the front, so the path runs
				// from start to end with both included. When start equals end, the path is just
				// [start].
				while (item.Previous != null)
				{
					path.Insert(0, item.State);
					item = item.Previous;
				}
				path.Insert(0, item.State);

				return path;
			}

			return null;
		}
	}
}
