/*
 * Represents one input or output port on a node slot. It carries a value, the links to ports on
 * other nodes, and a config dictionary with a GUID identity. Setting Value on an output port
 * pushes it through every link, and PostInit and the Starting status do the same. Reading a config
 * queues the port in static pending lists instead of linking at once; ProcessPendingConnections
 * must run once the graph is built, to resolve stored GUIDs with FindPort and create the links.
 * Writing a config records target GUIDs on output ports only, so links are rebuilt from their
 * output side.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SageInternal
{
	public class SageBaseNodePort : ISageNodePort
	{
		#region Member variables
		private ISageEditorNodePort m_oEditor = null;
		private ISageNodeSlot m_oParent = null;
		private SageNodePortType m_ePortType = SageNodePortType.Base;
		private SageNodePortDirection m_ePortDirection = SageNodePortDirection.Output;
		private SageVariableType m_eVariableType = SageVariableType.Float;
		private object m_oValue = null;
		private bool m_bSingleLink = false;
		#endregion

		#region Static interface
		/// <summary>
		/// Parallel lists shared by every port: index i of each holds a port and the config it was
		/// read from, both added by ReadFromConfig.
		/// </summary>
		private static List<SageBaseNodePort> ms_oPendingConnectionPorts = new List<SageBaseNodePort>();
		private static List<SageNodePortConfig> ms_oPendingConnectionConfigs = new List<SageNodePortConfig>();
		/// <summary>
		/// Only output ports create links. A queued input port is skipped, and a stored GUID that
		/// matches no port in the given graph is dropped without error. Every queued entry is
		/// looked up in this one graph, and both queues are emptied at the end.
		/// </summary>
		public static void ProcessPendingConnections(ISageGraph graph)
		{
			for (int i = 0; i < ms_oPendingConnectionPorts.Count; ++i)
			{
				SageBaseNodePort port = ms_oPendingConnectionPorts[i];
				SageNodePortConfig portConfig = ms_oPendingConnectionConfigs[i];

				//Create links
				if (port.PortDirection == SageNodePortDirection.Output)
				{
					for (int j = 0; j < portConfig.NodePortLinkGuids.Count; ++j)
					{
						Guid guid = new Guid(portConfig.NodePortLinkGuids[j]);

						ISageNodePort target = FindPort(graph, guid);
						if (target != null)
						{
                            SageFactory.CreateNodeLink(SageNodeLinkType.Base, port, target);
						}
					}
				}
			}
			ms_oPendingConnectionPorts.Clear();
			ms_oPendingConnectionConfigs.Clear();
		}

		/// <summary>
		/// Linear search over every node, slot and port. Within a slot, inputs are checked before
		/// outputs and the first match wins. Null ports are skipped, and null is returned when
		/// nothing matches.
		/// </summary>
		public static ISageNodePort FindPort(ISageGraph graph, Guid guid)
        {
			for (int j = 0; j < graph.Nodes.Count; ++j)
			{
				for (int p = 0; p < graph.Nodes[j].Slots.Count; ++p)
				{
					for (int i = 0; i < graph.Nodes[j].Slots[p].Inputs.Count; ++i)
					{
						if (graph.Nodes[j].Slots[p].Inputs[i] != null &&
							graph.Nodes[j].Slots[p].Inputs[i].Guid == guid)
						{
							return graph.Nodes[j].Slots[p].Inputs[i];
						}
					}
					for (int i = 0; i < graph.Nodes[j].Slots[p].Outputs.Count; ++i)
					{
						if (graph.Nodes[j].Slots[p].Outputs[i] != null &&
							graph.Nodes[j].Slots[p].Outputs[i].Guid == guid)
						{
							return graph.Nodes[j].Slots[p].Outputs[i];
						}
					}
				}
			}
			return null;
		}
        #endregion

        #region Properties
        public ISageEditorNodePort Editor
		{
			get { return m_oEditor; }
			set { m_oEditor = value; }
		}

		public ISageNodeSlot Parent
		{
			get { return m_oParent; }
			set { m_oParent = value; }
		}

		/// <summary>
		/// Walks from the slot to its parent and then to that parent's parent. The result is null
		/// when the slot or its parent is missing.
		/// </summary>
		public ISageGraph Graph
		{
			get
			{
				if (Parent != null && Parent.Parent != null)
				{
					return Parent.Parent.Parent;
				}
				else
				{
					return null;
				}
			}
		}

		public ISageLibrary Library
		{
			get
			{
				if (Graph != null)
				{
					return Graph.Parent;
				}
				else
				{
					return null;
				}
			}
		}

		public SageNodePortType PortType
		{
			get { return m_ePortType; }
		}

		public SageNodePortDirection PortDirection
		{
			get { return m_ePortDirection; }
		}

		public SageVariableType VariableType
		{
			get { return m_eVariableType; }
		}

		/// <summary>
		/// Each call wraps the list in a new read-only view, so changes must go through AddLink and
		/// RemoveLink.
		/// </summary>
		public ReadOnlyCollection<ISageNodeLink> Links
		{
			get { return m_oLinks.AsReadOnly(); }
		}

		public object Value
		{
			get { return m_oValue; }
			set
			{
				// This is a reference comparison on object, so a freshly boxed number equal to the
				// stored one still counts as a change and is pushed again.
				if (m_oValue != value)
				{
					m_oValue = value;
					if (m_oEditor != null)
					{
						m_oEditor.OnValueChanged();
					}
					// Input ports only store the value, while output ports forward it to every
					// link.
					if (PortDirection == SageNodePortDirection.Output)
					{
						for (int i = 0; i < Links.Count; ++i)
						{
							Links[i].SetValue(this, m_oValue);
						}
					}
				}
			}
		}

		public bool SingleLink
		{
			get { return m_bSingleLink; }
		}
        #endregion

        #region Public methods
        /// <summary>
        /// PortType stays Base and the GUID stays a fresh random one until ReadFromConfig overrides
        /// them.
        /// </summary>
        public SageBaseNodePort(
			SageNodePortDirection portDirection,
			SageVariableType variableType,
			bool singleLink)
		{
			m_ePortDirection = portDirection;
			m_eVariableType = variableType;
			m_bSingleLink = singleLink;
		}

		/// <summary>
		/// Rejects null, itself, a port in the same slot or on the same node, a port of the same
		/// direction, and any port it is already joined to in either direction.
		/// </summary>
		public bool CanLink(ISageNodePort target)
		{
			if (target == null ||
				target == this ||
				target.Parent == Parent ||
				target.Parent.Parent == Parent.Parent ||
				target.PortDirection == PortDirection)
			{
				return false;
			}

			ISageNodeLink existingLink = GetLink(target);
			if (existingLink != null)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns false and changes nothing when the link is already held.
		/// </summary>
		public bool AddLink(ISageNodeLink link)
		{
			if (!m_oLinks.Contains(link))
			{
				m_oLinks.Add(link);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns false when the link was not held.
		/// </summary>
		public bool RemoveLink(ISageNodeLink link)
		{
			if (m_oLinks.Contains(link))
			{
				m_oLinks.Remove(link);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Matches a link in either direction, so A-to-B and B-to-A count as the same pair.
		/// </summary>
		public ISageNodeLink GetLink(ISageNodePort target)
		{
			for (int i = 0; i < m_oLinks.Count; ++i)
			{
				if ((m_oLinks[i].Source == this && m_oLinks[i].Target == target) ||
					(m_oLinks[i].Source == target && m_oLinks[i].Target == this))
				{
					return m_oLinks[i];
				}
			}
			return null;
		}
		#endregion

		#region Implementation ISageNodePort

		public virtual void Init()
		{
		}

		/// <summary>
		/// After loading, an output port pushes its current value through its links so that targets
		/// start with it.
		/// </summary>
		public virtual void PostInit()
		{
			if (PortDirection == SageNodePortDirection.Output)
			{
				for (int i = 0; i < Links.Count; ++i)
				{
					Links[i].SetValue(this, m_oValue);
				}
			}
		}

		public virtual void OnGraphStatusChanged(SageStatus oldStatus, SageStatus newStatus)
		{
			// Input ports ignore status changes.
			if (PortDirection == SageNodePortDirection.Output)
			{
                // On start the value is pushed again, so link targets start from it; then all
                // links hear the status change.
                if (newStatus == SageStatus.Starting)
				{
					for (int i = 0; i < Links.Count; ++i)
					{
						Links[i].SetValue(this, m_oValue);
					}
				}
                for (int i = 0; i < Links.Count; ++i)
				{
					Links[i].OnGraphStatusChanged(oldStatus, newStatus);
				}
			}
		}

		/// <summary>
		/// Returns true as soon as one link of an output port is active; input ports always report
		/// false.
		/// </summary>
		public virtual bool IsActive()
		{
			if (PortDirection == SageNodePortDirection.Output)
			{
				for (int i = 0; i < Links.Count; ++i)
				{
					if (Links[i].IsActive())
					{
						return true;
					}
				}
			}
			return false;
		}
		#endregion

		#region Implementation ISageConfigOwner
		#region Member variables
		private SageConfigDictionary m_oConfig = new SageConfigDictionary();
		private Guid m_oGuid = Guid.NewGuid();
		List<ISageNodeLink> m_oLinks = new List<ISageNodeLink>();
		#endregion

		public Guid Guid
		{
			get { return m_oGuid; }
		}

		public SageConfigDictionary Config
		{
			get { return m_oConfig; }
		}

		public virtual void ReadFromConfig(SageNodePortConfig config)
		{
            // Each value below falls back to the port's current one when its key is missing. For
            // Guid, that keeps the random identity given at construction.
            m_oConfig = config.NodePortConfig.Clone();

			m_oGuid = new Guid(Config.Strings.Get("Guid", m_oGuid.ToString()));
			m_ePortType = (SageNodePortType)Config.Ints.Get("PortType", (int)PortType);
			m_eVariableType = (SageVariableType)Config.Ints.Get("VariableType", (int)VariableType);
			m_ePortDirection = (SageNodePortDirection)Config.Ints.Get("PortDirection", (int)PortDirection);
			m_bSingleLink = Config.Bools.Get("SingleLink", m_bSingleLink);

			//Post pone links for later because the target port may not have been created yet
			ms_oPendingConnectionPorts.Add(this);
			ms_oPendingConnectionConfigs.Add(config);
		}

		public virtual SageNodePortConfig WriteToConfig()
		{
			// The fields are written into Config first, so the config built below carries them.
			Config.Strings.Set("Guid", m_oGuid.ToString());
			Config.Ints.Set("PortType", (int)PortType);
			Config.Ints.Set("VariableType", (int)VariableType);
			Config.Ints.Set("PortDirection", (int)PortDirection);
			Config.Bools.Set("SingleLink", m_bSingleLink);

			SageNodePortConfig config = new SageNodePortConfig();
			config.NodePortConfig = Config.Clone();
			// Only output ports store link GUIDs, taken from each link's Target.
			// ProcessPendingConnections rebuilds the links from this side on load.
			if (PortDirection == SageNodePortDirection.Output)
			{
				for (int i = 0; i < Links.Count; ++i)
				{ 
					config.NodePortLinkGuids.Add(Links[i].Target.Guid.ToString());
				}
			}
			return config;
		}
		#endregion
	}
}
