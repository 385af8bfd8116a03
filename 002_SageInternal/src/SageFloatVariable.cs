using System;
using UnityEngine;

namespace SageInternal
{
    /// <summary>
    /// A float variable held within [Min, Max]. It either jumps to a new value at once or, with
    /// LimitChange, moves toward a target in Update at IncreaseRate or DecreaseRate units per
    /// second, optionally by the shorter way around the range.
    /// </summary>
    public class SageFloatVariable : SageBaseVariable,
        ISageFloatVariable
    {
        /// <summary>
        ///  Type of this Sage variable.
        /// </summary>
        public override SageVariableType VariableType
        {
            get
            {
                return SageVariableType.Float;
            }
        }

        /// <summary>
        /// Float value of variable. Without limited change the value is immediately changed to argument; otherwise it becomes the target.
        /// </summary>
        public float Value
        {
            get
            {
                return m_fValue;
            }
            set
            {
                // The comparison is against both the current value and the target. In limit mode,
                // assigning the current value while a change toward another target is running
                // makes it the target, so the change stops.
                if (value != m_fValue || value != m_fTargetValue)
                {
                    // In limit mode only the target is clamped and stored. No event fires here;
                    // Update moves the value and notifies.
                    if (LimitChange == true)
                    {
                        m_fTargetValue = value;
                        if (m_fTargetValue < m_fMin)
                        {
                            m_fTargetValue = m_fMin;
                        }
                        if (m_fTargetValue > m_fMax)
                        {
                            m_fTargetValue = m_fMax;
                        }
                    }
                    else
                    {
                        float before = m_fValue;

                        m_fValue = value;
                        if (m_fValue < m_fMin)
                        {
                            m_fValue = m_fMin;
                        }
                        if (m_fValue > m_fMax)
                        {
                            m_fValue = m_fMax;
                        }
                        // The target is kept equal to the value, so Update sees no pending change.
                        m_fTargetValue = m_fValue;

                        // Clamping can leave the value unchanged, for example when assigning 5
                        // while it already sits at Max 1, so the event fires only on a real
                        // change.
                        if (before != m_fValue)
                        {
                            OnValueChanged(m_fValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Default value of this variable.
        /// </summary>
        public float DefaultValue
        {
            get
            {
                return m_fDefaultValue;
            }
            set
            {
                if (value != m_fDefaultValue || value < m_fMin || value > m_fMax)
                {
                    m_fDefaultValue = value;
                    if (m_fDefaultValue < m_fMin)
                    {
                        m_fDefaultValue = m_fMin;
                    }
                    if (m_fDefaultValue > m_fMax)
                    {
                        m_fDefaultValue = m_fMax;
                    }
                }
            }
        }

        /// <summary>
        /// Target of the changing process.
        /// </summary>
        public float TargetValue
        {
            get
            {
                return m_fTargetValue;
            }
        }

        /// <summary>
        /// Normalized form of Value.
        /// </summary>
        public float NormalizedValue
        {
            get
            {
                // For Min 0, Max 10 and Value 2.5 this gives 0.25. When Max equals Min the
                // division is by zero and the result is NaN or infinity.
                return (m_fValue - m_fMin) / (m_fMax - m_fMin);
            }
        }

        /// <summary>
        /// Normalized target value.
        /// </summary>
        public float NormalizedTargetValue
        {
            get
            {
                return (m_fTargetValue - m_fMin) / (m_fMax - m_fMin);
            }
        }

        /// <summary>
        /// Minimum value of this variable.
        /// </summary>
        public float Min
        {
            get
            {
                return m_fMin;
            }
            set
            {
                if (m_fMin != value)
                {
                    m_fMin = value;
                    // Min never exceeds Max. The value and target are pulled up without raising
                    // OnChanged.
                    if (m_fMin > m_fMax)
                    {
                        m_fMin = m_fMax;
                    }
                    if (m_fValue < m_fMin)
                    {
                        m_fValue = m_fMin;
                    }
                    if (m_fTargetValue < m_fMin)
                    {
                        m_fTargetValue = m_fMin;
                    }
                    // Reassigning DefaultValue reruns its clamping against the new bounds.
                    DefaultValue = DefaultValue; // this will ensure default is in range
                }
            }
        }

        /// <summary>
        /// Maximum value of this variable.
        /// </summary>
        public float Max
        {
            get
            {
                return m_fMax;
            }
            set
            {
                if (m_fMax != value)
                {
                    m_fMax = value;
                    // Max never drops below Min. The value and target are pulled down without
                    // raising OnChanged.
                    if (m_fMax < m_fMin)
                    {
                        m_fMax = m_fMin;
                    }
                    if (m_fValue > m_fMax)
                    {
                        m_fValue = m_fMax;
                    }
                    if (m_fTargetValue > m_fMax)
                    {
                        m_fTargetValue = m_fMax;
                    }
                    DefaultValue = DefaultValue; // this will ensure default is in range
                }
            }
        }

        /// <summary>
        /// Should value be changed gradually.
        /// </summary>
        public bool LimitChange
        {
            get
            {
                return m_bLimitChange;
            }
            set
            {
                m_bLimitChange = value;
            }
        }

        /// <summary>
        /// Wrap value rather than clamping it.
        /// </summary>
        public bool WrapValue
        {
            get
            {
                return m_bWrapValue;
            }
            set
            {
                m_bWrapValue = value;
            }
        }

        /// <summary>
        /// Rate of change when increasing.
        /// </summary>
        public float IncreaseRate
        {
            get
            {
                return m_fIncreaseRate;
            }
            set
            {
                // A positive lower bound means every Update step with a positive deltaTime moves
                // the value.
                m_fIncreaseRate = Mathf.Clamp(value, 0.0001f, 1e11f);
            }
        }

        /// <summary>
        /// Rate of change when decreasing.
        /// </summary>
        public float DecreaseRate
        {
            get
            {
                return m_fDecreaseRate;
            }
            set
            {
                m_fDecreaseRate = Mathf.Clamp(value, 0.0001f, 1e11f);
            }
        }

        /// <summary>
        /// Is the numerical value still progressing towards target.
        /// </summary>
        public bool ChangeActive
        {
            get
            {
                return m_fTargetValue != m_fValue;
            }
        }

        /// <summary>
        /// Forces the value to the target, as if the gradual changes have completed.
        /// </summary>
        public void CommitChange()
        {
            // The value jumps to the target and raises OnChanged, as Update does when it moves.
            if (m_fTargetValue != m_fValue)
            {
                m_fValue = m_fTargetValue;
                OnValueChanged(m_fValue);
            }
        }

        /// <summary>
        /// Update the value according to the passed time.
        /// </summary>
        /// <param name="deltaTime">Time between frames.</param>
        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            // With no pending change Update does nothing, so no event fires.
            if (m_fTargetValue != m_fValue)
            {
                float before = m_fValue;
                if (LimitChange == true) // if x is animating gradually
                {
                    if (WrapValue == true)
                    {
                        // With wrapping, the value takes the shorter way. For a range of 0 to 360,
                        // value 350 and target 10, diff is 340, which exceeds 180, so the value
                        // climbs past 360 and wraps around instead of descending through 180.
                        float diff = Mathf.Abs(m_fTargetValue - m_fValue);

                        // The direct way.
                        if (diff <= (Max - Min) * 0.5f)
                        {
                            if (m_fTargetValue < m_fValue)
                            {
                                m_fValue -= m_fDecreaseRate * deltaTime;
                                if (m_fValue < m_fTargetValue)
                                {
                                    m_fValue = m_fTargetValue;
                                }
                            }
                            else if (m_fTargetValue > m_fValue)
                            {
                                m_fValue += m_fIncreaseRate * deltaTime;
                                if (m_fValue > m_fTargetValue)
                                {
                                    m_fValue = m_fTargetValue;
                                }
                            }
                        }
                        // Wrap around.
                        else
                        {
                            // A value in the lower half moves down toward Min. On reaching Min it
                            // jumps up by the range length and stops at the target if it would
                            // pass it.
                            if (m_fValue < Min + (Max - Min) * 0.5f)
                            {
                                m_fValue -= m_fDecreaseRate * deltaTime;
                                if (m_fValue <= Min)
                                {
                                    m_fValue += (Max - Min);
                                    if (m_fValue < m_fTargetValue)
                                    {
                                        m_fValue = m_fTargetValue;
                                    }
                                }
                                
                            }
                            else
                            {
                                m_fValue += m_fIncreaseRate * deltaTime;
                                // In the example above, 350 rises past 360, becomes about 5 after
                                // subtracting 360, and later frames finish the remaining distance
                                // by the direct way.
                                if (m_fValue >= Max)
                                {
                                    m_fValue -= (Max - Min);
                                    if (m_fValue > m_fTargetValue)
                                    {
                                        m_fValue = m_fTargetValue;
                                    }
                                }

                            }
                        }
                    }
                    else
                    {
                        if (m_fTargetValue < m_fValue)
                        {
                            m_fValue -= m_fDecreaseRate * deltaTime;
                            if (m_fValue < m_fTargetValue)
                            {
                                m_fValue = m_fTargetValue;
                            }
                        }
                        else if (m_fTargetValue > m_fValue)
                        {
                            m_fValue += m_fIncreaseRate * deltaTime;
                            if (m_fValue > m_fTargetValue)
                            {
                                m_fValue = m_fTargetValue;
                            }
                        }
                    }
                }
                else
                {
                    // Without limit mode, a target left behind by an earlier limited change is
                    // applied at once.
                    m_fValue = m_fTargetValue;
                }

                // The event fires once per frame and only when the value actually moved.
                if (before != m_fValue)
                {
                    OnValueChanged(m_fValue);
                }
            }
        }

        /// <summary>
        /// Called after init.
        /// </summary>
        public override void PostInit()
        {
            base.PostInit();
            // Resets to the default. In limit mode this only sets the target, so Update brings the
            // value there gradually.
            Value = DefaultValue;
        }

        /// <summary>
        /// Write data from a given config to a variable.
        /// </summary>
        /// <param name="config">Config containing variable data.</param>
        public override void ReadFromConfig(SageVariableConfig config)
        {
            base.ReadFromConfig(config);
            // Order matters. Min is read while Max still holds its old value, so a loaded Min
            // above the old Max is clamped; it is read again once Max is loaded. With the initial
            // Max of 1, loading Min 5 and Max 10 ends with Min 5 and Max 10.
            Min = Config.Floats.Get("Min", Min);
            Max = Config.Floats.Get("Max", Max);
            Min = Config.Floats.Get("Min", Min);
            // The default is clamped first and then assigned to Value. LimitChange is read only
            // afterwards, so this assignment uses the previous mode.
            Value = DefaultValue = Config.Floats.Get("DefaultValue", DefaultValue);
            LimitChange = Config.Bools.Get("LimitChange", LimitChange);
            WrapValue = Config.Bools.Get("WrapValue", WrapValue);
            IncreaseRate = Config.Floats.Get("IncreaseRate", IncreaseRate);
            DecreaseRate = Config.Floats.Get("DecreaseRate", DecreaseRate);
        }

        /// <summary>
        /// Export info about a variable.
        /// </summary>
        /// <returns>Config containing exported data.</returns>
        public override SageVariableConfig WriteToConfig()
        {
            // The float keys are stored before the base call, which clones Config, so they appear
            // in the returned config.
            Config.Floats.Set("Min", Min);
            Config.Floats.Set("Max", Max);
            Config.Floats.Set("DefaultValue", DefaultValue);
            Config.Bools.Set("LimitChange", LimitChange);
            Config.Bools.Set("WrapValue", WrapValue);
            Config.Floats.Set("IncreaseRate", IncreaseRate);
            Config.Floats.Set("DecreaseRate", DecreaseRate);
            return base.WriteToConfig();
        }

        /// <summary>
        /// Private/hidden member.
        /// </summary>
        private float m_fTargetValue = 0.0f;

        /// <summary>
        /// Private/hidden member.
        /// </summary>
        private float m_fValue = 0.0f;

        /// <summary>
        /// Private/hidden member.
        /// </summary>
        private float m_fDefaultValue = 0.0f;

        /// <summary>
        /// Private/hidden member.
        /// </summary>
        private float m_fMin = 0.0f;

        /// <summary>
        /// Private/hidden member.
        /// </summary>
        private float m_fMax = 1.0f;

        /// <summary>
        /// Private/hidden member.
        /// </summary>
        private bool m_bLimitChange = false;

        /// <summary>
        /// Private/hidden member.
        /// </summary>
        private bool m_bWrapValue = false;

        /// <summary>
        /// Private/hidden member.
        /// </summary>
        private float m_fIncreaseRate = 1.0f;

        /// <summary>
        /// Private/hidden member.
        /// </summary>
        private float m_fDecreaseRate = 1.0f;
    }
}
