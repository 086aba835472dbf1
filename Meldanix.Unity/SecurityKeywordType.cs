namespace Meldanix.Unity
{
	/// <summary>
	/// Enumeration representing the different types of security filters.
	/// </summary>
	public enum SecurityKeywordType
	{
		/// <summary>
		/// Filters retrieval (view) of documents based on the values of the selected document keyword.
		/// </summary>
		Retrieval,
		/// <summary>
		/// Filters indexing (check in) of documents based on the values of the selected document keyword.
		/// </summary>
		Indexing,
		Exclude,
		Include,
	}
}
