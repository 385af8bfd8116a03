/*
 * Drives one named animation state on the library's animation target from a node in a blend graph,
 * turning port inputs, graph status and config values into the state's weight, speed, layer, blend
 * mode and wrap mode. Two float input ports feed weight and speed through OnInputValueChanged, and
 * Update combines them with the blend graph's weight and the library's global speed, pushing them
 * to the state only when they change. Each update also writes normalized time to the first output
 * port and can move the movement target along its own axes. Outside play mode the clip is advanced
 * and sampled by hand. Renaming disables the old state and enables the new one.
 */
namespace SageInternal
{
	using UnityEngine;


	public class SageAnimationClipNodeSlot : SageBaseNodeSlot
	{
		// Constants!

		private const int mc_nWeightInputPortIndex = 0;
		/// <summary>
		/// Input indices follow the creation order in EnsureAllPortsCreated: the first port made is
		/// weight, the second is speed.
		/// </summary>
		private const int mc_nSpeedInputPortIndex  = 1;

		private const int mc_nTimeOutputPortIndex  = 0;


		public override SageNodeSlotType NodeSlotType
		{
			get { return SageNodeSlotType.AnimationClip; }
		}

		/// <summary>
		/// Only float values coming from output ports are taken, and portIndex picks which cached
		/// input is set; any other index is ignored. The value is unboxed directly, so a boxed
		/// non-float throws.
		/// </summary>
		public override void OnInputValueChanged(ISageNodePort source, int portIndex, object value)
		{
			if (source.VariableType  == SageVariableType.Float &&
				source.PortDirection == SageNodePortDirection.Output &&
				portIndex			 == mc_nWeightInputPortIndex)
				m_fInputWeight = (float)value;
			else
				if (source.VariableType  == SageVariableType.Float &&
				    source.PortDirection == SageNodePortDirection.Output &&
				    portIndex            == mc_nSpeedInputPortIndex)
					m_fInputSpeed = (float)value;
		}

		public bool ApplyMovement
		{
			get { return m_bApplyMovement; }
			set { m_bApplyMovement = value; }
		}
		private bool m_bApplyMovement = false;

		public Vector3 MovementAmount
		{
			get { return m_oMovementAmount; }
			set { m_oMovementAmount = value; }
		}
		private Vector3 m_oMovementAmount = Vector3.zero;


		public override void Init()
		{
			base.Init();
		}

		public override void PostInit()
		{
			base.PostInit();

			// If the graph is already running when the slot is initialized, the state is enabled
			// at zero weight; Update then raises the weight once it differs. Errors for a missing
			// clip are not logged here.
			if (Graph.Status != SageStatus.Stopped)
			{
				EnableAnimState();
				SetAnimState(0.0f, FinalSpeed, BlendGraph.ParentGraph.Layer, BlendGraph.ParentGraph.BlendMode, BlendGraph.WrapMode, false);
			}
		}


		public ISageBlendGraph BlendGraph
		{
			get
			{
				// Returns null when the graph is not a blend graph. PostInit, OnGraphStatusChanged
				// and Update use the result without a null check, so they need the slot's graph to
				// be a blend graph.
				if (Graph == null || (Graph is ISageBlendGraph) == false)
					return null;
				return Graph as ISageBlendGraph;
			}
		}


		public float BaseSpeed
		{
			get { return m_fBaseSpeed; }
			set { m_fBaseSpeed = value; }
		}
		private float m_fBaseSpeed = 1.0f;

		public float MaxSpeed
		{
			get { return m_fMaxSpeed; }
			set { m_fMaxSpeed = value; }
		}
		private float m_fMaxSpeed  = 2.0f;


		public override void EnsureAllPortsCreated()
		{
			base.EnsureAllPortsCreated();

			// The two checks run in sequence, so zero or one existing inputs are filled up to two,
			// and repeated calls add nothing.
			if (Inputs.Count == 0)
				SageFactory.CreateNodePort(this, SageNodePortType.Base, SageVariableType.Float, SageNodePortDirection.Input);

			if (Inputs.Count == 1)
				SageFactory.CreateNodePort(this, SageNodePortType.Base, SageVariableType.Float, SageNodePortDirection.Input);
		}

		public override void OnGraphStatusChanged(SageStatus oldStatus, SageStatus newStatus)
		{
			base.OnGraphStatusChanged(oldStatus, newStatus);

			// On Starting the state is enabled at zero weight with the current speed. On Stopped
			// the weight is zeroed and speed reset to 1 before disabling, which also rewinds time
			// to 0.
			if (newStatus == SageStatus.Starting)
			{
				EnableAnimState();
				SetAnimState(0f, FinalSpeed, BlendGraph.ParentGraph.Layer, BlendGraph.ParentGraph.BlendMode, BlendGraph.WrapMode, true);
			}
			else if (newStatus == SageStatus.Stopped)
			{
				SetAnimState(0f, 1f, BlendGraph.ParentGraph.Layer, BlendGraph.ParentGraph.BlendMode, BlendGraph.WrapMode, true);
				DisableAnimState();
			}
		}


		/// <summary>
		/// For example LocalSpeed 1.5 with a GlobalSpeed of 2 gives 3; without a library the local
		/// speed is used alone.
		/// </summary>
		public float FinalSpeed
		{
			get
			{
				float fSpeed = LocalSpeed;

				if (Library != null)
					fSpeed *= Library.GlobalSpeed;

				return fSpeed;
			}
		}

		/// <summary>
		/// Falls back to full weight 1 when the weight port is missing or unlinked, so an
		/// unconnected slot plays at the blend graph's weight alone.
		/// </summary>
		public float InputWeight
		{
			get
			{
				if (Inputs.Count > 0 && Inputs[mc_nWeightInputPortIndex].Links.Count > 0)
					return m_fInputWeight;
				else
					return 1.0f;
			}
		}

		public float LocalSpeed
		{
			get
			{
				// The speed input is a 0 to 1 blend factor: with BaseSpeed 1, MaxSpeed 2 and input
				// 0.25 the speed is 1.25. Mathf.Lerp clamps the factor, so inputs outside that
				// range settle at BaseSpeed or MaxSpeed.
				if (Inputs.Count > 1 && Inputs[mc_nSpeedInputPortIndex].Links.Count > 0)
					return Mathf.Lerp(BaseSpeed, MaxSpeed, m_fInputSpeed);
				else
					return BaseSpeed;
			}
		}

		public float InputSpeed
		{
			get { return m_fInputSpeed; }
		}


		public override bool IsActive()
		{
			// A playing clip keeps the slot active even when the base class would report it
			// inactive.
			if (IsAnimPlaying())
				return true;

			return base.IsActive();
		}

		public override void Update(float deltaTime)
		{
			base.Update(deltaTime);

			if (Graph != null && Library != null && Library.AnimTarget != null)
			{
				// Apply the speed and weight to the animation!

				// Determine the final weight and speed, and apply them if they have changed

				float fFinalWeight = BlendGraph.FinalWeight * InputWeight;

				float fFinalSpeed = FinalSpeed;

				// Exact float comparison against the values SetAnimState last recorded, so any
				// call to SetAnimState elsewhere also resets this check.
				if (fFinalWeight != m_fPreviousFinalWeight || 
					fFinalSpeed != m_fPreviousFinalSpeed)
				{
					SetAnimState(fFinalWeight, fFinalSpeed, BlendGraph.ParentGraph.Layer, BlendGraph.ParentGraph.BlendMode, BlendGraph.WrapMode, true);
				}

				if (Application.isPlaying == false)
				{
					// Same as above, except we need to do it manually sample by sample
					//  when the game isn't running...

					if (SageFactory.LibraryDebugActive         == true                                 &&
						Library                                != null                                 &&
						Library.AnimTarget                     != null                                 &&
						Library.AnimTarget.GetClip(m_szName)   != null)
					{
						// Edit-mode time advances by LocalSpeed, so the library's global speed is
						// not applied here. ClampForever is clamped to the clip length by hand,
						// then the pose at that time is sampled onto the game object.
						Library.AnimTarget[m_szName].time += deltaTime * LocalSpeed;

						if (Library.AnimTarget[m_szName].wrapMode == WrapMode.ClampForever &&
							Library.AnimTarget[m_szName].time >
							Library.AnimTarget[m_szName].length)
						{
							Library.AnimTarget[m_szName].time = Library.AnimTarget[m_szName].length;
						}

						Library.AnimTarget.gameObject.SampleAnimation(Library.AnimTarget.GetClip(m_szName), Library.AnimTarget[m_szName].time);
					}
				}
				
				// Output 0 receives normalized time, which is 0 when the state is disabled or the
				// clip is missing.
				if (Outputs.Count > 0)
					Outputs[mc_nTimeOutputPortIndex].Value = GetAnimTime();

				// MovementAmount is scaled per unit of speed per second, then by the blend graph's
				// StatusPerc and the input weight. For example amount (0,0,2), speed 1, StatusPerc
				// 0.5, weight 1 and deltaTime 0.02 give an offset of 0.02 along forward.
				if (m_bApplyMovement == true                      &&
				    fFinalWeight     > 0.0f                       &&
				    fFinalSpeed      > 0.0f                       &&
				    Application.isPlaying                         &&
					m_oMovementAmount.sqrMagnitude > 0.0f)
				{
					// Apply the movement relative to the target's orientation, so that side-steps are accounted for...

					Vector3 oRequiredOffset = m_oMovementAmount * 
											fFinalSpeed *
											BlendGraph.StatusPerc *
											InputWeight * 
											deltaTime;

					if (Library.MovementTarget.rigidbody != null)
					{
						Vector3 oForward = Library.MovementTarget.rigidbody.transform.forward;
						Vector3 oRight   = Library.MovementTarget.rigidbody.transform.right;
						Vector3 oUp      = Library.MovementTarget.rigidbody.transform.up;

						// The offset is in local axes: x along right, y along up, z along forward,
						// so a sideways amount follows the target's facing.
						Vector3 oCurrent = (oRight   * oRequiredOffset.x) + 
										   (oUp      * oRequiredOffset.y) +
										   (oForward * oRequiredOffset.z);

						// When a rigidbody exists its position is moved instead of the
						// transform's.
						Library.MovementTarget.rigidbody.position += oCurrent;
					}
					else
					{
						Vector3 oForward = Library.MovementTarget.transform.forward;
						Vector3 oRight   = Library.MovementTarget.transform.right;
						Vector3 oUp      = Library.MovementTarget.transform.up;

						Vector3 oCurrent = (oRight   * oRequiredOffset.x) + 
										   (oUp      * oRequiredOffset.y) +
										   (oForward * oRequiredOffset.z);

						Library.MovementTarget.transform.position += oCurrent;
					}
				}
			}
		}

		// Keep track of the previously used animation speeds and weights...

		private float m_fPreviousFinalWeight = 0.0f;
		/// <summary>
		/// Both start at 0, so the first Update with non-zero weight or speed pushes the state.
		/// </summary>
		private float m_fPreviousFinalSpeed  = 0.0f;

		/// <summary>
		/// Cached port values; InputWeight and LocalSpeed read them only while the matching port
		/// has a link.
		/// </summary>
		private float m_fInputWeight   = 0.0f;
		private float m_fInputSpeed    = 0.0f;


		public string Name
		{
			get { return m_szName; }
			set
			{
				// Assigning the same name does nothing. Otherwise the old state is zeroed,
				// disabled and its mixing transforms removed before the switch; the new state is
				// then enabled at zero weight and its mixing transforms added. Without a blend
				// graph, layer 0, Blend and Default are used.
				if (value != m_szName)
				{
					// Reset all the current animation states!

					SetAnimState(0.0f, 1.0f, 0, AnimationBlendMode.Blend, WrapMode.Default, false);		// Weight, Speed, Layer, BlendMode, WrapMode, DisplayError
					DisableAnimState();

					// Set the new name name...

					if (BlendGraph != null &&
					    BlendGraph.ParentGraph != null)
					{
						BlendGraph.ParentGraph.RemoveMixingTransforms(m_szName);
					}

					m_szName = value;

					EnableAnimState();
					SetAnimState(0.0f, FinalSpeed,
								 BlendGraph != null && BlendGraph.ParentGraph != null? BlendGraph.ParentGraph.Layer: 0,
								 BlendGraph != null && BlendGraph.ParentGraph != null? BlendGraph.ParentGraph.BlendMode: AnimationBlendMode.Blend,
								 BlendGraph != null? BlendGraph.WrapMode: WrapMode.Default,
								 false);

					if (BlendGraph != null                &&
					    BlendGraph.ParentGraph != null)
					{
						BlendGraph.ParentGraph.AddMixingTransforms(m_szName);
					}
				}
			}
		}
		private string m_szName = "Default";


		/// <summary>
		/// Set only when the clip exists; SetAnimState, GetAnimTime, IsAnimPlaying, GetCurrentTime
		/// and GetNormalizedTime rely on it.
		/// </summary>
		private bool   m_bEnabled;

		private void EnableAnimState()
		{
			// Does nothing when the library, target or clip is missing, leaving m_bEnabled as it
			// was.
			if (Library != null &&
				Library.AnimTarget != null &&
				Library.AnimTarget.GetClip(m_szName) != null)
			{
				m_bEnabled = true;
				Library.AnimTarget[m_szName].enabled = true;
			}
		}

		private void DisableAnimState()
		{
			if (Library != null &&
				Library.AnimTarget != null &&
				Library.AnimTarget.GetClip(m_szName) != null)
			{
				m_bEnabled = false;

				Library.AnimTarget[m_szName].enabled = false;
				// Weight and time are reset so a later enable starts from the beginning at zero
				// weight.
				Library.AnimTarget[m_szName].weight  = 0.0f;
				Library.AnimTarget[m_szName].time    = 0.0f;
			}
		}

		private void SetAnimState(float weight, float speed, int layer, AnimationBlendMode blendMode, WrapMode wrapMode, bool displayError)
		{
			if (Library            != null &&
				Library.AnimTarget != null &&
				Library.AnimTarget.GetClip(m_szName) != null)
			{
				// Clamp and Once are treated as ClampForever...

				if (wrapMode == WrapMode.Clamp ||
					wrapMode == WrapMode.Once)
				{
					// ClampForever holds the last frame, which IsAnimPlaying then treats as
					// finished once normalizedTime reaches 1.
					wrapMode = WrapMode.ClampForever;
				}

				Library.AnimTarget[m_szName].blendMode = blendMode;
				Library.AnimTarget[m_szName].wrapMode  = wrapMode;

				Library.AnimTarget[m_szName].weight = weight;
				Library.AnimTarget[m_szName].speed  = speed;
				Library.AnimTarget[m_szName].layer  = layer;

				if (m_bEnabled == true)
				{
					// An enabled state stays enabled unless the library is suspended with a global
					// weight of zero.
					Library.AnimTarget[m_szName].enabled =
						(Library.IsSuspended == false ||
						(Library.IsSuspended == true && Library.GlobalWeight != 0.0f));
				}
			}

			else if (displayError)
				Debug.LogError("[Sage] Trying to set an anim clip weight on on anim clip that doesn't exist, \"" + m_szName + "\"!");

			// Keep track of the calculated weight to speed up later calls!

			m_fPreviousFinalWeight = weight;
			// Recorded even when the clip is missing, so Update does not retry or log each frame
			// until weight or speed changes.
			m_fPreviousFinalSpeed  = speed;
		}

		private float GetAnimTime()
		{
			if (Library != null &&
				Library.AnimTarget != null &&
				Library.AnimTarget.GetClip(m_szName) != null &&
				m_bEnabled == true)
			{
				return Library.AnimTarget[m_szName].normalizedTime;
			}

			return 0.0f;
		}

		private bool IsAnimPlaying()
		{
			if (Library != null &&
				Library.AnimTarget != null &&
				Library.AnimTarget.GetClip(m_szName) != null &&
				m_bEnabled == true)
			{
				// Once, ClampForever and Default count as playing until normalizedTime reaches 1;
				// Loop and PingPong always count; any other mode falls through to false.
				switch (Library.AnimTarget[m_szName].wrapMode)
				{
					case WrapMode.Once:            return Library.AnimTarget[m_szName].normalizedTime < 1.0f;
					case WrapMode.ClampForever:    return Library.AnimTarget[m_szName].normalizedTime < 1.0f;
					case WrapMode.Default:         return Library.AnimTarget[m_szName].normalizedTime < 1.0f;
					case WrapMode.Loop:            return true;
					case WrapMode.PingPong:        return true;
				}
			}

			return false;
		}

		public float GetCurrentTime()
		{
			if (Library != null &&
				Library.AnimTarget != null &&
				Library.AnimTarget.GetClip(m_szName) != null &&
				m_bEnabled == true)
			{
				return Library.AnimTarget[m_szName].time;
			}

			return 0.0f;
		}

		public float GetNormalizedTime()
		{
			if (Library != null &&
				Library.AnimTarget != null &&
				Library.AnimTarget.GetClip(m_szName) != null &&
				m_bEnabled == true)
			{
				return Library.AnimTarget[m_szName].normalizedTime;
			}
			
			return 0.0f;
		}

		public float GetMaxTime()
		{
			if (Library != null &&
				Library.AnimTarget != null &&
				Library.AnimTarget.GetClip(m_szName) != null)
			{
				return Library.AnimTarget[m_szName].length;
			}

			// With no clip the length is float.MaxValue, so a time compared against it never
			// reaches it.
			return float.MaxValue;
		}


		public override void ReadFromConfig(SageNodeSlotConfig config)
		{
			base.ReadFromConfig(config);

			// Each config read stores the current value when the key is missing. Name goes through
			// its setter, so a changed name swaps animation states.
			Name = Config.Strings.Get("Name", Name);

			BaseSpeed = Config.Floats.Get("BaseSpeed", BaseSpeed);
			MaxSpeed  = Config.Floats.Get("MaxSpeed",  MaxSpeed);

			ApplyMovement  = Config.Bools.Get("ApplyMovement",  ApplyMovement);
			MovementAmount = Config.Vector3s.Get("MovementAmount", MovementAmount);

			// The Name setter only enables on a change, so this covers an unchanged name.
			EnableAnimState();
		}

		public override SageNodeSlotConfig  WriteToConfig()
		{
			Config.Strings.Set("Name", Name);

			Config.Floats.Set("BaseSpeed", BaseSpeed);
			Config.Floats.Set("MaxSpeed",  MaxSpeed);

			Config.Bools.Set("ApplyMovement",  ApplyMovement);
			Config.Vector3s.Set("MovementAmount", MovementAmount);

			// Values are written into Config before the base call returns it.
			return base.WriteToConfig();
		}
	} // SageAnimationClipNodeSlot

} // SageInternal
