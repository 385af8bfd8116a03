using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace SageInternal
{
	/// <summary>
	/// The base library: holds the blend graphs, state graphs and variables of one Sage library,
	/// updates them each frame against its animation target, and can suspend them, fading the
	/// global weight out and back in, optionally playing one animation of its own meanwhile.
	/// </summary>
	public class SageBaseLibrary : ISageLibrary, ISageConfigOwner
	{
		#region Instance Data

		private ISageEditorLibrary m_oEditor;
		private SageConfigDictionary m_oConfig = new SageConfigDictionary();
		private Guid m_oGuid = Guid.NewGuid();

		private Animation m_oAnimTarget;
		private GameObject m_oMovementTarget;
		private float m_fGlobalSpeed = 1.0f;
		private float m_fGlobalWeight = 1.0f;

		private List<ISageBlendGraph> m_oBlendGraphs = new List<ISageBlendGraph>();
		private List<ISageStateGraph> m_oStateGraphs = new List<ISageStateGraph>();
		private List<ISageVariable> m_oVariables = new List<ISageVariable>();

		// Active while running, Stopping while fading out, Stopped while suspended and Starting
		// while fading back in.
		private SageStatus m_eSuspendStatus = SageStatus.Active;
		private float m_fSuspendFadeTime;
		private string m_szSuspendAnimation = "";
		private float m_fSuspendAnimationInTime;

		#endregion

		#region Properties

		public ISageEditorLibrary Editor
		{
			get { return m_oEditor; }
			set { m_oEditor = value; }
		}

		public Guid Guid
		{
			get { return m_oGuid; }
		}

		public SageConfigDictionary Config
		{
			get { return m_oConfig; }
		}

		public Animation AnimTarget
		{
			get { return m_oAnimTarget; }
			set { m_oAnimTarget = value; }
		}

		public GameObject MovementTarget
		{
			get { return m_oMovementTarget; }
			set { m_oMovementTarget = value; }
		}

		public float GlobalSpeed
		{
			get { return m_fGlobalSpeed; }
			set { m_fGlobalSpeed = value; }
		}

		public float GlobalWeight
		{
			get { return m_fGlobalWeight; }
		}

		public ReadOnlyCollection<ISageBlendGraph> BlendGraphs
		{
			get { return m_oBlendGraphs.AsReadOnly(); }
		}

		public ReadOnlyCollection<ISageStateGraph> StateGraphs
		{
			get { return m_oStateGraphs.AsReadOnly(); }
		}

		public ReadOnlyCollection<ISageVariable> Variables
		{
			get { return m_oVariables.AsReadOnly(); }
		}

		public bool IsSuspended
		{
			get { return m_eSuspendStatus == SageStatus.Stopping || m_eSuspendStatus == SageStatus.Stopped; }
		}

		public string SuspendAnimation
		{
			get { return m_szSuspendAnimation; }
		}

		#endregion

		#region Graphs and variables

		/// <summary>
		/// Duplicates are ignored. Adding sets the parent, as SageBaseGraph.AddNode does for nodes.
		/// </summary>
		public void AddBlendGraph(ISageBlendGraph graph)
		{
			if (graph != null && !m_oBlendGraphs.Contains(graph))
			{
				m_oBlendGraphs.Add(graph);
				graph.Parent = this;
			}
		}

		public void RemoveBlendGraph(ISageBlendGraph graph)
		{
			if (m_oBlendGraphs.Remove(graph))
			{
				graph.Parent = null;
			}
		}

		public ISageBlendGraph FindBlendGraph(Guid guid)
		{
			for (int i = 0; i < m_oBlendGraphs.Count; i++)
			{
				if (m_oBlendGraphs[i].Guid == guid)
				{
					return m_oBlendGraphs[i];
				}
			}
			return null;
		}

		public void AddStateGraph(ISageStateGraph graph)
		{
			if (graph != null && !m_oStateGraphs.Contains(graph))
			{
				m_oStateGraphs.Add(graph);
				graph.Parent = this;
			}
		}

		public void RemoveStateGraph(ISageStateGraph graph)
		{
			if (m_oStateGraphs.Remove(graph))
			{
				graph.Parent = null;
			}
		}

		public ISageStateGraph FindStateGraph(Guid guid)
		{
			for (int i = 0; i < m_oStateGraphs.Count; i++)
			{
				if (m_oStateGraphs[i].Guid == guid)
				{
					return m_oStateGraphs[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Names match case-insensitively under the current culture; the first match wins.
		/// </summary>
		public ISageStateGraph FindStateGraph(string name)
		{
			for (int i = 0; i < m_oStateGraphs.Count; i++)
			{
				if (m_oStateGraphs[i].Name.Equals(name, StringComparison.CurrentCultureIgnoreCase))
				{
					return m_oStateGraphs[i];
				}
			}
			return null;
		}

		public void AddVariable(ISageVariable variable)
		{
			if (variable != null && !m_oVariables.Contains(variable))
			{
				m_oVariables.Add(variable);
				variable.Parent = this;
			}
		}

		public void RemoveVariable(ISageVariable variable)
		{
			if (m_oVariables.Remove(variable))
			{
				variable.Parent = null;
			}
		}

		public ISageVariable FindVariable(Guid guid)
		{
			for (int i = 0; i < m_oVariables.Count; i++)
			{
				if (m_oVariables[i].Guid == guid)
				{
					return m_oVariables[i];
				}
			}
			return null;
		}

		public ISageVariable FindVariable(string name)
		{
			for (int i = 0; i < m_oVariables.Count; i++)
			{
				if (m_oVariables[i].Name.Equals(name, StringComparison.CurrentCultureIgnoreCase))
				{
					return m_oVariables[i];
				}
			}
			return null;
		}

		#endregion

		#region Life cycle

		public void Init()
		{
			for (int i = 0; i < m_oVariables.Count; i++)
			{
				m_oVariables[i].Init();
			}
			for (int i = 0; i < m_oStateGraphs.Count; i++)
			{
				m_oStateGraphs[i].Init();
			}
			for (int i = 0; i < m_oBlendGraphs.Count; i++)
			{
				m_oBlendGraphs[i].Init();
			}
		}

		/// <summary>
		/// Variables first, since graph slots read them. State graphs come before blend graphs, and
		/// the count is read on every pass, because a state slot may create its blend graph here.
		/// </summary>
		public void PostInit()
		{
			for (int i = 0; i < m_oVariables.Count; i++)
			{
				m_oVariables[i].PostInit();
			}
			for (int i = 0; i < m_oStateGraphs.Count; i++)
			{
				m_oStateGraphs[i].PostInit();
			}
			for (int i = 0; i < m_oBlendGraphs.Count; i++)
			{
				m_oBlendGraphs[i].PostInit();
			}
		}

		/// <summary>
		/// Variables always update. Graphs update unless fully suspended; the frame that finishes
		/// the fade-out still updates them, so the zero weight reaches the clips.
		/// </summary>
		public void Update(float deltaTime)
		{
			bool bSuspendDone = UpdateSuspend(deltaTime);

			for (int i = 0; i < m_oVariables.Count; i++)
			{
				m_oVariables[i].Update(deltaTime);
			}

			if (m_eSuspendStatus != SageStatus.Stopped)
			{
				for (int i = 0; i < m_oStateGraphs.Count; i++)
				{
					m_oStateGraphs[i].Update(deltaTime);
				}
				for (int i = 0; i < m_oBlendGraphs.Count; i++)
				{
					m_oBlendGraphs[i].Update(deltaTime);
				}
			}

			if (bSuspendDone && m_eSuspendStatus == SageStatus.Stopping)
			{
				m_eSuspendStatus = SageStatus.Stopped;
			}
		}

		#endregion

		#region Suspend

		public void Suspend(float outTime)
		{
			m_eSuspendStatus = SageStatus.Stopping;
			m_fSuspendFadeTime = outTime;
		}

		public void Resume(float inTime)
		{
			m_eSuspendStatus = SageStatus.Starting;
			m_fSuspendFadeTime = inTime;
		}

		/// <summary>
		/// Returns false, suspending nothing, when the animation target lacks the clip. The clip
		/// fades in as the graphs fade out, plays once at the given speed, and resumes the graphs
		/// when it ends.
		/// </summary>
		public bool SuspendAndPlayAnimation(string animation, float speed, float outTime, float inTime)
		{
			if (m_oAnimTarget == null || m_oAnimTarget.GetClip(animation) == null)
			{
				return false;
			}

			Suspend(outTime);
			m_szSuspendAnimation = animation;
			m_fSuspendAnimationInTime = inTime;

			AnimationState state = m_oAnimTarget[animation];
			state.wrapMode = WrapMode.ClampForever;
			state.speed = speed;
			state.time = 0.0f;
			state.weight = 1.0f - m_fGlobalWeight;
			state.enabled = true;
			return true;
		}

		/// <summary>
		/// Moves the global weight toward 0 or 1 over the fade time and keeps the suspend animation
		/// at the weight the graphs give up. Returns true on the frame a fade-out reaches zero.
		/// </summary>
		private bool UpdateSuspend(float deltaTime)
		{
			bool bDone = false;
			if (m_eSuspendStatus == SageStatus.Stopping)
			{
				m_fGlobalWeight = m_fSuspendFadeTime > 0.0f ? m_fGlobalWeight - deltaTime / m_fSuspendFadeTime : 0.0f;
				if (m_fGlobalWeight <= 0.0f)
				{
					m_fGlobalWeight = 0.0f;
					bDone = true;
				}
			}
			else if (m_eSuspendStatus == SageStatus.Starting)
			{
				m_fGlobalWeight = m_fSuspendFadeTime > 0.0f ? m_fGlobalWeight + deltaTime / m_fSuspendFadeTime : 1.0f;
				if (m_fGlobalWeight >= 1.0f)
				{
					m_fGlobalWeight = 1.0f;
					m_eSuspendStatus = SageStatus.Active;
				}
			}

			if (m_szSuspendAnimation.Length > 0 && m_oAnimTarget != null && m_oAnimTarget[m_szSuspendAnimation] != null)
			{
				AnimationState state = m_oAnimTarget[m_szSuspendAnimation];
				state.weight = 1.0f - m_fGlobalWeight;
				if (IsSuspended && state.normalizedTime >= 1.0f)
				{
					// The animation has ended: the graphs come back in as it goes out.
					Resume(m_fSuspendAnimationInTime);
				}
				else if (m_eSuspendStatus == SageStatus.Active)
				{
					state.enabled = false;
					state.time = 0.0f;
					m_szSuspendAnimation = "";
				}
			}
			return bDone;
		}

		#endregion

		#region Config

		/// <summary>
		/// Rebuilds the library through the factory: variables first, since graph slots look them
		/// up by guid as they read, then blend graphs, which state slots find by guid, then state
		/// graphs.
		/// </summary>
		public void ReadFromConfig(SageLibraryConfig config)
		{
			m_oConfig = config.LibraryConfig.Clone();
			m_oGuid = new Guid(Config.Strings.Get("Guid", m_oGuid.ToString()));
			m_fGlobalSpeed = Config.Floats.Get("GlobalSpeed", m_fGlobalSpeed);

			for (int i = m_oStateGraphs.Count - 1; i >= 0; i--)
			{
				SageFactory.RemoveGraph(this, m_oStateGraphs[i]);
			}
			for (int i = m_oBlendGraphs.Count - 1; i >= 0; i--)
			{
				SageFactory.RemoveGraph(this, m_oBlendGraphs[i]);
			}
			for (int i = m_oVariables.Count - 1; i >= 0; i--)
			{
				SageFactory.RemoveVariable(this, m_oVariables[i]);
			}

			for (int i = 0; i < config.VariableConfigs.Count; i++)
			{
				SageVariableType type = (SageVariableType)config.VariableConfigs[i].VariableConfig.Ints.Get("VariableType", (int)SageVariableType.None);
				SageFactory.CreateVariable(this, type, config.VariableConfigs[i]);
			}
			for (int i = 0; i < config.BlendGraphConfigs.Count; i++)
			{
				SageFactory.CreateGraph(this, SageGraphType.Blend, config.BlendGraphConfigs[i]);
			}
			for (int i = 0; i < config.StateGraphConfigs.Count; i++)
			{
				SageFactory.CreateGraph(this, SageGraphType.State, config.StateGraphConfigs[i]);
			}
		}

		public SageLibraryConfig WriteToConfig()
		{
			Config.Strings.Set("Guid", m_oGuid.ToString());
			Config.Floats.Set("GlobalSpeed", m_fGlobalSpeed);

			SageLibraryConfig config = new SageLibraryConfig();
			config.LibraryConfig = Config.Clone();
			for (int i = 0; i < m_oVariables.Count; i++)
			{
				config.VariableConfigs.Add(m_oVariables[i].WriteToConfig());
			}
			for (int i = 0; i < m_oBlendGraphs.Count; i++)
			{
				config.BlendGraphConfigs.Add(m_oBlendGraphs[i].WriteToConfig());
			}
			for (int i = 0; i < m_oStateGraphs.Count; i++)
			{
				config.StateGraphConfigs.Add(m_oStateGraphs[i].WriteToConfig());
			}
			return config;
		}

		#endregion
	}
}
