namespace Meldanix.Unity
{
	/// <summary>
	/// Scan mode to be applied to unique values.
	/// </summary>
	public enum ScanMode : long
	{
		/// <summary>
		/// No scanning for this unique type.
		/// </summary>
		None = 0,

		/// <summary>
		/// The scan files will not be indexed for later retrieval.
		/// </summary>
		NoIndex = 1,

		/// <summary>
		/// Indexing will occur before storing to un-indexed storage.
		/// </summary>
		PreIndex = 2,

		/// <summary>
		/// Activates Full Text indexing on the scan file.
		/// </summary>
		FullIndex = 3
	}
}
