namespace SageInternal
{
	/// <summary>
	/// The base link between an output port and an input port. A value set on the source port is
	/// carried to the target port and reported to the target's slot. A link has no config of its
	/// own: it is saved and restored through the link guids of its source port.
	/// </summary>
	public class SageBaseNodeLink : ISageNodeLink
	{
		#region Member variables
		private ISageEditorNodeLink m_oEditor = null;
		private ISageNodePort m_oSource = null;
		private ISageNodePort m_oTarget = null;
		private object m_oValue = null;
		// Set while IsActive asks the target, so links that loop back between states end the
		// question instead of asking each other forever.
		private bool m_bCheckingActive = false;
		#endregion

		#region Properties
		public ISageEditorNodeLink Editor
		{
			get { return m_oEditor; }
			set { m_oEditor = value; }
		}

		public SageNodeLinkType NodeLinkType
		{
			get { return SageNodeLinkType.Base; }
		}

		public ISageNodePort Source
		{
			get { return m_oSource; }
			set { m_oSource = value; }
		}

		public ISageNodePort Target
		{
			get { return m_oTarget; }
			set { m_oTarget = value; }
		}

		/// <summary>
		/// The graph of the source port, else of the target port.
		/// </summary>
		public ISageGraph Graph
		{
			get
			{
				if (Source != null && Source.Graph != null)
				{
					return Source.Graph;
				}
				return Target != null ? Target.Graph : null;
			}
		}

		public ISageLibrary Library
		{
			get { return Graph != null ? Graph.Parent : null; }
		}

		public object Value
		{
			get { return m_oValue; }
		}
		#endregion

		#region Public methods
		public SageBaseNodeLink(ISageNodePort source, ISageNodePort target)
		{
			m_oSource = source;
			m_oTarget = target;
		}

		/// <summary>
		/// Only the source port can send across the link, and only a value: a port that holds none
		/// yet sends nothing. The target port takes the value and its slot hears of it with the
		/// target's index among the slot's inputs.
		/// </summary>
		public bool SetValue(ISageNodePort origin, object value)
		{
			if (origin != Source || Target == null || value == null)
			{
				return false;
			}

			m_oValue = value;
			Target.Value = value;
			if (Target.Parent != null)
			{
				Target.Parent.OnInputValueChanged(Source, Target.Parent.Inputs.IndexOf(Target), value);
			}
			return true;
		}

		/// <summary>
		/// A new link carries the value its source already holds.
		/// </summary>
		public void Init()
		{
			if (Source != null)
			{
				SetValue(Source, Source.Value);
			}
		}

		/// <summary>
		/// Nothing to resolve: the source port pushes its value to its links in its own PostInit.
		/// </summary>
		public void PostInit()
		{
		}

		/// <summary>
		/// The source port has already pushed its value again on start; the link holds no state of
		/// its own that depends on the graph's status.
		/// </summary>
		public void OnGraphStatusChanged(SageStatus oldStatus, SageStatus newStatus)
		{
		}

		/// <summary>
		/// A link is active while the slot it feeds is active.
		/// </summary>
		public bool IsActive()
		{
			if (m_bCheckingActive || Target == null || Target.Parent == null)
			{
				return false;
			}

			m_bCheckingActive = true;
			bool active = Target.Parent.IsActive();
			m_bCheckingActive = false;
			return active;
		}
		#endregion
	}
}
