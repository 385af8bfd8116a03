/*
 * Declares what a state-driven animation graph exposes beyond ISageGraph and ISageConfigOwner:
 * blending settings, control over which named state is active, and management of per-clip mixing
 * transforms.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SageInternal
{
    
    public interface ISageStateGraph : ISageGraph, ISageConfigOwner
    {
        float Weight { get; set; }
        int Layer { get; set; }
        AnimationBlendMode BlendMode { get; set; }
        bool StartActive { get; set; }
        string CurrentState { get; }
        string InitialState { get; set; }
        bool ForceState(string stateName);
        /// <summary>
        /// Overload of the name-only form that also takes an explicit transition time; both report
        /// their outcome as a bool.
        /// </summary>
        bool ForceState(string stateName, float transitionTime);
        bool TransitionToState(string stateName);
        List<SageMixingTransfromConfig> MixingTransformConfigs { get; }
        void UpdateAllMixingTransforms();
        void RemoveAllMixingTransforms();
        void AddMixingTransforms(string animClipName);
        void RemoveMixingTransforms(string animClipName);
    }
}
