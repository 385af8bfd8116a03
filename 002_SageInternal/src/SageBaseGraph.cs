/*
 * Runs one graph as a node container with a timed start and stop status machine. Start and Stop
 * set a countdown timer and a 0..1 transition weight. Update counts the timer down, turns it into
 * the weight and moves the status on. Every status change goes through SetGraphStatus, which fires
 * GraphStarted or GraphStopped only when the graph crosses between its stopped and running sides,
 * and then tells each node. Once Active, the graph stops itself with a 0.1 second fade when no
 * node reports active. ReadFromConfig rebuilds the nodes through SageFactory, and WriteToConfig
 * gathers the graph keys and each node's config.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SageInternal
{
	/// <summary>
	/// Base class for all usecase agnostic graphs, holds helper methods and every supported usecase derives from this.
	/// Every graph will translate into a single fsm, multiple ones make up a 'collection' (see ISageCollection for details).
	/// </summary>
	public class SageBaseGraph : ISageGraph, ISageConfigOwner
	{
		#region Instance Data

		private ISageEditorGraph m_oEditor;
		private ISageLibrary m_oParent;
		/// <summary>
		/// ReadFromConfig replaces this dictionary with a clone of the loaded one, and
		/// WriteToConfig writes the current name, type and Guid into it before cloning it out.
		/// </summary>
		private SageConfigDictionary m_oConfig = new SageConfigDictionary();
		private List<ISageNode> m_oNodes = new List<ISageNode>();
		private SageGraphType m_eGraphType;
		private bool m_bVisualizeImmediately = true;
		/// <summary>
		/// Fade state: the max is the length of the current fade, the timer counts down to zero,
		/// and the weight is the 0..1 progress that StatusPerc and FinalWeight return.
		/// </summary>
		private float m_fTransisitonTimeMax;
		private float m_fTransistionTimer;
		protected float m_fTransistionWeight;
		private string m_szName = "Default";
		private SageStatus m_eStatus = SageStatus.Stopped;
		private bool m_bVirtualGraph = false;

		/// <summary>
		/// A fresh Guid per instance, replaced by ReadFromConfig whenever the config holds a "Guid"
		/// string.
		/// </summary>
		private Guid m_oGuid = Guid.NewGuid();

		private SageStateEnteredDelegate m_oGraphStarted;
		private SageStateUpdatedDelegate m_oGraphUpdated;
		private SageStateExitedDelegate m_oGraphStopped;

		#endregion

		#region Properties

		public ISageEditorGraph Editor
		{
			get
			{
				return m_oEditor;
			}
			set
			{
				m_oEditor = value;
			}
		}

		public string Name
		{
			get
			{
				return m_szName;
			}
			set
			{
				if (m_szName != value)
				{
					m_szName = value;
				}
			}
		}

		public ISageLibrary Parent
		{
			get
			{
				return m_oParent;
			}
			set
			{
				m_oParent = value;
			}
		}

		public System.Collections.ObjectModel.ReadOnlyCollection<ISageNode> Nodes
		{
			get
			{
				// AsReadOnly wraps the live list, so callers see later AddNode and RemoveNode
				// changes but cannot edit the list themselves.
				return m_oNodes.AsReadOnly();
			}
		}

		public virtual SageGraphType GraphType
		{
			get
			{
				return m_eGraphType;
			}
		}

		public bool VisualizeImmediately
		{
			get
			{
				return m_bVisualizeImmediately;
			}
			set
			{
				m_bVisualizeImmediately = value;
			}
		}

		public SageStatus Status
		{
			get
			{
				return m_eStatus;
			}
		}

		public float StatusPerc
		{
			get
			{
				return m_fTransistionWeight;
			}
		}

		/// <summary>
		/// In the base class this equals StatusPerc; derived graphs may override it.
		/// </summary>
		public virtual float FinalWeight
		{
			get
			{
				return m_fTransistionWeight;
			}
		}

		public bool VirtualGraph
		{
			get
			{
				return m_bVirtualGraph;
			}
			set
			{
				m_bVirtualGraph = value;
			}
		}

		public SageStateEnteredDelegate GraphStarted
		{
			get
			{
				return m_oGraphStarted;
			}
			set
			{
				m_oGraphStarted = value;
			}
		}

		public SageStateUpdatedDelegate GraphUpdated
		{
			get
			{
				return m_oGraphUpdated;
			}
			set
			{
				m_oGraphUpdated = value;
			}
		}

		public SageStateExitedDelegate GraphStopped
		{
			get
			{
				return m_oGraphStopped;
			}
			set
			{
				m_oGraphStopped = value;
			}
		}
		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the SageBaseGraph.
		/// </summary>
		/// <param name="graphType">Graph type.</param>
		public SageBaseGraph(SageGraphType graphType)
		{
			m_eGraphType = graphType;
		}

		#endregion

		#region ToString

		public override string ToString()
		{
			return Name;
		}

		#endregion

		#region ISageGraph

		/// <summary>
		/// Resets the status directly, without firing GraphStopped or notifying nodes.
		/// </summary>
		public virtual void Init()
		{
			m_eStatus = SageStatus.Stopped;
		}

		/// <summary>
		/// Runs post-init level by level: all nodes, then all slots, then all input and output
		/// ports, then the links of output ports only. Each level sees the whole level above it
		/// already post-initialised.
		/// </summary>
		public virtual void PostInit()
		{
			for (int nodeIndex = 0; nodeIndex < m_oNodes.Count; nodeIndex++)
			{
				m_oNodes[nodeIndex].PostInit();
			}

			for (int nodeIndex = 0; nodeIndex < m_oNodes.Count; nodeIndex++)
			{
				for (int slotIndex = 0; slotIndex < m_oNodes[nodeIndex].Slots.Count; slotIndex++)
				{
					m_oNodes[nodeIndex].Slots[slotIndex].PostInit();
				}
			}

			for (int nodeIndex = 0; nodeIndex < m_oNodes.Count; nodeIndex++)
			{
				for (int slotIndex = 0; slotIndex < m_oNodes[nodeIndex].Slots.Count; slotIndex++)
				{
					for (int inputPortIndex = 0; inputPortIndex < m_oNodes[nodeIndex].Slots[slotIndex].Inputs.Count; inputPortIndex++)
					{
						m_oNodes[nodeIndex].Slots[slotIndex].Inputs[inputPortIndex].PostInit();
					}
					for (int outputPortIndex = 0; outputPortIndex < m_oNodes[nodeIndex].Slots[slotIndex].Outputs.Count; outputPortIndex++)
					{
						m_oNodes[nodeIndex].Slots[slotIndex].Outputs[outputPortIndex].PostInit();
					}
				}
			}

			for (int nodeIndex = 0; nodeIndex < m_oNodes.Count; nodeIndex++)
			{
				for (int slotIndex = 0; slotIndex < m_oNodes[nodeIndex].Slots.Count; slotIndex++)
				{
					for (int outputPortIndex = 0; outputPortIndex < m_oNodes[nodeIndex].Slots[slotIndex].Outputs.Count; outputPortIndex++)
					{
						for (int linkIndex = 0; linkIndex < m_oNodes[nodeIndex].Slots[slotIndex].Outputs[outputPortIndex].Links.Count; linkIndex++)
						{
							m_oNodes[nodeIndex].Slots[slotIndex].Outputs[outputPortIndex].Links[linkIndex].PostInit();
						}
					}
				}
			}
		}

		/// <summary>
		/// Rejects a node already in the list and returns false; otherwise takes ownership by
		/// setting node.Parent.
		/// </summary>
		public bool AddNode(ISageNode node)
		{
			if (m_oNodes.Contains(node) == false)
			{
				m_oNodes.Add(node);
				node.Parent = this;
				return true;
			}
			return false;
		}

		public bool RemoveNode(ISageNode node)
		{
			if (m_oNodes.Contains(node) == true)
			{
				m_oNodes.Remove(node);
				node.Parent = null;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Counts down so that the indices stay valid if each factory call removes its node from
		/// this list.
		/// </summary>
		public void ClearAllNodes()
		{
			for (int i = m_oNodes.Count - 1; i >= 0; i--)
			{
				SageFactory.RemoveNode(m_oNodes[i]);
			}
		}

		/// <summary>
		/// Example: Start(0) sets Starting and then Active. The first call fires GraphStarted
		/// because the old status was Stopped; the second does not because the old status was
		/// Starting. Nodes are still notified on both calls.
		/// </summary>
		private void SetGraphStatus(SageStatus newStatus)
		{
			SageStatus oldStatus = Status;
			m_eStatus = newStatus;
			if (newStatus == SageStatus.Starting || newStatus == SageStatus.Active)
			{
				if (oldStatus == SageStatus.Stopping || oldStatus == SageStatus.Stopped)
				{
					if (GraphStarted != null)
					{
						GraphStarted();
					}
				}
			}
			else if (newStatus == SageStatus.Stopping || newStatus == SageStatus.Stopped)
			{
				if (oldStatus == SageStatus.Starting || oldStatus == SageStatus.Active)
				{
					if (GraphStopped != null)
					{
						GraphStopped();
					}
				}
			}
			OnGraphStatusChanged(oldStatus, newStatus);
		}

		public virtual void OnGraphStatusChanged(SageStatus oldStatus, SageStatus newStatus)
		{
			for (int i = 0; i < Nodes.Count; i++)
			{
				Nodes[i].OnGraphStatusChanged(oldStatus, newStatus);
			}
		}

		/// <summary>
		/// True for Starting, Active and Stopping alike.
		/// </summary>
		public virtual bool IsActive()
		{
			return (m_eStatus != SageStatus.Stopped);
		}

		public virtual bool IsAnyChildActive()
		{
			for (int i = 0; i < Nodes.Count; i++)
			{
				if (Nodes[i].IsActive())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Acts only from Stopped or Stopping and does nothing otherwise. A non-positive time goes
		/// straight to Active with weight 1, still passing through Starting.
		/// </summary>
		public void Start(float startTime)
		{
			if (m_eStatus == SageStatus.Stopped)
			{
				if (startTime <= 0.0f)
				{
					m_fTransisitonTimeMax = m_fTransistionTimer = startTime;
					m_fTransistionTimer = 0;
					m_fTransistionWeight = 1.0f;
					SetGraphStatus(SageStatus.Starting);
					SetGraphStatus(SageStatus.Active);
				}
				else
				{
					m_fTransisitonTimeMax = m_fTransistionTimer = startTime;
					m_fTransistionWeight = 0.0f;
					SetGraphStatus(SageStatus.Starting);
				}
			}
			else if (m_eStatus == SageStatus.Stopping)
			{
				if (startTime <= 0.0f)
				{
					m_fTransisitonTimeMax = m_fTransistionTimer = startTime;
					m_fTransistionTimer = 0;
					m_fTransistionWeight = 1.0f;
					SetGraphStatus(SageStatus.Starting);
					SetGraphStatus(SageStatus.Active);
				}
				else
				{
					m_fTransisitonTimeMax = m_fTransistionTimer = startTime;
					// Resumes the fade-in from the current weight. With startTime 2 and weight
					// 0.25 the timer becomes 1.5, and Update then yields a weight of 1 - 1.5/2 =
					// 0.25, so the weight does not jump.
					m_fTransistionTimer *= (1.0f - m_fTransistionWeight);
					SetGraphStatus(SageStatus.Starting);
				}
			}
		}

		/// <summary>
		/// Mirrors Start: acts only from Active or Starting, and a non-positive time drops straight
		/// to Stopped with weight 0.
		/// </summary>
		public void Stop(float stopTime)
		{
			if (m_eStatus == SageStatus.Active)
			{
				if (stopTime <= 0.0f)
				{
					m_fTransisitonTimeMax = m_fTransistionTimer = stopTime;
					m_fTransistionTimer = 0;
					m_fTransistionWeight = 0.0f;
					SetGraphStatus(SageStatus.Stopping);
					SetGraphStatus(SageStatus.Stopped);
				}
				else
				{
					m_fTransisitonTimeMax = m_fTransistionTimer = stopTime;
					m_fTransistionWeight = 1.0f;
					SetGraphStatus(SageStatus.Stopping);
				}
			}
			else if (m_eStatus == SageStatus.Starting)
			{
				if (stopTime <= 0.0f)
				{
					m_fTransisitonTimeMax = m_fTransistionTimer = stopTime;
					m_fTransistionTimer = 0;
					m_fTransistionWeight = 0.0f;
					SetGraphStatus(SageStatus.Stopping);
					SetGraphStatus(SageStatus.Stopped);
				}
				else
				{
					m_fTransisitonTimeMax = m_fTransistionTimer = stopTime;
					// With stopTime 2 and weight 0.75 the timer becomes 1.5, and Update yields
					// 1.5/2 = 0.75, continuing from the same weight.
					m_fTransistionTimer *= (m_fTransistionWeight);
					SetGraphStatus(SageStatus.Stopping);
				}
			}
		}

		/// <summary>
		/// GraphUpdated fires before the status step, only while Starting or Active. Nodes are
		/// updated after the step, so they still get an update in the frame the graph reaches
		/// Stopped.
		/// </summary>
		public virtual void Update(float deltaTime)
		{
			if (m_eStatus != SageStatus.Stopped)
			{
				if (Status == SageStatus.Starting || Status == SageStatus.Active)
				{
					if (GraphUpdated != null)
					{
						GraphUpdated(deltaTime);
					}
				}

				if (m_eStatus == SageStatus.Starting)
				{
					m_fTransistionTimer -= deltaTime;
					if (m_fTransistionTimer <= 0.0f)
					{
						m_fTransistionTimer = 0;
						m_fTransistionWeight = 1.0f;
						SetGraphStatus(SageStatus.Active);
					}
					else
					{
						// Start leaves the status at Starting only with a positive time, so the
						// divisor is positive. Example: max 2 and timer 0.5 give a weight of 0.75.
						m_fTransistionWeight = 1.0f - (m_fTransistionTimer / m_fTransisitonTimeMax);
					}
				}
				else if (m_eStatus == SageStatus.Stopping)
				{
					m_fTransistionTimer -= deltaTime;
					if (m_fTransistionTimer <= 0.0f)
					{
						m_fTransistionTimer = 0;
						m_fTransistionWeight = 0.0f;
						SetGraphStatus(SageStatus.Stopped);
					}
					else
					{
						m_fTransistionWeight = m_fTransistionTimer / m_fTransisitonTimeMax;
					}
				}
				else
				{
					// Active branch: once no node is active the graph fades out over 0.1 seconds.
					// A graph with no nodes stops on its first Active update.
					if (IsAnyChildActive() == false)
					{
						Stop(0.1f);
					}
				}

				for (int i = 0; i < m_oNodes.Count; i++)
				{
					m_oNodes[i].Update(deltaTime);
				}
			}
		}
		#endregion

		#region ISageConfigOwner

		public Guid Guid
		{
			get
			{
				return m_oGuid;
			}
		}

		public SageConfigDictionary Config
		{
			get
			{
				return m_oConfig;
			}
		}

		public virtual void ReadFromConfig(SageGraphConfig config)
		{
			// The clone keeps the caller's config separate from this graph. The Guid falls back to
			// the current one and the name to "Default".
			m_oConfig = config.GraphConfig.Clone();
			m_oGuid = new Guid(Config.Strings.Get("Guid", m_oGuid.ToString()));
			m_szName = Config.Strings.Get("Name", "Default");

			// Existing nodes are removed first. Each node is then created from its own config,
			// with its type read from "NodeType" and defaulting to Base.
			ClearAllNodes();
			for (int nodeIndex = 0; nodeIndex < config.NodeConfigs.Count; nodeIndex++)
			{
				SageNodeType nodeType = (SageNodeType)config.NodeConfigs[nodeIndex].NodeConfig.Ints.Get("NodeType", (int)SageNodeType.Base);
				SageFactory.CreateNode(this, nodeType, config.NodeConfigs[nodeIndex]);
			}
		}

		public virtual SageGraphConfig WriteToConfig()
		{
			// Writes the current values into this graph's own Config, then returns a clone of it
			// together with each node's config in list order.
			Config.Ints.Set("GraphType", (int)GraphType);
			Config.Strings.Set("Name", Name);
			Config.Strings.Set("Guid", m_oGuid.ToString());

			SageGraphConfig newConfig = new SageGraphConfig();
			newConfig.GraphConfig = Config.Clone();
			for (int nodeIndex = 0; nodeIndex < m_oNodes.Count; nodeIndex++)
			{
				newConfig.NodeConfigs.Add(m_oNodes[nodeIndex].WriteToConfig());
			}
			return newConfig;
		}
		#endregion
	}
}
