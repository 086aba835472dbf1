namespace Meldanix.Unity
{
	/// <summary>
	/// Enumerabl list of values for filter operator
	/// </summary>
	public enum SecurityKeywordOperator
	{
		/// <summary>
		/// Filter operator for security keywords; Equal and NotEqual take the implicit values 0 and
		/// 1.
		/// </summary>
		Equal,
		NotEqual
	}
}
