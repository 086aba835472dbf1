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
		NotEqual,
		/// <summary>
		/// The names the service layer's deserializer reads operator 0 and 1 as.
		/// </summary>
		Contains = Equal,
		DoesNotContains = NotEqual
	}
}
