namespace Meldanix.Unity
{
	/// <summary>
	/// Scan mode to be applied to unique values.
	/// </summary>
	public enum ScanMode : long
	{
		/// <summary>
		/// The scan mode was not given or not recognized.
		/// </summary>
		Unknown = -1,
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
		FullIndex = 3,
		/// <summary>
		/// The document type and keywords are entered on the keyword panel before scanning.
		/// </summary>
		KeywordPanel = 4
	}
}
