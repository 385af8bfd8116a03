using System;
using UnityEngine;

namespace SageInternal
{
    /// <summary>
    /// Base class of all sage variables.
    /// </summary>
    public class SageBaseVariable : ISageVariable, ISageConfigOwner
    {
        /// <summary>
        /// This function will be called upon a variable's value change.
        /// </summary>
        public event OnSageVariableChangedDelegate OnChanged;

        /// <summary>
        /// Editor of this variable.
        /// </summary>
        public ISageEditorVariable Editor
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

        /// <summary>
        /// Name of this variable. It can be changed in the editor.
        /// </summary>
        public string Name
        {
            get
            {
                return m_szName;
            }

            set
            {
                // Assigning the same name again does nothing.
                if (m_szName != value)
                {
                    m_szName = value;
                }
            }
        }

        /// <summary>
        /// Parent of this variable.
        /// </summary>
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

        /// <summary>
        /// Type of this variable. A derived class should overwrite it.
        /// </summary>
        public virtual SageVariableType VariableType
        {
            get
            {
                // Derived classes override this. The value is stored as "VariableType" when the
                // config is written.
                return SageVariableType.None;
            }
        }

        /// <summary>
        /// Construct SageBaseVariable.
        /// </summary>
        public SageBaseVariable()
        {
        }

        /// <summary>
        /// Return the name of the variable.
        /// </summary>
        /// <returns>Name of the variable.</returns>
        public override string ToString()
        {
            // Returns the editable name, which is not unique. Use Guid to identify a variable.
            return Name;
        }

        /// <summary>
        /// Init this variable when it is added to a library and all resources are ready. Typically configs are loaded in this function.
        /// </summary>
        public virtual void Init()
        {
        }

        /// <summary>
        /// Called after init.
        /// </summary>
        public virtual void PostInit()
        {
        }

        /// <summary>
        /// Call notification function.
        /// </summary>
        /// <param name="value">Parameter on event. It should be set upon calling.</param>
        protected void OnValueChanged(object value)
        {
            // The event field is null while nobody subscribes, so this check prevents a
            // NullReferenceException. Listeners receive the variable type together with the new
            // value.
            if (OnChanged != null)
            {
                OnChanged.Invoke(VariableType, value);
            }
        }

        /// <summary>
        /// Called each frame. This could be empty.
        /// </summary>
        /// <param name="deltaTime">Delta time of this frame.</param>
        public virtual void Update(float deltaTime)
        {
        }

        /// <summary>
        /// Private/hidden member.
        /// </summary>
        private SageConfigDictionary m_oConfig = new SageConfigDictionary();

        /// <summary>
        /// Private/hidden member.
        /// </summary>
        private string m_szName = "Default";

        /// <summary>
        /// This is the identifier of a sage variable. It's used rather than looking up by name.For saft reason we should always go with this one.
        /// </summary>
        private Guid m_oGuid = System.Guid.NewGuid();


        /// <summary>
        /// Guid of this variable. With this guid we can find four the variable which is constructed in Sage editor.
        /// </summary>
        public Guid Guid
        {
            get
            {
                return m_oGuid;
            }
        }

        /// <summary>
        /// Write config of this variable.
        /// </summary>
        public SageConfigDictionary Config
        {
            get
            {
                return m_oConfig;
            }
        }

        /// <summary>
        /// Read editor data. This variable is usually read from database(configdb) first, and then sage editor is able to change the value. The value read from database might not be the one actually using, but a default one.
        /// </summary>
        /// <param name="config">Variable config. Notice that this config is merged of game config and editor config. This will overwrite the config loaded from database.</param>
        public virtual void ReadFromConfig(SageVariableConfig config)
        {
            // Works on a clone of the passed config, so the keys later set on Config go into this
            // variable's own dictionary rather than the caller's object.
            m_oConfig = config.VariableConfig.Clone();

            // Read GUID first.
            m_oGuid = new Guid(Config.Strings.Get("Guid", m_oGuid.ToString()));
            // Name falls back to "Default", not to the current name, so a config without a Name
            // key resets the name. The Guid instead falls back to the current identifier, so a
            // missing key keeps the existing identity.
            m_szName = Config.Strings.Get("Name", "Default");
        }

        /// <summary>
        /// Write editor data.
        /// </summary>
        /// <returns>Config containing editor data.</returns>
        public virtual SageVariableConfig WriteToConfig()
        {
            // The base keys are written into Config before it is cloned, so the returned copy
            // holds them. Derived classes set their own keys first and then call this method.
            Config.Ints.Set("VariableType", (int)VariableType);
            Config.Strings.Set("Name", Name);
            Config.Strings.Set("Guid", m_oGuid.ToString());

            SageVariableConfig varConfig = new SageVariableConfig();
            // The caller gets a clone, so changing the returned config does not change this
            // variable's Config.
            varConfig.VariableConfig = Config.Clone();

            return varConfig;
        }

        /// <summary>
        /// Editor interface.
        /// </summary>
        private ISageEditorVariable m_oEditor = null;

        /// <summary>
        /// Parent of this variable.
        /// </summary>
        private ISageLibrary m_oParent = null;
    }
}
