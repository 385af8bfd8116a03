#region Using directives


#endregion

namespace SageInternal
{
	/// <summary>
	/// The SageBlendGraphStateNodeSlot.
	/// </summary>
	/// <seealso cref="SageBaseStateNodeSlot"/>
	/// <seealso cref="SageBlendGraphStateNode"/>
	public class SageBlendGraphStateNodeSlot : SageBaseStateNodeSlot
	{

		public System.Guid BlendGraphGuid { get { return m_oBlendGraphGuid; } }
		/// <summary>
		/// The blend graph is looked up by Guid through the library on every access. It is null
		/// when there is no library or no graph matches.
		/// </summary>
		public ISageBlendGraph BlendGraph { get { if (Library == null)return null; return Library.FindBlendGraph(BlendGraphGuid); } }

		#region SageBaseNodeSlot implementations

		/// <summary>
		/// Gets the type of the node slot.
		/// </summary>
		/// <value>The type of the node slot.</value>
		public override SageNodeSlotType NodeSlotType { get { return SageNodeSlotType.BlendGraphState; } }

		/// <summary>
		/// Gets whether this instance is finished playing or not.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is finished; otherwise, <c>false</c>.
		/// </value>
		public override bool IsFinished
		{
			get
			{
				// Finished is true when there is no blend graph or it is inactive. A looping or
				// ping-pong graph never finishes while active. Otherwise the state counts as
				// finished once the remaining time is no more than OutTime, so the fade-out
				// overlaps the end of the clip. For example, MaxTime 2, CurrentTime 1.8 and
				// OutTime 0.25 leave 0.2, which counts as finished.
				if (BlendGraph != null && BlendGraph.IsActive())
				{
					if (BlendGraph.WrapMode == UnityEngine.WrapMode.Loop ||
						BlendGraph.WrapMode == UnityEngine.WrapMode.PingPong)
					{
						return false;
					}
					if (BlendGraph.MaxTime - BlendGraph.CurrentTime > OutTime)
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Gets or sets in time. The time it takes for peak weight.
		/// </summary>
		/// <value>The estimated duration it takes to reach peak weight.</value>
		/// <value>The in time.</value>
		public override float InTime { get { return m_fInTime; } set{ m_fInTime = value; } }

		/// <summary>
		/// Gets or sets out time. The time it takes for zero weight.
		/// </summary>
		/// <value>The estimated duration it takes to reach zero weight.</value>
		/// <value>The out time.</value>
		public override float OutTime { get { return m_fOutTime; } set{ m_fOutTime = value; } }

		/// <summary>
		/// Gets or sets in cost. The cost to use this path based on the supplied graph.
		/// </summary>
		/// <value>The cost to use this path based on the supplied graph.</value>
		/// <value>The in cost.</value>
		public override float InCost { get { return m_fInCost; } set{ m_fInCost = value; } }

		/// <summary>
		/// Gets the current status of the blend graph.
		/// </summary>
		/// <value>The status is a value of 'SageStatus' that represents the current status of
		/// the graph.</value>
		/// <seealso cref="SageStatus"/>
		public override SageStatus Status
		{
			get
			{
				// A missing blend graph is reported as Stopped, so the state graph treats the slot
				// as idle.
				if (BlendGraph == null)
					return SageStatus.Stopped;

				return BlendGraph.Status;
			}
		}

		/// <summary>
		/// Gets the status percentage.
		/// </summary>
		/// <value>The status percentage.</value>
		public override float StatusPerc
		{
			get
			{
				if (BlendGraph == null)
				{
					return 0.0f;
				}
				return BlendGraph.StatusPerc;
			}
		}

		/// <summary>
		/// Gets the wrap mode of the animation in this node.
		/// </summary>
		/// <value>The wrap mode of the animation in this node.</value>
		public override UnityEngine.WrapMode WrapMode { get { if (BlendGraph == null) return UnityEngine.WrapMode.Default; return BlendGraph.WrapMode; } }

		/// <summary>
		/// Ensures that all ports are created in this node.
		/// </summary>
		public override void EnsureAllPortsCreated()
		{
			// The state graph and the pathfinder read transitions from Outputs[0], so exactly one
			// input and one output port are ensured.
			base.EnsureAllPortsCreated();

			// We need one input and one output
			if (Inputs.Count == 0)
				SageFactory.CreateNodePort(this, SageNodePortType.Base, SageVariableType.None, SageNodePortDirection.Input);
			if (Outputs.Count == 0)
				SageFactory.CreateNodePort(this, SageNodePortType.Base, SageVariableType.None, SageNodePortDirection.Output);

		}

		/// <summary>
		/// Starts the node at the given time.
		/// </summary>
		/// <param name='startTime'>The time when the node should start.</param>
		public override void Start(float startTime)
		{
			// The blend graph starts with the same time as the slot, after the base class has
			// started.
			base.Start(startTime);

			if (BlendGraph != null)
				BlendGraph.Start(startTime);
		}

		/// <summary>
		/// Stops the node at the given time.
		/// </summary>
		/// <param name='stopTime'>The time when the node should stop.</param>
		public override void Stop(float stopTime)
		{
			base.Stop(stopTime);

			if (BlendGraph != null)
				BlendGraph.Stop(stopTime);
		}

		/// <summary>
		/// Posts the initialization.
		/// </summary>
		/// <remarks>The PostInit function gets called once all data has been loaded in, this function
		/// is used to rebuild any members that are dependant on other objects that may not have been
		/// loaded in yet.</remarks>
		public override void PostInit()
		{
			// Handle legacy support if we could not find our blend graph, by creating one here
			//
			if (m_oBlendGraphGuid == System.Guid.Empty ||
				BlendGraph == null)
			{
				// If the Guid is empty or does not resolve, a new blend graph is created. Its Guid
				// is written into Config right away so it is saved with the slot.
				ISageGraph graph = SageFactory.CreateGraph(Library, SageGraphType.Blend);
				m_oBlendGraphGuid = graph.Guid;
				Config.Strings.Set("BlendGraphGuid", m_oBlendGraphGuid.ToString());
			}

			// The parent link is set before the base PostInit runs, so that step sees the blend
			// graph already attached.
			if (BlendGraph != null)
				BlendGraph.ParentGraph = Graph as ISageStateGraph;

			base.PostInit();
		}

		/// <summary>
		/// Determines whether this instance is active.
		/// </summary>
		/// <returns><c>true</c> if this instance is active; otherwise, <c>false</c>.</returns>
		public override bool IsActive()
		{
			// The slot counts as active while its blend graph is, even if the base class reports
			// otherwise.
			if (BlendGraph != null && BlendGraph.IsActive())
				return true;

			return base.IsActive();
		}

		/// <summary>
		/// Callback function, called whenever the Graph's status changes.
		/// </summary>
		/// <param name="oldStatus">The old Graph's status.</param>
		/// <param name="newStatus">The new Graph 's status.</param>
		/// <remarks>The OnStatusChanged is the pipeline to inform the Graph object on when it changes so that it
		/// may act on this information if it needs.</remarks>
		public override void OnGraphStatusChanged(SageStatus oldStatus, SageStatus newStatus)
		{
			base.OnGraphStatusChanged(oldStatus, newStatus);

			// If our parent is stopped, then we should stop any BlendGraphs as well
			if (newStatus == SageStatus.Stopped && BlendGraph != null)
			{
				// Only the final Stopped status stops the blend graph, and it stops with a time of
				// 0. Stopping alone leaves it playing.
				BlendGraph.Stop(0);
			}
		}

		/// <summary>
		/// Updates the Graph node. Must be called periodically so that the graph may animate.
		/// </summary>
		/// <param name="deltaTime">Amount of time since the last update.</param>
		public override void Update(float deltaTime)
		{
			base.Update(deltaTime);
			if (BlendGraph != null)
			{
				// The state graph's FinalWeight is pushed on every update, so changes in its
				// transition weight reach the blend graph.
				BlendGraph.StateGraphWeight = Graph.FinalWeight;
			}
		}

		#endregion

		#region Writing to / Reading from config

		/// <summary>
		/// Reads from config.
		/// </summary>
		/// <param name="config">The SageNodeSlotConfig that describes this node.</param>
		public override void ReadFromConfig(SageNodeSlotConfig config)
		{
			// Read from config in parent
			//
			base.ReadFromConfig(config);

			// Missing keys keep the current field values, which default to 0.25, 0.25 and 1. A
			// malformed Guid string throws a FormatException.
			m_oBlendGraphGuid = new System.Guid(Config.Strings.Get("BlendGraphGuid", System.Guid.Empty.ToString()));
			m_fInTime = Config.Floats.Get("InTime", m_fInTime);
			m_fOutTime = Config.Floats.Get("OutTime", m_fOutTime);
			m_fInCost = Config.Floats.Get("InCost", m_fInCost);
		}

		/// <summary>
		/// Writes to config.
		/// </summary>
		/// <returns>The SageNodeSlotConfig describing this node.</returns>
		public override SageNodeSlotConfig WriteToConfig()
		{
			Config.Strings.Set("BlendGraphGuid", m_oBlendGraphGuid.ToString());
			Config.Floats.Set("InTime", m_fInTime);
			Config.Floats.Set("OutTime", m_fOutTime);
			Config.Floats.Set("InCost", m_fInCost);

			return base.WriteToConfig();
		}

		#endregion

		/// <summary>
		/// The guid of the blend graph used in this state node slot.
		/// </summary>
		/// <seealso cref="BlendGraph"/>
		System.Guid m_oBlendGraphGuid = System.Guid.Empty;

		/// <summary>
		/// The time it takes for peak weight.
		/// </summary>
		/// <seealso cref="InTime"/>
		float m_fInTime = 0.25f;

		/// <summary>
		/// The time it takes for zero weight.
		/// </summary>
		/// <seealso cref="OutTime"/>
		float m_fOutTime = 0.25f;

		/// <summary>
		/// The cost to use this path based on the supplied graph.
		/// </summary>
		/// <seealso cref="InCost"/>
		float m_fInCost = 1.0f;
	}
}
