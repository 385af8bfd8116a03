using UnityEngine;
using System;

namespace SageInternal
{
    /// <summary>
    /// Base contract for typed library variables; each typed subinterface adds its own Value
    /// property.
    /// </summary>
    public interface ISageVariable : ISageConfigOwner
    {
        /// <summary>
        /// Unique system identifier.
        /// </summary>
        Guid Guid { get; }
        /// <summary>
        /// Inits an instance from a config instance.
        /// </summary>
        /// <param name="config">Instance that defines the configuration.</param>
        void ReadFromConfig(SageVariableConfig config);
        /// <summary>
        /// Creates and returns a config instance that contains an instance configuration.
        /// </summary>
        /// <returns>Config instance writen from instance configuration.</returns>
        SageVariableConfig WriteToConfig();
        /// <summary>
        /// Tells listeners and readers which typed Value this instance holds.
        /// </summary>
        SageVariableType VariableType { get; }
        string Name { get; }
        ISageEditorVariable Editor { get; set; }
        ISageLibrary Parent { get; set; }
        /// <summary>
        /// Raised with the variable type and the new value boxed as object, so listeners cast it by
        /// type.
        /// </summary>
        event OnSageVariableChangedDelegate OnChanged;
        /// <summary>
        /// Init and PostInit are two separate setup steps, so work that needs other variables set
        /// up can go in the second.
        /// </summary>
        void Init();
        void PostInit();
        void Update(float deltaTime);
    }
}
