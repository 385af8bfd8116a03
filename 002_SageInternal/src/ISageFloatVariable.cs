/*
 * Float variable with Min and Max bounds, a current and a target value, each also offered
 * normalized, and optional change limiting with separate increase and decrease rates; ChangeActive
 * and CommitChange cover a pending change.
 */
using UnityEngine;

namespace SageInternal
{
	///////////////////////////////////////////////////////////////////////////
	// Float Variable Interface
	///////////////////////////////////////////////////////////////////////////
	public interface ISageFloatVariable: ISageVariable, ISageConfigOwner
	{
		float Min { get; }
		float Max { get; }

		float Value { get; set; }
		float TargetValue { get; }

		float NormalizedValue { get; }
		float NormalizedTargetValue { get; }

		bool LimitChange { get; }
		float IncreaseRate { get; }
		float DecreaseRate { get; }
		bool ChangeActive { get; }

		void CommitChange();
	}
}
