using UnityEngine;

namespace SageInternal
{
	/// <summary>
	/// An actual class holding the transform to be masked.
	/// </summary>
	public class SageMixingTransfrom
	{
		/// <summary>
		/// Holds the Transform reference where SageMixingTransfromConfig holds a name.
		/// </summary>
		public UnityEngine.Transform m_oTransform;
		public bool m_bRecursive;

		public SageMixingTransfrom(UnityEngine.Transform transform, bool recursive)
		{
			m_oTransform = transform;
			m_bRecursive = recursive;
		}
	}
}
