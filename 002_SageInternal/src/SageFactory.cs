/*
 * Builds and tears down a tree of Sage objects: libraries hold variables and blend or state
 * graphs, graphs hold nodes, nodes hold slots, slots hold ports, and ports are joined by links.
 * Each Create overload feeds into its fullest form. That form picks a concrete class from a type
 * enum, attaches it to the parent, calls Init, applies an optional config and raises the matching
 * static Added event, though the order of these steps differs by kind. Add methods register
 * objects built elsewhere and raise the same events, and Remove methods raise the Removed events
 * around detaching. Debug start and stop go through optional delegates that also flip a shared
 * static flag.
 */
using System;
using UnityEngine;

namespace SageInternal
{
	/* A static class that the user should have a single access to above the library level,
	 * this class creates libraries and the graphs, variables, nodes, slots, ports and links inside them.
	 * 
	 * Since this class interfaces with the user the external Sage user, parameters and events
	 * are only described from this external view.
	 * 
	 * If more immediate changes are desired with the Sage components from inside Sage or if 
	 * the internal to external type protections are not warranted/desired, consider cycling down to 
	 * the library class itself to accomplish this goal.
	 */
	public static class SageFactory
	{
		/// <summary>
		/// Raised by CreateLibrary after both the config read and Init, so handlers get a fully
		/// set-up library.
		/// </summary>
		public static event LibraryAddedDelegate OnLibraryAdded;
		public static event LibraryRemovedDelegate OnLibraryRemoved;

		// DEBUG only
		public static RequestLibraryDebugStartDelegate OnRequestLibraryDebugStart = null; 
		public static RequestLibraryDebugStopDelegate OnRequestLibraryDebugStop = null;
		public static bool LibraryDebugActive { get { return ms_bLibraryDebugActive; } }
		/// <summary>
		/// Only changes when the matching delegate is set: true on a handled start, false on a
		/// handled stop.
		/// </summary>
		private static bool ms_bLibraryDebugActive = false;

		/// <summary>
		/// Tries each fallback in turn: the delegate's result if a handler is set, else the given
		/// library unchanged, else a new library built from the asset's config, which also raises
		/// OnLibraryAdded, else null.
		/// </summary>
		public static ISageLibrary RequestLibraryDebugStart(SageLibraryAsset libraryAsset, ISageLibrary library)
		{
			if (OnRequestLibraryDebugStart != null)
			{
				// Set before the handler runs, so a handler that reads LibraryDebugActive already
				// sees true.
				ms_bLibraryDebugActive = true;
				return OnRequestLibraryDebugStart(libraryAsset, library);
			}
			else if (library != null)
			{
				return library;
			}
			else if (libraryAsset != null)
			{
				return CreateLibrary(libraryAsset.Config);
			}

			return null;
		}

		/// <summary>
		/// Without a stop handler this returns false and leaves the debug flag as it was.
		/// </summary>
		public static bool RequestLibraryDebugStop(SageLibraryAsset libraryAsset, ISageLibrary library)
		{
			if (OnRequestLibraryDebugStop != null)
			{
				ms_bLibraryDebugActive = false;
				return OnRequestLibraryDebugStop(libraryAsset, library);
			}

			return false;
		}

		public static ISageLibrary CreateLibrary()
		{
			return CreateLibrary(null);
		}

		/// <summary>
		/// Reads the config before Init here, while variables, nodes, slots and ports run Init
		/// before their config.
		/// </summary>
		public static ISageLibrary CreateLibrary(SageLibraryConfig libraryConfig)
		{
			ISageLibrary library = new SageBaseLibrary();
			if (libraryConfig != null)
			{
				library.ReadFromConfig(libraryConfig);
			}
			library.Init();
			if (OnLibraryAdded != null)
			{
				OnLibraryAdded(library);
			}

			return library;
		}

		/// <summary>
		/// Only notifies OnLibraryRemoved subscribers and returns true for any argument, null
		/// included.
		/// </summary>
		public static bool RemoveLibrary(ISageLibrary library)
		{
			if (OnLibraryRemoved != null)
			{
				OnLibraryRemoved(library);
			}

			return true;
		}

		public static event VariableAddedDelegate OnVariableAdded;
		public static event VariableRemovedDelegate OnVariableRemoved;

		public static ISageVariable CreateVariable(ISageLibrary library, SageVariableType variableType)
		{
			return CreateVariable(library, variableType, null);
		}

		/// <summary>
		/// None, Integer and any unlisted value all fall back to SageBaseVariable. With a null
		/// library the variable is still returned, but it is not attached, Init is not called and
		/// the config is ignored.
		/// </summary>
		public static ISageVariable CreateVariable(ISageLibrary library, SageVariableType variableType, SageVariableConfig variableConfig)
		{
			ISageVariable variable = null;
			switch (variableType)
			{
				case SageVariableType.Float:
					variable = new SageFloatVariable();
					break;
				case SageVariableType.Input:
					variable = new SageInputVariable();
					break;
				case SageVariableType.None:
				case SageVariableType.Integer:
				default:
					variable = new SageBaseVariable();
					break;
			}

			if (variable != null && library != null)
			{
				library.AddVariable(variable);
				variable.Init();
				// Raised before the config is applied, so OnVariableAdded handlers see the values
				// Init set, not the config's.
				if (OnVariableAdded != null)
				{
					OnVariableAdded(variable);
				}

				if (variableConfig != null)
				{
					variable.ReadFromConfig(variableConfig);
				}
			}

			return variable;
		}

		/// <summary>
		/// Registers an existing variable without calling Init. Returns false only when either
		/// argument is null.
		/// </summary>
		public static bool AddVariable(ISageLibrary library, ISageVariable variable)
		{
			if (variable != null && library != null)
			{
				library.AddVariable(variable);
				if (OnVariableAdded != null)
				{
					OnVariableAdded(variable);
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Detaches first, then notifies, so handlers receive a variable no longer in the library.
		/// </summary>
		public static bool RemoveVariable(ISageLibrary library, ISageVariable variable)
		{
			if (variable != null && library != null)
			{
				library.RemoveVariable(variable);

				if (OnVariableRemoved != null)
				{
					OnVariableRemoved(variable);
				}

				return true;
			}

			return false;
		}

		public static event GraphAddedDelegate OnGraphAdded;
		public static event GraphRemovedDelegate OnGraphRemoved;

		public static ISageGraph CreateGraph(ISageLibrary library, SageGraphType graphType)
		{
			return CreateGraph(library, graphType, null);
		}

		public static ISageGraph CreateGraph(ISageLibrary library, SageGraphType graphType, SageGraphConfig graphConfig)
		{
			return CreateGraph(library, graphType, graphConfig, true, false);
		}

		public static ISageGraph CreateGraph(ISageLibrary library, SageGraphType graphType, SageGraphConfig graphConfig, bool visualizeImmediately)
		{
			return CreateGraph(library, graphType, graphConfig, visualizeImmediately, false);
		}

		/// <summary>
		/// Blend and State get their own classes and are registered in the library's matching list.
		/// Base or any other value builds a SageBaseGraph, which the library branch rejects.
		/// Example: Base with a non-null library logs the error but still runs Init, OnGraphAdded
		/// and the config read, and returns a graph that is not in the library.
		/// </summary>
		public static ISageGraph CreateGraph(ISageLibrary library, SageGraphType graphType, SageGraphConfig graphConfig, bool visualizeImmediately, bool forceActiveGraph)
		{
			ISageGraph graph = null;
			switch (graphType)
			{
				case SageGraphType.Blend:
					graph = new SageBlendGraph();
					break;
				case SageGraphType.State:
					graph = new SageStateGraph();
					break;
				case SageGraphType.Base:
				default:
					graph = new SageBaseGraph(graphType);
					break;
			}

			graph.VisualizeImmediately = visualizeImmediately;

			if (graph != null && library != null)
			{
				// Needs both the enum value and the matching interface before it calls the typed
				// add.
				if (graphType == SageGraphType.Blend && graph is ISageBlendGraph)
				{
					library.AddBlendGraph(graph as ISageBlendGraph);
				}
				else if (graphType == SageGraphType.State && graph is ISageStateGraph)
				{
					library.AddStateGraph(graph as ISageStateGraph);
				}
				else
				{
					Debug.LogError("[Sage] Attempting to add an invalid graph type!");
				}
				graph.Init();
				// forceActiveGraph is used only here and is passed through to subscribers.
				if (OnGraphAdded != null)
				{
					OnGraphAdded(graph, forceActiveGraph);
				}

				if (graphConfig != null)
				{
					graph.ReadFromConfig(graphConfig);
					// Called after ReadFromConfig, so whatever port connections reading the config
					// left pending are processed against the fully loaded graph. Graphs built
					// without a config skip this.
					SageBaseNodePort.ProcessPendingConnections(graph);
				}
			}

			return graph;
		}

		public static bool AddGraph(ISageLibrary library, ISageGraph graph)
		{
			return AddGraph(library, graph, false);
		}

		/// <summary>
		/// Still returns true and raises OnGraphAdded when the type check fails and only the error
		/// is logged. Init is not called here.
		/// </summary>
		public static bool AddGraph(ISageLibrary library, ISageGraph graph, bool forceActiveGraph)
		{
			if (graph != null && library != null)
			{
				if (graph.GraphType == SageGraphType.Blend && graph is ISageBlendGraph)
				{
					library.AddBlendGraph(graph as ISageBlendGraph);
				}
				else if (graph.GraphType == SageGraphType.State && graph is ISageStateGraph)
				{
					library.AddStateGraph(graph as ISageStateGraph);
				}
				else
				{
					Debug.LogError("[Sage] Attempting to add an invalid graph type!");
				}
				if (OnGraphAdded != null)
				{
					OnGraphAdded(graph, forceActiveGraph);
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Like AddGraph, returns true and raises OnGraphRemoved even when neither typed remove
		/// ran.
		/// </summary>
		public static bool RemoveGraph(ISageLibrary library, ISageGraph graph)
		{
			if (graph != null && library != null)
			{
				if (graph.GraphType == SageGraphType.Blend && graph is ISageBlendGraph)
				{
					library.RemoveBlendGraph(graph as ISageBlendGraph);
				}
				else if (graph.GraphType == SageGraphType.State && graph is ISageStateGraph)
				{
					library.RemoveStateGraph(graph as ISageStateGraph);
				}
				else
				{
					Debug.LogError("[Sage] Attempting to remove an invalid graph type!");
				}
				if (OnGraphRemoved != null)
				{
					OnGraphRemoved(graph);
				}

				return true;
			}

			return false;
		}

		public static event NodeAddedDelegate OnNodeAdded;
		public static event NodeRemovedDelegate OnNodeRemoved;

		public static ISageNode CreateNode(ISageGraph graph, SageNodeType nodeType)
		{
			return CreateNode(graph, nodeType, null);
		}

		/// <summary>
		/// A null graph yields null with no events. Otherwise the order is: attach, Init, config,
		/// OnNodeAdded, then one OnNodeSlotAdded for each slot the node holds at that point.
		/// </summary>
		public static ISageNode CreateNode(ISageGraph graph, SageNodeType nodeType, SageNodeConfig nodeConfig)
		{
			ISageNode node = null;

			if (graph != null)
			{
				switch (nodeType)
				{
					case SageNodeType.FloatVariable:
						node = new SageFloatVariableNode();
						break;
					case SageNodeType.AnimationClip:
						node = new SageAnimationClipNode();
						break;
					case SageNodeType.FloatBlend:
						node = new SageFloatBlendNode();
						break;
					case SageNodeType.BlendGraphState:
						node = new SageBlendGraphStateNode();
						break;
					case SageNodeType.AnimListState:
						node = new SageAnimListStateNode();
						break;
					case SageNodeType.FloatMin:
						node = new SageFloatMinNode();
						break;
					case SageNodeType.FloatMax:
						node = new SageFloatMaxNode();
						break;
					case SageNodeType.ConditionState:
						node = new SageConditionStateNode();
						break;
					case SageNodeType.Trigger:
						node = new SageTriggerNode();
						break;
					case SageNodeType.Base:
					default:
						node = new SageBaseNode();
						break;
				}

				if (node != null)
				{
					graph.AddNode(node);
					node.Init();

					if (nodeConfig != null)
					{
						node.ReadFromConfig(nodeConfig);
					}

					if (OnNodeAdded != null)
					{
						OnNodeAdded(node);
					}

					// Reports slots the node already holds when the method runs. No
					// OnNodePortAdded is raised for their ports here.
					for (int i = 0; i < node.Slots.Count; ++i)
					{
						if (OnNodeSlotAdded != null)
						{
							OnNodeSlotAdded(node.Slots[i]);
						}
					}
				}
			}

			return node;
		}

		/// <summary>
		/// OnNodeAdded fires even when graph.AddNode returns false. The returned flag is the only
		/// sign of that failure.
		/// </summary>
		public static bool AddNode(ISageGraph graph, ISageNode node)
		{
			bool bOk = false;
			if (graph != null && node != null)
			{
				bOk = graph.AddNode(node);

				if (OnNodeAdded != null)
				{
					OnNodeAdded(node);
				}
			}
			return bOk;
		}

		/// <summary>
		/// Needs a parent graph. The event fires before removal, so handlers can still reach
		/// node.Parent. Returns true whatever Parent.RemoveNode does.
		/// </summary>
		public static bool RemoveNode(ISageNode node)
		{
			if (node != null && node.Parent != null)
			{
				if (OnNodeRemoved != null)
				{
					OnNodeRemoved(node);
				}

				node.Parent.RemoveNode(node);
				return true;
			}

			return false;
		}

		public static event NodeSlotAddedDelegate OnNodeSlotAdded;
		public static event NodeSlotRemovedDelegate OnNodeSlotRemoved;

		public static ISageNodeSlot CreateNodeSlot(ISageNode node, SageNodeSlotType slotType)
		{
			return CreateNodeSlot(node, slotType, null);
		}

		/// <summary>
		/// A null node leaves nodeSlot null, so the block below is skipped and null is returned.
		/// </summary>
		public static ISageNodeSlot CreateNodeSlot(ISageNode node, SageNodeSlotType slotType, SageNodeSlotConfig nodeSlotConfig)
		{
			ISageNodeSlot nodeSlot = null;

			if (node != null)
			{
				switch (slotType)
				{
					case SageNodeSlotType.FloatVariable:
						nodeSlot = new SageFloatVariableNodeSlot();
						break;
					case SageNodeSlotType.AnimationClip:
						nodeSlot = new SageAnimationClipNodeSlot();
						break;
					case SageNodeSlotType.FloatBlendController:
						nodeSlot = new SageFloatBlendControllerNodeSlot();
						break;
					case SageNodeSlotType.FloatBlendEntry:
						nodeSlot = new SageFloatBlendEntryNodeSlot();
						break;
					case SageNodeSlotType.BlendGraphState:
						nodeSlot = new SageBlendGraphStateNodeSlot();
						break;
					case SageNodeSlotType.AnimListState:
						nodeSlot = new SageAnimListStateNodeSlot();
						break;
					case SageNodeSlotType.AnimListStateCollection:
						nodeSlot = new SageAnimListStateCollectionNodeSlot();
						break;
					case SageNodeSlotType.FloatMin:
						nodeSlot = new SageFloatMinNodeSlot();
						break;
					case SageNodeSlotType.FloatMax:
						nodeSlot = new SageFloatMaxNodeSlot();
						break;
					case SageNodeSlotType.ConditionState:
						nodeSlot = new SageConditionStateNodeSlot();
						break;
					case SageNodeSlotType.Trigger:
						nodeSlot = new SageTriggerNodeSlot();
						break;
					case SageNodeSlotType.Base:
					default:
						nodeSlot = new SageBaseNodeSlot();
						break;
				}
			}

			if (nodeSlot != null)
			{
				node.AddSlot(nodeSlot);
				nodeSlot.Init();

				if (nodeSlotConfig != null)
				{
					nodeSlot.ReadFromConfig(nodeSlotConfig);
				}

				// Runs after the config so the ports match the configured slot, and before the
				// event so subscribers see the complete port set.
				nodeSlot.EnsureAllPortsCreated();

				if (OnNodeSlotAdded != null)
				{
					OnNodeSlotAdded(nodeSlot);
				}
			}

			return nodeSlot;
		}

		/// <summary>
		/// Ports are ensured and the event raised even if AddSlot returns false.
		/// </summary>
		public static bool AddNodeSlot(ISageNode node, ISageNodeSlot nodeSlot)
		{
			bool bOk = false;
			if (node != null && nodeSlot != null)
			{
				bOk = node.AddSlot(nodeSlot);
				nodeSlot.EnsureAllPortsCreated();

				if (OnNodeSlotAdded != null)
				{
					OnNodeSlotAdded(nodeSlot);
				}
			}

			return bOk;
		}

		/// <summary>
		/// Notifies before detaching, then returns the parent's own RemoveSlot result.
		/// </summary>
		public static bool RemoveNodeSlot(ISageNodeSlot nodeSlot)
		{
			if (nodeSlot != null && nodeSlot.Parent != null)
			{
				if (OnNodeSlotRemoved != null)
				{
					OnNodeSlotRemoved(nodeSlot);
				}

				return nodeSlot.Parent.RemoveSlot(nodeSlot);
			}

			return false;
		}

		public static event NodePortAddedDelegate OnNodePortAdded;
		public static event NodePortRemovedDelegate OnNodePortRemoved;

		public static ISageNodePort CreateNodePort(ISageNodeSlot nodeSlot, SageNodePortType portType, SageVariableType variableType, SageNodePortDirection portDirection)
		{
			return CreateNodePort(nodeSlot, portType, variableType, false, portDirection, null);
		}

		public static ISageNodePort CreateNodePort(ISageNodeSlot nodeSlot, SageNodePortType portType, SageVariableType variableType, bool singleLink, SageNodePortDirection portDirection)
		{
			return CreateNodePort(nodeSlot, portType, variableType, singleLink, portDirection, null);
		}

		public static ISageNodePort CreateNodePort(ISageNodeSlot nodeSlot, SageNodePortType portType, SageVariableType variableType, SageNodePortDirection portDirection, SageNodePortConfig nodePortConfig)
		{
			return CreateNodePort(nodeSlot, portType, variableType, false, portDirection, nodePortConfig);
		}

		/// <summary>
		/// The switch has only a default case, so every portType produces a SageBaseNodePort. The
		/// shorter overloads default singleLink to false and the config to null.
		/// </summary>
		public static ISageNodePort CreateNodePort(ISageNodeSlot nodeSlot, SageNodePortType portType, SageVariableType variableType, bool singleLink, SageNodePortDirection portDirection, SageNodePortConfig nodePortConfig)
		{
			ISageNodePort nodePort = null;

			if (nodeSlot != null)
			{
				switch (portType)
				{
					default:
						nodePort = new SageBaseNodePort(portDirection, variableType, singleLink);
						break;
				}
			}

			if (nodePort != null)
			{
				nodeSlot.AddPort(nodePort);
				nodePort.Init();

				if (nodePortConfig != null)
				{
					nodePort.ReadFromConfig(nodePortConfig);
				}
				

				if (OnNodePortAdded != null)
				{
					OnNodePortAdded(nodePort);
				}
			}

			return nodePort;
		}

		public static bool AddNodePort(ISageNodeSlot nodeSlot, ISageNodePort nodePort)
		{
			bool bOk = false;
			if (nodeSlot != null && nodePort != null)
			{
				bOk = nodeSlot.AddPort(nodePort);

				if (OnNodePortAdded != null)
				{
					OnNodePortAdded(nodePort);
				}
			}

			return bOk;
		}

		/// <summary>
		/// Like RemoveNodeSlot: notify while the port is still attached, then return the parent's
		/// RemovePort result.
		/// </summary>
		public static bool RemoveNodePort(ISageNodePort nodePort)
		{
			if (nodePort != null && nodePort.Parent != null)
			{
				if (OnNodePortRemoved != null)
				{
					OnNodePortRemoved(nodePort);
				}

				return nodePort.Parent.RemovePort(nodePort);
			}

			return false;
		}

		public static event NodeLinkAddedDelegate OnNodeLinkAdded;
		public static event NodeLinkRemovedDelegate OnNodeLinkRemoved;

		/// <summary>
		/// Direction is normalised before anything else. For example, an Input source with an
		/// Output target is swapped so the link runs from the Output port to the Input port. Pairs
		/// already in that order pass through unchanged.
		/// </summary>
		public static ISageNodeLink CreateNodeLink(SageNodeLinkType nodeLinkType, ISageNodePort source, ISageNodePort target)
		{
			// Can only link to ports of opposite type.
			if (source.PortDirection == target.PortDirection)
			{
				return null;
			}
			else if (source.PortDirection == SageNodePortDirection.Input && target.PortDirection == SageNodePortDirection.Output)
			{
				// Swap the ports to make sure we're always dealing with the link ports in input / output order.
				ISageNodePort tempPort = source;
				source = target;
				target = tempPort;
			}

			ISageNodeLink nodeLink = null;

			// CanLink is asked of the port left in the source role after the swap. A refusal
			// returns null with no event.
			if (source.CanLink(target))
			{
				switch (nodeLinkType)
				{
					default:
						nodeLink = new SageBaseNodeLink(source, target);
						break;
				}
			}

			if (nodeLink != null)
			{
				// Both ends hold the same link object, and Init runs only after both ports have
				// it.
				target.AddLink(nodeLink);
				source.AddLink(nodeLink);
				nodeLink.Init();

				if (OnNodeLinkAdded != null)
				{
					OnNodeLinkAdded(nodeLink);
				}
			}

			return nodeLink;
		}

		public static bool RemoveNodeLink(ISageNodeLink nodeLink)
		{
			// The link counts as present if either end still lists it, so a link held by only one
			// port is still removed from both. Subscribers are notified before the ports drop it.
			if (nodeLink.Source.Links.Contains(nodeLink) || nodeLink.Target.Links.Contains(nodeLink))
			{
				if (OnNodeLinkRemoved != null)
				{
					OnNodeLinkRemoved(nodeLink);
				}

				nodeLink.Source.RemoveLink(nodeLink);
				nodeLink.Target.RemoveLink(nodeLink);
				return true;
			}

			return false;
		}
	}
}
