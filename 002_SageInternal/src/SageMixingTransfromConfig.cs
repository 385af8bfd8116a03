namespace SageInternal
{
	/// <summary>
	/// Config data for a mixing transform.
	/// </summary>
	public class SageMixingTransfromConfig
	{
		/// <summary>
		/// Refers to the transform by name; SageMixingTransfrom holds the Transform itself.
		/// </summary>
		public string m_szName;
		public bool m_bRecursive;

		public SageMixingTransfromConfig(string name, bool recursive)
		{
			m_szName = name;
			m_bRecursive = recursive;
		}
	}
}
