using System;
using System.Xml.Serialization;
using UnityEngine;

namespace SageInternal
{
	/// <summary>
	/// SageInputVariable is an input sensor node, reading either buttons or directions in Unity.
	/// </summary>
	public class SageInputVariable : SageFloatVariable
	{
		// type of input to poll
		private SageInputType m_eInputType = SageInputType.Axis;
		
		// name of the input to poll
		private string m_szInputName1 = "";
		
		// name of the input to poll
		private string m_szInputName2 = "";
		
		/// <summary>
		/// Gets the type of variable.
		/// </summary>
		/// <value>
		/// Returns the variable type.
		/// </value>
		public override SageVariableType VariableType
		{
			get { return SageVariableType.Input;}
		}
		
		/// <summary>
		/// Gets or sets the type of input to poll.
		/// </summary>
		/// <value>
		/// Returns the type of input to poll.
		/// </value>
		public SageInputType InputType
		{
			get { return m_eInputType; }
			set { m_eInputType = value; }
		}
		
		/// <summary>
		/// Gets or sets the name of the input to poll.
		/// </summary>
		/// <value>
		/// Returns the name of the input to poll.
		/// </value>
		/// <remarks>
		/// If the input type is Stick, this must be the name of the horizontal axis.
		/// </remarks>
		public string InputName1
		{
			get { return m_szInputName1; }
			set { m_szInputName1 = value; }
		}
		
		/// <summary>
		/// Gets or sets the name of the input to poll.
		/// </summary>
		/// <value>
		/// Returns the name of the input to poll.
		/// </value>
		/// <remarks>
		/// If the input type is Stick, this must be the name of the vertical axis.
		/// </remarks>
		public string InputName2
		{
			get { return m_szInputName2; }
			set { m_szInputName2 = value; }
		}
		
		/// <summary>
		/// Update the node - polls the current input state.
		/// </summary>
		/// <param name="deltaTime">time delta since last frame</param>
		public override void Update(float deltaTime)
		{
			// Input is polled only in play mode; in the editor Value keeps its last value, and the
			// base Update still runs.
			if(Application.isPlaying)
			{
				switch(m_eInputType)
				{
					case SageInputType.Button :
						// An empty input name leaves Value unchanged for this frame.
						if(m_szInputName1.Length > 0)
							this.Value = Input.GetButton(m_szInputName1) ? 1.0f : 0.0f;
						break;
					case SageInputType.Axis :
						if(m_szInputName1.Length > 0)
							this.Value = Input.GetAxis(m_szInputName1);
						break;
					case SageInputType.Stick :
						// Stick needs both axis names; with either one empty, Value is left
						// unchanged.
						if((m_szInputName1.Length > 0) && (m_szInputName2.Length > 0))
							this.Value = GetDirectionFromAxis(new Vector2(Input.GetAxis(m_szInputName1), Input.GetAxis(m_szInputName2)));
						break;
					default :
						break;
				}
			}

			base.Update(deltaTime);
			return;
		}
		
		/// <summary>
		/// Gets the direction in degree from axis values.
		/// </summary>
		/// <param name="axis">axis values</param>
		/// <returns>
		/// Returns the direction in degrees.
		/// </returns>
		public float GetDirectionFromAxis(Vector2 axis)
		{
			// No deflection returns 0, the same value as pushing straight up; it also keeps
			// Normalize away from a zero vector.
			if(axis == Vector2.zero)
			{
				return 0.0f;
			}
			axis.Normalize();
			float fTemp = axis.x;
			// After the swap, x holds the vertical and y the horizontal component, so the Atan
			// below takes vertical over horizontal.
			axis.x = axis.y;
			axis.y = fTemp;
			// With a horizontal component of 0, the float division yields plus or minus infinity
			// and Atan gives plus or minus PI/2, so purely vertical input still works. For (1,0)
			// this is PI/2 - Atan(0) = PI/2.
			float direction = Mathf.PI - (Mathf.Atan(axis.x / axis.y) + (Mathf.PI / 2.0f));
			// Input on the left half is shifted down by PI, giving negative angles there.
			if(axis.y < 0.0f)
			{
				direction -= Mathf.PI;
			}
			// Worked values: up (0,1) gives 0, right (1,0) 90, down (0,-1) 180, left (-1,0) -90,
			// (1,-1) 135, (-1,-1) -135. Clockwise from up, roughly in (-180, 180].
			return (180.0f / Mathf.PI) * direction;
		}
		
		/// <summary>
		/// Initializes this node from a config object.
		/// </summary>
		/// <param name="config">containing all configuration information</param>
		public override void ReadFromConfig(SageVariableConfig config)
		{
			base.ReadFromConfig(config);

			// Missing keys keep the current values; the int is cast to SageInputType without a
			// range check.
			InputType = (SageInputType)Config.Ints.Get("InputType", (int)InputType);
			InputName1 = Config.Strings.Get("InputName1", InputName1);
			InputName2 = Config.Strings.Get("InputName2", InputName2);
			
			// Forces the default to 0 after the base read, overriding whatever default the config
			// held.
			DefaultValue = 0.0f;
		}
		
		/// <summary>
		/// Writes the node into a config object.
		/// </summary>
		/// <returns>
		/// Returns a config object containing all information for this node.
		/// </returns>
		public override SageVariableConfig WriteToConfig()
		{
			this.Config.Ints.Set("InputType", (int)InputType);
			this.Config.Strings.Set("InputName1", InputName1);
			this.Config.Strings.Set("InputName2", InputName2);
			
			// Set before the base write, so the saved default is always 0.
			DefaultValue = 0.0f;
			
			return base.WriteToConfig();
		}
	}
}
